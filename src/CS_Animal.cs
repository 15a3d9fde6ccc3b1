/*
 * Runs one enemy animal in a Unity scene: it floats toward a moving target point, twirls its arms
 * and throws torpedoes, charges at the Earth as its life falls, and as the mother type keeps rows
 * of babies supplied. Init sets size, life, curve chance and the starting action level for the
 * type. FixedUpdate moves the target point, steers the rigidbody by body state and, while
 * floating, runs the action-level logic that schedules twirls. Animator events return through
 * AnimationEventHandler. Twirl counts arm the throw, and THROW events set flags that the next
 * FixedUpdate turns into MakeTorpedo calls. Damage, bat and Earth contacts lower life and recolor
 * the model, and Erase removes the animal from the enemy manager's list and destroys it.
 */
using UnityEngine;
using System;

public class CS_Animal : MonoBehaviour
{
	public const bool SHOW_DEBUG_OBJ = false;

	/// <summary>
	/// Starting life for each type, indexed by the type value: ALONE, FATHER, KID, BABY, MOTHER.
	/// </summary>
	public const int DEFAULTLIFE_0 = 10;
	public const int DEFAULTLIFE_1 = 15;
	public const int DEFAULTLIFE_2 = 2;
	public const int DEFAULTLIFE_3 = 2;
	public const int DEFAULTLIFE_4 = 7;

	/// <summary>
	/// Chance that a throw curves. Init gives ALONE 0, FATHER and MOTHER 0.3, and KID and BABY 0.1.
	/// </summary>
	public const float CURVEPROBABILITY_0 = 0f;
	public const float CURVEPROBABILITY_1 = 0.3f;
	public const float CURVEPROBABILITY_2 = 0.1f;

	/// <summary>
	/// Body states held in pState and entered only through SetState(0, ...).
	/// </summary>
	public const int FLOATING = 0;
	public const int TOSSHIN = 1;
	public const int DAMAGE = 2;
	public const int DYING = 3;
	public const int DEPLOY = 4;
	public const int TEST = 5;
	public const int DELIVER = 6;
	public const int DYING2 = 7;

	/// <summary>
	/// Arm states held in pState_L and pState_R. The numbers overlap the body states but are stored
	/// in separate fields.
	/// </summary>
	public const int READY = 0;
	public const int TWIRL = 1;

	/// <summary>
	/// Type values used by Init, FixedUpdate and the hit handlers.
	/// </summary>
	public const int ALONE = 0;
	public const int FATHER = 1;
	public const int KID = 2;
	public const int BABY = 3;
	public const int MOTHER = 4;

	public AudioClip SE_Twirl;
	public AudioClip SE_Damage;
	public AudioClip SE_Damage_mini;
	public AudioClip SE_Deliver;
	
	public GameObject ColliderObj;
	public GameObject Model;
	public GameObject Hand_L;
	public GameObject Hand_R;

    /// <summary>
    /// Picks the behavior branch run while the body is FLOATING. Values used are 0 to 4, 100, 103
    /// and 200 to 205.
    /// </summary>
    public int floatingActionLevel;
	public int pState;
	public int pState_L;
	public int pState_R;

	private Rigidbody pRigidbody;
	private Collider myCollider;
	private Animator pAnimator;
	private CS_SoundMachine gSoundMachine;
	private CS_EnemyManager gEnemyManager;
	/// <summary>
	/// Set only for KID. It is the component on entry 0 of the enemy manager's list, and its height
	/// steers the kid at level 100. PartnerDied clears it.
	/// </summary>
	private CS_Animal pFather;

	[HideInInspector]
	public int type;
	[HideInInspector]
	public int life;
	/// <summary>
	/// Row of a baby. Babies start at row 1, and ShiftRaw adds one per delivery. It stays 0 for
	/// every other type. BabiesThrow reads it together with column to decide which babies may
	/// throw.
	/// </summary>
	[HideInInspector]
	public int raw;
	[HideInInspector]
	public int column;
	/// <summary>
	/// Latches so that one contact counts once. Entering TOSSHIN clears both.
	/// </summary>
	[HideInInspector]
	public bool earthHit;
	[HideInInspector]
	public bool batHit;

	/// <summary>
	/// Position in the enemy manager's list, passed to RemoveFromAnimalList by Erase. ReNumber
	/// keeps it current.
	/// </summary>
	private int pIndex;
	private int pDefaultLife;
	/// <summary>
	/// Once life is at or below this value, the current action level advances.
	/// </summary>
	private int pActionBorderLife;

	/// <summary>
	/// Twirls wanted before a throw (pTwirlNum) and twirls seen so far (pCounter). The counters
	/// rise on TWIRL_COUNT animation events.
	/// </summary>
	private int pTwirlNum_R;
	private int pCounter_twirl_R;
	private int pTwirlNum_L;
	private int pCounter_twirl_L;

	private float pSize;
	private float pTimer_move;
	/// <summary>
	/// Countdown timers in seconds. When one reaches 0 at the levels that use it, the next twirl is
	/// scheduled.
	/// </summary>
	private float pTimer_throw_L;
	private float pTimer_throw_R;
	private float pTimer_command;
	/// <summary>
	/// When true, the next alternating throw uses the left arm, otherwise the right.
	/// </summary>
	private bool pThrowNext;
	/// <summary>
	/// Set by a THROW animation event and consumed on the next FixedUpdate, which spawns the
	/// torpedo.
	/// </summary>
	private bool pF_throw_L;
	private bool pF_throw_R;
	/// <summary>
	/// True from entering DAMAGE until the DAMAGE_OVER animation event. While set, it blocks new
	/// throws and holds off recovery.
	/// </summary>
	private bool pDamaging;

	private int pMode;
	/// <summary>
	/// Sweep direction for a kid at level 100: 1 moves right, -1 moves left.
	/// </summary>
	private int pLR;

	/// <summary>
	/// pDestination1 is the anchor. pDestination2 is the point actually steered to: it swings left
	/// and right about the anchor with velocity pDestination2VX and bobs vertically using
	/// pDestination2Radian.
	/// </summary>
	private Vector3 pDestination1;
	private Vector3 pDestination2;
	private float pDestination2VX;
	private float pDestination2Radian;

	private float pWonderingTime;
	private float pCurveProbability;

	/// <summary>
	/// Gradient stops used by SetColorByLife, from full life (pColor0) down to low life (pColor3).
	/// </summary>
	private Color pColor0;
	private Color pColor1;
	private Color pColor2;
	private Color pColor3;



	/// <summary>
	/// Caches components and scene singletons. The objects tagged SoundMachine and named
	/// EnemyManager, and the child "test", must exist, or the lookups fail with a null reference.
	/// </summary>
	private void Awake()
	{
		//自分のリジッドボディ
		pRigidbody = GetComponent<Rigidbody>();
		//自分のコライダーコンポーネント
		myCollider = ColliderObj.GetComponent<Collider>();
		//サウンドマシン
		gSoundMachine = GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
		gEnemyManager = GameObject.Find("EnemyManager").GetComponent<CS_EnemyManager>();
		
		// Each channel is divided by 256, so every component stays below 1.
		pColor0 = new Color(189.0f/256.0f, 243.0f/256.0f, 128.0f/256.0f);
		pColor1 = new Color(106.0f/256.0f, 176.0f/256.0f, 255.0f/256.0f);
		pColor2 = new Color(255.0f/256.0f, 101.0f/256.0f, 240.0f/256.0f);
		pColor3 = new Color(208.0f/256.0f, 30.0f/256.0f, 30.0f/256.0f);

		//デバッグオブジェを隠す
		transform.Find("test").gameObject.SetActive(false);

		pAnimator = Model.GetComponent<Animator>();
	}

	private void Start()
	{
        //移動用のタイマー
		pTimer_move = 0f;
        //命令用のタイマー
		pTimer_command = 0f;

		//ゆらゆら用の角度
		pDestination2Radian = 0;
		
		pDamaging = false;

	}

	/// <summary>
	/// Sets up the animal for one type. Values outside the five types match no case, so
	/// pDefaultLife stays 0.
	/// </summary>
	public void Init(int theIndex, int theType, int theColumn)
	{
		pIndex = theIndex;
		type = theType;
		column = theColumn;
		raw = 0;

		switch(type)
		{
		case ALONE:
			pSize = 1.0f;
			transform.localScale = new Vector3(pSize, pSize, pSize);
			pDefaultLife = CS_Animal.DEFAULTLIFE_0;
			pCurveProbability = CS_Animal.CURVEPROBABILITY_0;
			SetState(0, CS_Animal.FLOATING);
			SetState(1, CS_Animal.READY);
			SetState(2, CS_Animal.READY);
			pDestination1 = new Vector3(0f, +700f, 0f);
			pDestination2 = new Vector3(0f, 0f, 0f);
			pDestination2VX = 100f;
            SetFloatingActionLevel(0);
			break;
		case FATHER:
			pSize = 1.5f;
			transform.localScale = new Vector3(pSize, pSize, pSize);
			pDefaultLife = CS_Animal.DEFAULTLIFE_1;
			pCurveProbability = CS_Animal.CURVEPROBABILITY_1;
			SetState(0, CS_Animal.FLOATING);
			SetState(1, CS_Animal.READY);
			SetState(2, CS_Animal.READY);
			pDestination1 = new Vector3(0f, +600f, 0f);
			pDestination2 = new Vector3(0f, 0f, 0f);
			pDestination2VX = 100f;
            SetFloatingActionLevel(0);
			break;
		case KID:
			pSize = 0.5f;
			transform.localScale = new Vector3(pSize, pSize, pSize);
			pDefaultLife = CS_Animal.DEFAULTLIFE_2;
			pCurveProbability = CS_Animal.CURVEPROBABILITY_2;
			SetState(0, CS_Animal.FLOATING);
			SetState(1, CS_Animal.READY);
			SetState(2, CS_Animal.READY);
			pDestination1 = new Vector3(0f, +700f, 0f);
			pDestination2 = new Vector3(0f, 0f, 0f);
			pDestination2VX = 100f;
			// A kid treats whatever sits at list entry 0 as its father.
			pFather = gEnemyManager.animalList[0].GetComponent<CS_Animal>();
			SetFloatingActionLevel(100);
			break;
		case BABY:
			pSize = 0.2f;
			transform.localScale = new Vector3(pSize, pSize, pSize);
			pDefaultLife = CS_Animal.DEFAULTLIFE_3;
			pCurveProbability = CS_Animal.CURVEPROBABILITY_2;
			// A baby begins in DEPLOY with collisions off. FixedUpdate turns collisions on and
			// moves it to FLOATING after 2 seconds.
			SetState(0, CS_Animal.DEPLOY);
			SetState(1, CS_Animal.READY);
			SetState(2, CS_Animal.READY);
			// Assigned directly rather than through SetFloatingActionLevel, so no border life is
			// set yet. Level 200 is applied properly when DEPLOY ends.
			floatingActionLevel = 200;
			float f = 5f;
			//いつものやつ
			f /= 2f;
			// x = (column - 2.5) * 100. Column 0 gives -250 and column 5 gives 250, so six columns
			// sit 100 apart, centred on 0.
			f = column - f;
			f *= 100;
			pDestination1 = new Vector3(f, +700f, 0f);
			pDestination2 = pDestination1;
			pDestination2VX = 80f;
			// A single strong push toward the slot so the newborn spreads out at once.
			Vector3 dis = pDestination2 - transform.position;pRigidbody.AddForce(dis*10000f, ForceMode.Force);
			pRigidbody.detectCollisions = false;

			// New babies always take row 1. Older rows are pushed down by ShiftRaw before a
			// delivery spawns them.
			raw = 1;
			gEnemyManager.NewAnimalRaw(raw);

			pTimer_move = 0;
			break;
		case MOTHER:
			gEnemyManager.CheckAnimalRaw();
			pSize = 1.0f;
			transform.localScale = new Vector3(pSize, pSize, pSize);
			pDefaultLife = CS_Animal.DEFAULTLIFE_4;
			pCurveProbability = CS_Animal.CURVEPROBABILITY_1;
			SetState(0, CS_Animal.FLOATING);
			SetState(1, CS_Animal.READY);
			SetState(2, CS_Animal.READY);
			pDestination1 = new Vector3(0f, +400f, 0f);
			pDestination2 = new Vector3(0f, 0f, 0f);
			pDestination2VX = 100f;
            SetFloatingActionLevel(1);

			pTimer_move = 0f;
			pTimer_command = 0;
            break;
		}
		// Life is taken from the per-type default only after the switch has chosen it.
		life = pDefaultLife;
	
		//ライフによって配色処理
		SetColorByLife();
	}


	public void ReNumber(int theIndex)
	{
		pIndex = theIndex;
	}



    /// <summary>
    /// thePart 0 is the body, 1 the left arm and 2 the right arm. Any other part is ignored.
    /// </summary>
    private void SetState(int thePart, int theState)
    {
        switch(thePart)
        {
        case 0:
            pState = theState;
            switch(pState)
            {
            case FLOATING:
				// Drops any throw that was signalled but not yet consumed.
				pF_throw_L = false;
				pF_throw_R = false;
                break;
            case TOSSHIN:
                // Clears both latches so the coming charge can register a new bat or Earth
                // contact.
                earthHit = false;
                batHit = false;
                pTimer_move = 0;
                //下にめり込んでいるかをチェック
                if(transform.position.y < GameObject.Find("Earth").transform.position.y)
                {
                    earthHit = true;
                    print("やせいどうぶつ：地球の下に潜り込んでいますので");
                }
                break;
            case DAMAGE:
                pDamaging = true;
				pTimer_move = 0f;
                break;
            case DYING:
				pTimer_move = 0f;
                break;
			case DYING2:
				pTimer_move = 0f;
				// Hides the model and spawns an explosion scaled by pSize. DYING2 then waits 1.2 s
				// before Erase.
				transform.Find("animal_p5").gameObject.SetActive(false);
				GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(21, transform.position, pSize);
				break;
			case DELIVER:
				// Raises the anchor. The DELIVER branch of FixedUpdate spawns babies once the body
				// reaches the target height.
				pDestination1.y = +900f;
				pTimer_move = 0f;
				break;
            }
            break;

		case 1:
			pState_L = theState;
			switch(pState_L)
			{
			case READY:
				break;
			case TWIRL:
				// Resets the count so that TWIRL_COUNT events count from zero. The throw bool is
				// cleared so the animator stays in the twirl.
				pF_throw_L = false;
				pCounter_twirl_L = 0;
				pAnimator.SetBool("throw_L", false);
				pAnimator.CrossFadeInFixedTime("arm_L_twirl", 0.2f);
				break;
			}
			break;

		case 2:
			pState_R = theState;
			switch(pState_R)
			{
			case READY:
				break;
			case TWIRL:
				pF_throw_R = false;
				pCounter_twirl_R = 0;
				pAnimator.SetBool("throw_R", false);
				pAnimator.CrossFadeInFixedTime("arm_R_twirl", 0.2f);
				break;
			}
			break;
		}
	}
	
    //引数は種類じゃない
	private void SetFloatingActionLevel(int theLevel)
	{
        floatingActionLevel = theLevel;
        switch(floatingActionLevel)
        {
        // Level 0 only sets values for ALONE and FATHER. A FATHER with 15 life gets a border of
        // 14, so its first hit moves it on.
        case 0:
			switch(type){
			case ALONE:
				pActionBorderLife = 8;
				pTimer_throw_L = 5f;
				pTimer_throw_R = 0f;
				break;
			case FATHER:
				pActionBorderLife = pDefaultLife -1;
				pTimer_throw_L = 5f;
				pTimer_throw_R = 0f;
				break;
			}
            break;
        case 1:
			switch(type){
			case MOTHER:
				pActionBorderLife = 6;
				pTimer_throw_L = 2f;
				pTimer_throw_R = 0f;
				break;
			case BABY:
				break;
			default:
				// Mathf.Round rounds halves to even: FATHER 15 * 0.5 = 7.5 gives 8, ALONE 10 gives
				// 5, and KID 2 gives 1.
				pActionBorderLife = (int)Mathf.Round(pDefaultLife*0.5f);
				pTimer_throw_L = 2f;
				pTimer_throw_R = 0f;
				break;
			}
            break;
		case 2:
			pActionBorderLife = 2;
			// The first left throw comes after 0.5 to 1.5 s.
			pTimer_throw_L = (UnityEngine.Random.value + 0.5f);
			pTimer_throw_R = 0f;
			break;
		case 3:
			// With a border of 0, no later life check can advance this level. The first throws
			// wait 7 to 9 s.
			pActionBorderLife = 0;//瀕死
			pTimer_throw_L = UnityEngine.Random.value*2f + 7f;
			pTimer_throw_R = UnityEngine.Random.value*2f + 7f;
			break;

		case 4:
			pActionBorderLife = 0;//瀕死
			// FixedUpdate's level 4 branch charges on every step the body is FLOATING, so this
			// father keeps charging.
			pDestination1.y = +900f;
			pTimer_throw_L = UnityEngine.Random.value*2f + 7f;
			pTimer_throw_R = UnityEngine.Random.value*2f + 7f;
			break;

		case 100:
			pActionBorderLife = 0;//瀕死
			// This height only lasts until FixedUpdate replaces it with the father's height plus
			// 200, while a father is set.
			pDestination1.y = +1000f;
			pTimer_throw_L = 0f;
			pTimer_throw_R = 0f;
			if(UnityEngine.Random.value<0.5f)
			{
				pLR = -1;
			} else {
				pLR = 1;
			}
			break;
		case 103:
			pActionBorderLife = 0;//瀕死
			pDestination1.y = +900f;
			pTimer_throw_L = UnityEngine.Random.value*2f + 2f;
			pTimer_throw_R = UnityEngine.Random.value*2f + 2f;
			break;
		case 200:
			// A baby has 2 life, so its first hit reaches this border and it charges.
			pActionBorderLife = 1;
			pTimer_move = 0;
			break;

		case 201:
			// For MOTHER this is 7 - 3 = 4. Levels 202 to 205 then lower the border step by step.
			pActionBorderLife = pDefaultLife - 3;
			pTimer_move = 0;
			break;

        default:
            print("動物：なんかへんなアクションレベルを設定しようとしてる"+floatingActionLevel);
            break;
        }
    }




	private void FixedUpdate()
	{
		// Per type, the acceleration of the target's sideways swing and the height of its bob.
		int spped = 50;
		int rangeY = 100;
		switch(type)
		{
		case ALONE:
			spped = 50;
			rangeY = 100;
			break;
		case FATHER:
			spped = 80;
			rangeY = 100;
			break;
		case KID:
			spped = 200;
			rangeY = 100;
			break;
		case BABY:
			spped = 100;
			rangeY = 10;
			break;
		case MOTHER:
			spped = 50;
			rangeY = 100;
			break;
		}

		//目標座標移動
		if( pDestination1.x < pDestination2.x ){
			pDestination2VX -= spped * Time.fixedDeltaTime;
		} else {
			pDestination2VX += spped * Time.fixedDeltaTime;
		}
		pDestination2.x += pDestination2VX * Time.fixedDeltaTime;
		//目標座標ふわふわ移動
		pDestination2Radian += Time.fixedDeltaTime * Mathf.PI;
		pDestination2.y = pDestination1.y + Mathf.Sin(pDestination2Radian) * rangeY;

		switch(pState)
		{
		case FLOATING:
			//目標に向かう
			Vector3 force;
			force = pDestination2 - transform.position;
			// A push is applied only when the body is more than 10 units from the target and
			// slower than 100, which keeps it from overshooting wildly.
			if(100f < force.sqrMagnitude)
			{
				if(pRigidbody.velocity.sqrMagnitude < 10000f)
				{
            		force.Normalize();
					pRigidbody.AddForce(force * 50000f, ForceMode.Force);
				}
			}
			//回転を戻す
			pRigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, Quaternion.identity, Time.fixedDeltaTime / 3.0f));

            switch(floatingActionLevel)
            {
            case 0:
				//HPによる戦闘アクションレベルの変更
                if(pState_L == READY && pState_R == READY)
                {
					if(life <= pActionBorderLife)
					{
						pDestination1.y = 500f;
						SetFloatingActionLevel(1);
						gSoundMachine.PlaySE(SE_Damage);
						// The first argument picks the part: 0 is the body, 1 the left arm and 2
						// the right arm. SetState(0, TOSSHIN) starts the charge at the planet.
						SetState(0, TOSSHIN);
					}else{
						pTimer_throw_L -= Time.fixedDeltaTime;
						if(! pDamaging) {
							if(pTimer_throw_L <= 0f)
							{
								pTimer_throw_L = 3f;
								// pThrowNext starts false, so the first throw at this level comes
								// from the right arm.
								if(pThrowNext)
								{
									pThrowNext = false;
									pTwirlNum_L = 3;
									// Part 1 is the left arm, so this starts a left twirl. Part 2
									// in the other branch starts a right twirl.
									SetState(1, TWIRL);
								} else {
									pThrowNext = true;
									pTwirlNum_R = 3;
									SetState(2, TWIRL);
								}
							}
						}
					}
				}
               break;

            case 1:
				//HPによる戦闘アクションレベルの変更
                if(pState_L == READY && pState_R == READY)
                {
					if(life <= pActionBorderLife)
					{
						// The mother does not charge. She starts the delivery cycle instead.
						if(type == MOTHER)
						{
							SetFloatingActionLevel(201);
							gSoundMachine.PlaySE(SE_Damage);
							SetState(0, DELIVER);
						}else{
							pDestination1.y = 600f;
							SetFloatingActionLevel(2);
							gSoundMachine.PlaySE(SE_Damage);
							SetState(0, TOSSHIN);
						}
					}else{
						// At level 1, throws alternate arms every second, each after 2 twirls.
						pTimer_throw_L -= Time.fixedDeltaTime;
						if(! pDamaging) {
							if(pTimer_throw_L <= 0f)
							{
								pTimer_throw_L = 1;
								if(pThrowNext)
								{
									pThrowNext = false;
									pTwirlNum_L = 2;
									SetState(1, TWIRL);
								} else {
									pThrowNext = true;
									pTwirlNum_R = 2;
									SetState(2, TWIRL);
								}
							}
						}
					}
				}
               break;
            case 2:
				//HPによる戦闘アクションレベルの変更
                if(pState_L == READY && pState_R == READY)
                {
					if(life <= pActionBorderLife)
					{
						pDestination1.y = 900f;
						SetFloatingActionLevel(3);
						gSoundMachine.PlaySE(SE_Damage);
						SetState(0, TOSSHIN);
					}else{
						pTimer_throw_L -= Time.fixedDeltaTime;
						if(! pDamaging) {
							if(pTimer_throw_L <= 0f)
							{
								// Level 2 throws every 0.5 to 1 s, with 1 to 3 twirls picked at
								// random.
								pTimer_throw_L = ((UnityEngine.Random.value*0.5f) + 0.5f);
								if(pThrowNext)
								{
									pThrowNext = false;
									pTwirlNum_L =  (int)Mathf.Floor(UnityEngine.Random.value*3f) + 1;
									SetState(1, TWIRL);
								} else {
									pThrowNext = true;
									pTwirlNum_R =  (int)Mathf.Floor(UnityEngine.Random.value*3f) + 1;
									SetState(2, TWIRL);
								}
							}
						}
					}
				}
               break;
            case 3:
				//打ちまくりフェーズ
                if(pState_L == READY)
                {
					pTimer_throw_L -= Time.fixedDeltaTime;
					if(! pDamaging) {
						if(pTimer_throw_L <= 0f)
						{
							// Intervals from 0.1 to 1.1 s.
							pTimer_throw_L = UnityEngine.Random.value + 0.1f;
							pTwirlNum_L = (int)Mathf.Ceil(UnityEngine.Random.value*2f);
							// Random.value can be exactly 0, and Ceil would then give 0 twirls.
							// That would never match the counter, which starts at 1.
							if(pTwirlNum_L == 0)
							{
								pTwirlNum_L = 1;
							}
							SetState(1, TWIRL);
						}
					}
				}
                if(pState_R == READY)
                {
					pTimer_throw_R -= Time.fixedDeltaTime;
					if(! pDamaging) {
						if(pTimer_throw_R <= 0f)
						{
							pTimer_throw_R = UnityEngine.Random.value + 0.1f;
							pTwirlNum_R = (int)Mathf.Ceil(UnityEngine.Random.value*2f);
							if(pTwirlNum_R == 0)
							{
								pTwirlNum_R = 1;
							}
							SetState(2, TWIRL);
						}
					}
				}
				break;
			case 4:
				//即死するはずだた親
				gSoundMachine.PlaySE(SE_Damage);
				SetState(0, TOSSHIN);
				break;

			case 100:
				// The anchor sweeps between -400 and 400 at 100 per second. At +400 it throws one
				// single-twirl shot from the left arm, and at -400 one from the right.
				if(pLR == 1)
				{
					pDestination1.x += 100*Time.fixedDeltaTime;
					if(! pDamaging) {
						if(400f <= pDestination1.x)
						{
							pDestination1.x = 400f;
							pLR = -1;
							if(pState_L == READY)
							{
								pThrowNext = false;
								pTwirlNum_L = 1;
								SetState(1, TWIRL);
							}
						}
					}
				} else {
					pDestination1.x -= 100*Time.fixedDeltaTime;
					if(! pDamaging) {
						if(pDestination1.x <= -400f)
						{
							pDestination1.x = -400f;
							pLR = 1;
							if(pState_R == READY)
							{
								pThrowNext = false;
								pTwirlNum_R = 1;
								SetState(2, TWIRL);
							}
						}
					}
				}
				//親が動いたら一緒に動く
				if(pFather!=null)
				{
					pDestination1.y = pFather.transform.position.y + 200f;
				}
				break;
			case 103:
                if(pState_L == READY)
                {
					pTimer_throw_L -= Time.fixedDeltaTime;
					if(! pDamaging) {
						if(pTimer_throw_L <= 0f)
						{
							pTimer_throw_L = UnityEngine.Random.value + 0.1f;
							pTwirlNum_L = (int)Mathf.Ceil(UnityEngine.Random.value*2f);
							if(pTwirlNum_L == 0)
							{
								pTwirlNum_L = 1;
							}
							SetState(1, TWIRL);
						}
					}
				}
                if(pState_R == READY)
                {
					pTimer_throw_R -= Time.fixedDeltaTime;
					if(! pDamaging) {
						if(pTimer_throw_R <= 0f)
						{
							pTimer_throw_R = UnityEngine.Random.value + 0.1f;
							pTwirlNum_R = (int)Mathf.Ceil(UnityEngine.Random.value*2f);
							if(pTwirlNum_R == 0)
							{
								pTwirlNum_R = 1;
							}
							SetState(2, TWIRL);
						}
					}
				}
				break;

			// Babies schedule no throws of their own. Their throws come from the mother through
			// BabiesThrow and ThrowCommand.
			case 200://生まれて様子見

				if(life <= pActionBorderLife)
				{
					gSoundMachine.PlaySE(SE_Damage);
					SetState(0, TOSSHIN);
				}
				break;

			case 201:
				if(life <= pActionBorderLife)
				{
					// The type 4 default life is 7, so 201 starts at a threshold of 4. It then
					// steps to 3, 2, 1 and 0 through 202 to 205.
					pActionBorderLife = 3;//一気に下げる
					floatingActionLevel = 202;
				}
				// Inside FixedUpdate, Unity returns the fixed step for Time.deltaTime. Subtracting
				// the period keeps the leftover time.
				pTimer_command += Time.deltaTime;
				if(5f<pTimer_command)
				{
					// At level 201, a volley of up to 6 throws of 2 twirls goes out every 5 s.
					BabiesThrow(6, 2);
					pTimer_command -= 5f;
				}
				pTimer_move += Time.deltaTime;
				if(6f <= pTimer_move)
				{
					pTimer_move -= 6f;
					//人数チェック 3/6
					if(gEnemyManager.babyAnimalRaw == 0)
					{
						// DELIVER: the mother rises to y 900 and drops a new row once it
						// gets there. A row is delivered when too few baby rows remain at
						// this check.
						SetState(0, DELIVER);
					}
				}
				break;
			case 202:
				if(life <= pActionBorderLife)
				{
					pActionBorderLife = 2;//一気に下げる
					floatingActionLevel = 203;
				}
				pTimer_command += Time.deltaTime;
				if(7f<pTimer_command)
				{
					BabiesThrow(6, 2);
					pTimer_command -= 7f;
				}
				pTimer_move += Time.deltaTime;
				if(7f <= pTimer_move)
				{
					pTimer_move -= 7f;
					//人数チェック 1/6
					if(gEnemyManager.babyAnimalRaw <= 1)
					{
						SetState(0, DELIVER);
					}
				}
				break;
			case 203:
				if(life <= pActionBorderLife)
				{
					pActionBorderLife = 1;
					floatingActionLevel = 204;
				}
				pTimer_command += Time.deltaTime;
				if(8f<pTimer_command)
				{
					BabiesThrow(5, 2);
					pTimer_command -= 8f;
				}
				pTimer_move += Time.deltaTime;
				if(5f <= pTimer_move)
				{
					// Unlike 201 and 202, this timer is reset to 0, so any leftover time is
					// dropped.
					pTimer_move = 0;
					//人数チェック 2/4
					if(gEnemyManager.babyAnimalRaw <= 2)
					{
						SetState(0, DELIVER);
					}
				}
				break;
			case 204:
				if(life <= pActionBorderLife)
				{
					pActionBorderLife = 0;//一気に下げる
					floatingActionLevel = 205;
				}
				pTimer_command += Time.deltaTime;
				if(8f<pTimer_command)
				{
					BabiesThrow(4, 2);
					pTimer_command -= 8f;
				}
				pTimer_move += Time.deltaTime;
				if(4f <= pTimer_move)
				{
					pTimer_move = 0;
					//人数チェック 1/2
					if(gEnemyManager.babyAnimalRaw <= 3)
					{
						SetState(0, DELIVER);
					}
				}
				break;
			// Level 205 never advances further. It fires a volley every 6 s and delivers whenever
			// fewer than 5 baby rows remain at an 8 s check.
			case 205:
				pTimer_command += Time.deltaTime;
				if(6f<pTimer_command)
				{
					BabiesThrow(6, 2);
					pTimer_command = 0;
				}
				pTimer_move += Time.deltaTime;
				if(8f <= pTimer_move)
				{
					pTimer_move = 0;
					//人数チェック 5/6
					if(gEnemyManager.babyAnimalRaw < 5)
					{
						SetState(0, DELIVER);
					}
				}
				break;

			case 101:
				break;
			case 102:
				break;
			}
         break;

		case TOSSHIN:
			//みるみる戻る
			if(pRigidbody.velocity.sqrMagnitude < 500000)
			{
				if(type == BABY)
				{
            		// A baby above y 0 is pulled toward the origin. At or below y 0 it is pushed
            		// away from it.
            		force = transform.position;
					if(0<force.y)
					{//上にいたら
						force*=-1;
					}
				} else {
            		// Other types head for the Earth in the z = 0 plane.
            		force = GameObject.Find("Earth").transform.position;
					force.z = 0;
					force -= transform.position;
				}
				force.Normalize();
				pRigidbody.AddForce(force * 500000, ForceMode.Force);
			}
			break;
		case DAMAGE:
			//少し減速してから復帰
            if(! pDamaging){
				// Recovery waits for DAMAGE_OVER and then 0.1 s more. Both arms return to READY,
				// ending any twirl.
				pTimer_move += Time.deltaTime;

				// The 0.1 s recovery delay only counts after the DAMAGE_OVER animation event
				// clears pDamaging.
				if(0.1f < pTimer_move)
				{
					SetState(0, FLOATING);
					SetState(1, READY);
					SetState(2, READY);
				}
			}
			break;
		case DYING:
			pTimer_move += Time.deltaTime;
			// DYING lasts 0.4 s and DYING2 1.2 s. A DEAD animation event can call Erase sooner.
			if(0.4f < pTimer_move)
			{
				SetState(0, DYING2);
			}
			break;
		case DYING2:
			pTimer_move += Time.deltaTime;
			if(1.2f < pTimer_move)
			{
				Erase();
			}
			break;

		case DEPLOY:
			//生まれ待ち
			if(pTimer_move < 1000)
			{
				pTimer_move += Time.fixedDeltaTime;

				if(2f < pTimer_move)
				{
					pRigidbody.detectCollisions = true;
					// Jumping to 2000 stops the < 1000 check from running again while the baby
					// keeps steering below.
					pTimer_move = 2000;
					SetFloatingActionLevel(200);
					SetState(0, FLOATING);
				}
			}
			force = pDestination2 - transform.position;
			if(100f < force.sqrMagnitude)
			{
				if(pRigidbody.velocity.sqrMagnitude < 10000f)
				{
            		force.Normalize();
					pRigidbody.AddForce(force * 50000f, ForceMode.Force);
				}
			}
			break;

		case DELIVER:
			//投槍
			force = pDestination2 - transform.position;
			if(100f < force.sqrMagnitude)
			{
				if(pRigidbody.velocity.sqrMagnitude < 10000f)
				{
            		force.Normalize();
					pRigidbody.AddForce(force * 50000f, ForceMode.Force);
				}
			}
			// The vertical gap is at or below 0 once the body is at or above the target height.
			// The target bobs ±100 around 900, so this happens near the bottom of a bob.
			if(force.y <= 0)
			{//出して着地確認出来たら
				DeployChildren();
				// An extra volley goes out only when the command timer is exactly 0, as it is from
				// Init until level 201 starts counting.
				if(pTimer_command == 0)
				{
					BabiesThrow(6, 2);
				}
				SetState(0, FLOATING);
			}
			break;
		}

		if(pF_throw_L)
		{
			pF_throw_L = false;
			// A throw is spent without a torpedo if the body is in any other state.
			if(pState == FLOATING || pState == DEPLOY){//パレードか移動
				Vector3 v3;
				v3 = Hand_L.transform.position;
				v3.z = 0;
				//カーブは45度を下回る角度の時カーブを禁止する
				int curve = 0;

				if( UnityEngine.Random.value < pCurveProbability )
				{
					curve = 1;
					
					// Left hand only: with the hand at positive x and y/x below 1, a curve becomes
					// straight. For example, a hand at (300, 200) gives 0.67, so the throw goes
					// straight.
					if(0 < v3.x){
						if((v3.y/v3.x) < 1){
							print("野生動物：45度を下回っているので、カーブをストレートに変更します");
							curve = 0;
						}
					}
				}

				if(type == BABY)
				{
					// Babies in columns 0, 1, 4 and 5 always throw straight.
					if(column <= 1 || 4 <= column)
					{
						curve = 0;
					}
				}
				gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, v3, GetTorpedoSpeed(), curve, false);
			}
		}

		if(pF_throw_R)
		{
			pF_throw_R = false;
			if(pState == FLOATING || pState == DEPLOY){
				Vector3 v3;
				v3 = Hand_R.transform.position;
				v3.z = 0;
				int curve = 0;
				if( UnityEngine.Random.value < pCurveProbability )
				{
					curve = 1;
				}
			
				if(type == BABY)
				{
					if(column <= 1 || 4 <= column)
					{
						curve = 0;
					}
				}
				gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, v3, GetTorpedoSpeed(), curve, false);
			}
		}
	}

	/// <summary>
	/// Torpedo force by action level. Level 1 uses CURVEPROBABILITY_1, 0.3, as the chance of the
	/// slower 30000. Levels not listed, such as 101 and 102, return 0.
	/// </summary>
	private int GetTorpedoSpeed()
	{
		int re = 0;
		switch(floatingActionLevel)
		{
		case 0:
			re = 70000;
			break;
		case 1:
			if(UnityEngine.Random.value < CS_Animal.CURVEPROBABILITY_1)
			{
				re = 30000;
			} else {
				re = 50000;
			}
			break;
		case 2:
			if(UnityEngine.Random.value < 0.2f)
			{
				re = 40000;
			} else {
				re = 55000;
			}
			break;
		case 3:
			re = 60000;
			break;
		case 4:
			re = 60000;
			break;
		case 100:
			re = 30000;
			break;
		case 103:
			re = 50000;
			break;
		case 200:
			re = 50000;
			break;
		case 201:
		case 202:
		case 203:
		case 204:
		case 205:
			re = 60000;
			break;
		}
		return re;
	}


	/// <summary>
	/// Called when a partner dies. A FATHER moves to level 4, which charges repeatedly. A KID lets
	/// go of its father and moves to the rapid-fire level 103.
	/// </summary>
	public void PartnerDied()
	{
		if(type == FATHER)
		{
			SetFloatingActionLevel(4);
			
		} else if(type == KID)
		{
			gSoundMachine.PlaySE(SE_Damage_mini);
			pFather = null;
			SetFloatingActionLevel(103);
		}
	}

	/// <summary>
	/// Only babies and the mother obey, and only while floating or deploying and not damaged. The
	/// arm state is not checked, so a twirl in progress restarts.
	/// </summary>
	public void ThrowCommand(bool theL, int theTwirlNum)
	{
		if(! pDamaging){
			if(type == BABY || type == MOTHER)
			{
				if(pState == FLOATING || pState == DEPLOY)
				{

					if(theL)
					{
						pTwirlNum_L = theTwirlNum;
						SetState(1, TWIRL);	
					} else {
						pTwirlNum_R = theTwirlNum;
						SetState(2, TWIRL);
					}
				}
			}
		}
	}



	/// <summary>
	/// Asks up to theThrowNum animals, taken from list entry 1 onward, to throw. A baby counts
	/// toward the total even if it ignores the command. If fewer than theThrowNum were asked, the
	/// mother throws one herself. The arm then flips for the next volley.
	/// </summary>
	private void BabiesThrow(int theThrowNum, int theTwirlNum)
	{
		int re = 0;
		bool canThrow;
		for(int i=1;i<gEnemyManager.animalList.Count;i++)
		{
			if(re<theThrowNum)
			{
				canThrow = true;
				CS_Animal animal = gEnemyManager.animalList[i].GetComponent<CS_Animal>();
				// While the mother is damaged, nobody is asked. Her own ThrowCommand also refuses,
				// so the volley is empty.
				if(pDamaging)
				{
					canThrow = false;
				} else if(animal.raw == 1)
				{
				} else if(animal.raw <= 3)
				{
					if(animal.column <= 0)
					{
						canThrow = false;
					} else if(5 <= animal.column)
					{
						canThrow = false;
					}
				} else if(animal.raw == 4)
				{
					if(animal.column <= 1)
					{
						canThrow = false;
					} else if(4 <= animal.column)
					{
						canThrow = false;
					}
				} else if(animal.raw == 5)
				{
					if(animal.column <= 2)
					{
						canThrow = false;
					} else if(3 <= animal.column)
					{
						canThrow = false;
					}
				}
				if(canThrow)
				{
					animal.ThrowCommand(pThrowNext, theTwirlNum);
					re++;
				}
			}
		}
		if(re < theThrowNum)
		{
			ThrowCommand(pThrowNext, theTwirlNum);
		}

		pThrowNext = ! pThrowNext;
	}

	/// <summary>
	/// Every animal is shifted first, so the six new babies spawned in columns 0 to 5 have row 1 to
	/// themselves.
	/// </summary>
	public void DeployChildren(){

		gSoundMachine.PlaySE(SE_Damage_mini);
		gSoundMachine.PlaySE(SE_Deliver);

		for(int i=0;i<gEnemyManager.animalList.Count;i++)
		{
			gEnemyManager.animalList[i].GetComponent<CS_Animal>().ShiftRaw();
		}
		for(int i=0;i<6;i++)
		{
			gEnemyManager.MakeAnimal(3, i);
		}
	}

	/// <summary>
	/// Only babies move. Each delivery drops a row 100 lower, so row 1 sits at 700, row 2 at 600,
	/// and so on.
	/// </summary>
	public void ShiftRaw()
	{
		if(type == BABY)
		{
			raw ++;
			gEnemyManager.NewAnimalRaw(raw);
			pDestination1.y -= 100;
		}
	}

	/// <summary>
	/// Receives animator event strings. A twirl count equal to the wanted number sets the throw
	/// bool. THROW sets the spawn flag and frees the arm for the next schedule.
	/// </summary>
	public void AnimationEventHandler(string theString)
	{
		switch(theString)
		{
			case "SOUND_SWING":
			gSoundMachine.PlaySE(SE_Twirl);
			break;

			case "TWIRL_COUNT_L":
			pCounter_twirl_L ++;
			if(pTwirlNum_L == pCounter_twirl_L)
			{
				pAnimator.SetBool("throw_L", true);
			}
			break;

			case "TWIRL_COUNT_R":
			pCounter_twirl_R ++;
			if(pTwirlNum_R == pCounter_twirl_R)
			{
				pAnimator.SetBool("throw_R", true);
			}
			break;

			case "THROW_L":
			pF_throw_L = true;
			SetState(1, CS_Animal.READY);
			break;

			case "THROW_R":
			pF_throw_R = true;
			SetState(2, CS_Animal.READY);
			break;

			case "DAMAGE_OVER":
			pDamaging = false;
			break;

			case "DEAD":
			Erase();
			break;

		}
	}

	/// <summary>
	/// Does nothing once life is 0. At zero, Die only runs while the game state is "PLAYING" or
	/// "PHASE_START", so an animal killed at another time stays in place at 0 life.
	/// </summary>
	public void Damage(Vector3 theDirection, bool theBatHit, bool theBat)
	{
		if(0 < life)
		{
            life --;
			//ライフがゼロになったらおはか行き
			if(life <= 0)
			{
                string strState = GameObject.Find("GameManager").GetComponent<CS_GameManager>().gameState;
                if(strState == "PLAYING" || strState == "PHASE_START")
                {
                    Die();
                }
			}else{
				//ダメージアニメ
				SetState(0, DAMAGE);
				pAnimator.CrossFadeInFixedTime("body_damage", 0.2f);
				pAnimator.CrossFadeInFixedTime("arm_L_damage", 0.2f);
				pAnimator.CrossFadeInFixedTime("arm_R_damage", 0.2f);
				//SE
				if(type == KID || type == BABY)
				{
					gSoundMachine.PlaySE(SE_Damage_mini);
				} else {
					gSoundMachine.PlaySE(SE_Damage);
				}
			}
			//くらったベクトルに吹っ飛ぶ
			if(theBat)
			{
				pRigidbody.AddForce(theDirection.normalized * 1000, ForceMode.VelocityChange);
			} else {
				pRigidbody.AddForce(theDirection.normalized * 100, ForceMode.VelocityChange);
			}

			SetColorByLife();
		}
	}
	
	/// <summary>
	/// Reports the death with type and position to the game manager, then starts DYING. Callers can
	/// check IsDiable first, since this does not check the current state.
	/// </summary>
	public void Die(){

		GameObject.Find("GameManager").GetComponent<CS_GameManager>().AnimalDied(type, transform.position);
		//ダメージアニメ
		SetState(0, DYING);
		pAnimator.CrossFadeInFixedTime("body_die", 0.2f);
		pAnimator.CrossFadeInFixedTime("arm_L_die", 0.2f);
		pAnimator.CrossFadeInFixedTime("arm_R_die", 0.2f);
		//SE
		if(type == KID || type == BABY)
		{
			gSoundMachine.PlaySE(SE_Damage_mini);
		} else {
			gSoundMachine.PlaySE(SE_Damage);
		}
	}


	/// <summary>
	/// False only while DYING or DYING2.
	/// </summary>
	public bool IsDiable(){
		if(pState == DYING)
		{
			return false;
		} else if(pState == DYING2)
		{
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Counts only the first bat contact until TOSSHIN clears the latch. A baby always takes the
	/// hit as deadly. Velocity is zeroed so the upward knockback starts clean.
	/// </summary>
	public void BatHit(Vector3 theDirection, bool theDeadly)
	{
		if(! batHit){
			batHit = true;
			if(type == BABY)
			{
				theDeadly = true;
			}
			if(theDeadly)
			{
				pRigidbody.velocity = Vector3.zero;
				Damage(Vector3.up, true, true);
			}
		}
	}

	/// <summary>
	/// A baby loses one life per Earth contact. Other types are only erased if their life is
	/// already at or below 0. Any survivor stops and floats again.
	/// </summary>
	public void EarthHit()
	{
		earthHit = true;
		if(type == BABY)
		{
			life--;
		}
		if(life <= 0)
		{
			Erase();
		} else {
			pRigidbody.velocity = Vector3.zero;
			SetState(0, FLOATING);
		}
	}


	private void SetColorByLife()
	{
        // Life as a fraction of the default is split into thirds, and each third blends between
        // two stops. For a FATHER at 12 of 15, f is 0.8, giving (0.8 - 0.666) * 3.333 ≈ 0.45
        // between pColor1 and pColor0. Life 0 gives pColor3.
        float f = ((float)life/(float)pDefaultLife);
        Color col;
        if(0.666f < f)
        {
            f -= 0.666f;//0.000 ～ 0.333
            f *= 3.333f;//0f   ～ 1.000
            col = Color.Lerp(pColor1, pColor0, f);
        } else if(0.333f < f)
        {
            f -= 0.333f;//0.000 ～ 0.333
            f *= 3.333f;//0f   ～ 1.000
            col = Color.Lerp(pColor2, pColor1, f);
        } else {
            f *= 3.333f;//0f   ～ 1.000
            col = Color.Lerp(pColor3, pColor2, f);
        }
        // Renderer.material gives each renderer its own material instance, so recoloring one
        // animal leaves the others unchanged.
        transform.Find("animal_p5/animal_p5/arm_L_6faces_p5").GetComponent<Renderer>().material.color = col;
        transform.Find("animal_p5/animal_p5/arm_R_6faces_p4").GetComponent<Renderer>().material.color = col;
		transform.Find("animal_p5/animal_p5/body_p10").GetComponent<Renderer>().material.color = col;
	}


	
	private void OnCollisionEnter(Collision theCollision)
	{
		switch(theCollision.gameObject.tag)
		{
		case "Bat":
			print("くるはずのないコリジョンエンター動物");
			if(! batHit){
				batHit = true;
				int i = theCollision.gameObject.GetComponent<CS_Bat>().pState_swing;
				// A bat does damage only while its swing state is GO or BACK.
				if(i == CS_Bat.GO || i == CS_Bat.BACK)
				{
					pRigidbody.velocity = Vector3.zero;
					Damage(Vector3.up, true, true);
				}
			}
			break;
		case "Earth":
			print("くるはずのないコリジョンエンター動物");
			if(! earthHit){
				earthHit = true;
				// The explosion appears only while the Earth has at least 2 life. Earth.Damage is
				// called either way.
				if(2 <= GameObject.Find("Earth").GetComponent<CS_Earth>().life)
				{
					GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(1, transform.position, 1.0f);
				}
				GameObject.Find("Earth").GetComponent<CS_Earth>().Damage();
				if(type == BABY)
				{
					life--;
				}
				if(life <= 0)
				{
					Erase();
				} else {
					SetState(0, FLOATING);
				}
			}
			break;
		}
	}


	public void Erase()
	{
		// Babies also make the manager recheck its rows, which the mother's delivery checks read.
		gEnemyManager.RemoveFromAnimalList(pIndex);
		if(type == BABY)
		{
			gEnemyManager.CheckAnimalRaw();
		}
		enabled = false;	// 消えるまでの同じフレームのFixedUpdateで二度消さない
		Destroy(gameObject);
	}


	/// <summary>
	/// Clears the inspector references when the object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		SE_Twirl = null;
		SE_Damage = null;
		SE_Damage_mini = null;
		ColliderObj = null;
	}


}
