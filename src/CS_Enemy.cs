/*
 * Drives one enemy craft of kind 0, 1 or 2 through a state machine: the state field picks the
 * broad behaviour and the mode field picks a sub-behaviour inside it. Awake caches scene objects,
 * then a spawner calls Init or InitForSlot, and from there FixedUpdate moves the craft by state:
 * approach, hovering and wandering, riding a slot, charging, burst fire, leaving, dying. Update
 * blinks window colours that follow the same state and, for kind 2, runs its warp fades. The
 * public IsChargeable and Fire start attacks. Kind 0 charges for two seconds before a torpedo.
 * Kind 1 charges its rock the same way, except at level 2, which fires the rock's laser at once.
 * Kind 2 surfaces at a stored point, fires a timed burst and warps to a new point. Hits come
 * through TorpedoHit, BatHit or a collision and end in Die, and Erase removes the craft from the
 * enemy list and destroys it.
 */
using UnityEngine;

/// <summary>
/// Expects a Rigidbody on the same object, an Animator for the kinds that play clips, and the child
/// paths used with transform.Find for its kind.
/// </summary>
public class CS_Enemy : MonoBehaviour {

    /// <summary>
    /// State values 0 to 9, kept in the state field. The mode values below reuse some of these
    /// numbers: HOMING and LEVITATION are both 0, WONDERING and CHARGING both 2, and ATTACHED and
    /// APPEARING both 3. A number therefore means nothing until you know which field holds it.
    /// </summary>
    public const int LEVITATION = 0;
    public const int DYING = 1;     //！
    public const int CHARGING = 2;
    public const int APPEARING = 3; //！
    public const int LEAVING = 4;
    public const int ANCHORED = 5;  //！
    public const int INSIDIOUS = 6;
    public const int SURFACING = 7;
    public const int EXPOSING = 8;
    public const int DIVING = 9;

    /// <summary>
    /// Mode values used inside LEVITATION. HOMING pulls toward pDestination, WONDERING drifts at
    /// random, and ATTACHED springs toward the slot's move point.
    /// </summary>
    public const int HOMING = 0;
    public const int WONDERING = 2; //！
    public const int ATTACHED = 3;  //！

    /// <summary>
    /// Mode values for the APPEARING state, which pick the approach path in FixedUpdate.
    /// DETACH_RESERVED is also here: it marks an ANCHORED craft that should leave its slot once the
    /// slot point crosses z = 0.
    /// </summary>
    public const int APPEAR_UE = 10;
    public const int APPEAR_OKU = 11;
    public const int APPEAR_TEMAE = 12;
    public const int APPEAR_OVER = 13;  //！
    public const int DETACH_RESERVED = 14;  //！

    /// <summary>
    /// Mode values for kind 2's EXPOSING burst. Levels other than 2 run phases 0, 1, 2 and 3. Level
    /// 2 runs phase 0, then 11 to 16, then 3. Phase 3 is the wait before the craft warps away.
    /// </summary>
    public const int RAPID_FIRE_PHASE_0 = 20;
    public const int RAPID_FIRE_PHASE_1 = 21;
    public const int RAPID_FIRE_PHASE_2 = 22;
    public const int RAPID_FIRE_PHASE_3 = 23;

    public const int RAPID_FIRE_PHASE_11 = 31;
    public const int RAPID_FIRE_PHASE_12 = 32;
    public const int RAPID_FIRE_PHASE_13 = 33;
    public const int RAPID_FIRE_PHASE_14 = 34;
    public const int RAPID_FIRE_PHASE_15 = 35;
    public const int RAPID_FIRE_PHASE_16 = 36;

    public const float PANPAKA = 0.4f;

    /// <summary>
    /// Drag restored after a shot and on death. Fire raises drag to 10 while kind 0 or kind 1
    /// charges, so the craft nearly stops, and this value lets it drift again.
    /// </summary>
    public const float DEFAULTDRAG = 1;

    /// <summary>
    /// Speeds handed to MakeTorpedo (kinds 0 and 2) or to the rock's Fire (kind 1), chosen by kind
    /// and level. Kind 0 at level 3 or above draws a random integer from LV0 up to but not
    /// including LV3, that is 40000 to 119999. Kind 2 at level 1 gets faster shot by shot through
    /// LV1_0, LV1_1 and LV1_2.
    /// </summary>
    public const int FIRESPEED_K0_LV0 = 40000;
    public const int FIRESPEED_K0_LV1 = 65000;
    public const int FIRESPEED_K0_LV2 = 110000;
    public const int FIRESPEED_K0_LV3 = 120000;
    public const int FIRESPEED_K1_LV0 = 800;
    public const int FIRESPEED_K1_LV1 = 800;
    public const int FIRESPEED_K1_LV2 = 800;
    public const int FIRESPEED_K2_LV0 = 40000;
    public const int FIRESPEED_K2_LV1_0 = 40000;
    public const int FIRESPEED_K2_LV1_1 = 60000;
    public const int FIRESPEED_K2_LV1_2 = 80000;
    public const int FIRESPEED_K2_LV2 = 40000;

    /// <summary>
    /// Seconds between burst shots. INTERVAL_0 and INTERVAL_1 go into pRapidFireInterval for kind 2
    /// levels 0 and 1. Phases 11 to 16 read INTERVAL_0 and INTERVAL_2 directly, not
    /// pRapidFireInterval.
    /// </summary>
    public const float RAPID_FIRE_INTERVAL_0 = 0.4f;
    public const float RAPID_FIRE_INTERVAL_1 = 0.25f;
    public const float RAPID_FIRE_INTERVAL_2 = 0.2f;

    /// <summary>
    /// Assets set in the Inspector. Pf_Charge or Pf_Charge_curve becomes kind 0's charge effect for
    /// a straight or a curved shot. Pf_Fire is spawned on each kind 0 and kind 2 shot.
    /// Material_warp replaces kind 2's materials while it is hidden or fading.
    /// </summary>
    public GameObject ColliderObj;
    public GameObject Pf_Charge;
    public GameObject Pf_Charge_curve;
    public GameObject Pf_Fire;
    public AudioClip SE_Charge;
    public AudioClip SE_Contact;
    public Material Material_warp;

    /// <summary>
    /// Collider of ColliderObj, passed to MakeTorpedo with each shot.
    /// </summary>
    Collider myCollider;

    Rigidbody pRigidbody;
    GameObject pCharge;
    [HideInInspector]
    public GameObject pFire;

    /// <summary>
    /// Scene objects found once in Awake and shared by the movement, screen and attack checks.
    /// HomeBase is the point that recoil pushes away from.
    /// </summary>
    CS_ValueHolder gValueHolder;
    CS_SoundMachine gSoundMachine;
    CS_EnemyManager gEnemyManager;
    Camera gCamera;
    GameObject HomeBase;

    [HideInInspector]
    public CS_Slot slot;    //スロットに付着してるときは、このクラスはSlotのChildです。
    [HideInInspector]
    public CS_Rock rock;    //とってきた岩が付きます。

    /// <summary>
    /// Kind 1 only: the beam that is aimed and stretched toward the rock at the end of each
    /// FixedUpdate. It stays null for other kinds, so that beam code skips them.
    /// </summary>
    GameObject pTractorBeam;

    [HideInInspector]
    public int state;     //0 空中移動中　1 消滅中　2 発射体勢中　3 出現中　4　脱出中
    [HideInInspector]
    public int mode;

    /// <summary>
    /// Index of this craft in the enemy manager's list. It is set at init and by ReNumber, and
    /// Erase passes it to RemoveFromEnemyList.
    /// </summary>
    [HideInInspector]
    public int pIndex;
    [HideInInspector]
    public int pKind;
    [HideInInspector]
    public int pLevel;
    /// <summary>
    /// Score value handed to EnemyDied; CommonInit sets it from kind and level.
    /// </summary>
    [HideInInspector]
    public int pPoint;

    /// <summary>
    /// Counts up in CHARGING. The shot goes off once it passes 2 seconds, and then it is reset to
    /// 0.
    /// </summary>
    float pTimer_fire;  //発射タイマー。出現した瞬間はちょっとだけ撃てないように。
    /// <summary>
    /// A shared timer whose meaning depends on state. In WONDERING it is the time since the last
    /// random push, in EXPOSING the time toward the next shot, and in DYING the time since death.
    /// Die and the switch to EXPOSING reset it to 0.
    /// </summary>
    float pTimer_move;
    /// <summary>
    /// Seconds spent in WONDERING. SetMode(WONDERING) resets it, and FixedUpdate compares it with
    /// pWonderingTime.
    /// </summary>
    float pTimer_wonder;
    /// <summary>
    /// Read only by IsChargeable, which keeps kind 1 from attacking during its first 5 seconds.
    /// </summary>
    float pTimer_age;       //登場してから時間が経ってないと色々対応できないことが多いので
    /// <summary>
    /// Blink position from 0 to 1 fed to Color.Lerp in Update. When pLerpSwitch is true the value
    /// is rising, and when false it is falling.
    /// </summary>
    float pTimer_color;
    bool pLerpSwitch;

    /// <summary>
    /// Also reused. In WONDERING it is set from the sign of the x velocity.
    /// SetMode(DETACH_RESERVED) sets it to -100 or 100 to record which side of z = 0 the slot point
    /// started on.
    /// </summary>
    int pLR;     //登場方向が左なら-1、右なら1。
    Vector3 pDestination;

    /// <summary>
    /// Has two uses. In WONDERING it is how long the wander lasts before a new homing target, a
    /// random 0 to 30 s from SetMode. For kind 2 it is the pause after the last burst shot before
    /// warping: 3, 2 or 1 s by level, from Init.
    /// </summary>
    float pWonderingTime;
    /// <summary>
    /// Kind 2's gap between shots in phases 1 and 2, set in Init for levels 0 and 1.
    /// </summary>
    float pRapidFireInterval;

    Material pMaterial_window;
    Material pMaterial_body;
    Material pMaterial_hatch;

    /// <summary>
    /// Torpedo kind for the pending shot, set by Fire. A value of 0 selects the straight shot and
    /// straight charge effect, and any other value selects the curved ones. Kind 2's Fire does not
    /// set it, so kind 2 shots pass whatever value the field holds, which is 0 on a fresh
    /// component.
    /// </summary>
    int pNextTorpedoKind;

    /// <summary>
    /// Caches components and scene objects before Init runs. A missing ValueHolder or SoundMachine
    /// tag, or a missing Main Camera or EnemyManager object, fails here with a null reference.
    /// HomeBase is only read later, when a shot recoils.
    /// </summary>
    void Awake()
    {
        //各コンポーネント取得
        pRigidbody = GetComponent<Rigidbody>();
        myCollider = ColliderObj.GetComponent<Collider>();

        gValueHolder = GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>();
        gCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        gSoundMachine = GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
        gEnemyManager = GameObject.Find("EnemyManager").GetComponent<CS_EnemyManager>();
        HomeBase = GameObject.Find("HomeBase");
    }

    // Use this for initialization
    void Start()
    {
    }
 
       /// <summary>
       /// Setup shared by Init and InitForSlot. It stores index, kind and level, looks up the score
       /// value for that pair, resets the timers, and caches the material that Update blinks. Kinds
       /// other than 0, 1 and 2 leave pPoint unchanged and cache no material.
       /// </summary>
       void CommonInit(int theIndex, int theKind, int theLevel)
    {
        pIndex = theIndex;
        pKind = theKind;
        pLevel = theLevel;
        // Levels above the listed ones fall into the default case. So kind 0 at level 3 and up, or
        // kinds 1 and 2 at level 2 and up, score like the top listed level.
        switch (pKind)
        {
            //ここがレベルが上がると値段が変わるところ

            case 0:
                switch (pLevel)
                {
                    case 0:
                        pPoint = CS_EnemyManager.POINT_A0;
                        break;
                    case 1:
                        pPoint = CS_EnemyManager.POINT_A1;
                        break;
                    case 2:
                        pPoint = CS_EnemyManager.POINT_A2;      //これは連射三回版の値段
                        break;
                    default:
                        pPoint = CS_EnemyManager.POINT_A3;
                        break;
                }
                break;
            case 1:
                switch (pLevel)
                {
                    case 0:
                        pPoint = CS_EnemyManager.POINT_B0;
                        break;
                    case 1:
                        pPoint = CS_EnemyManager.POINT_B1;
                        break;
                    default:
                        pPoint = CS_EnemyManager.POINT_B2;
                        break;
                }
                break;
            case 2:
                switch (pLevel)
                {
                    case 0:
                        pPoint = CS_EnemyManager.POINT_C0;
                        break;
                    case 1:
                        pPoint = CS_EnemyManager.POINT_C1;
                        break;
                    default:
                        pPoint = CS_EnemyManager.POINT_C2;
                        break;
                }
                break;
        }


        // Starting pTimer_color at 0 with pLerpSwitch true makes each new craft begin its blink at
        // color1.
        pTimer_fire = 0;
        pTimer_move = 0;
        pTimer_age = 0;
        pLR = -1;
        pTimer_color = 0;
        pLerpSwitch = true;

        if (pKind == 0)
        {
            pMaterial_window = transform.Find("model/head").GetComponent<Renderer>().materials[1];
        }
        else if (pKind == 1)
        {
            // Kind 1 is born holding a rock from the torpedo manager and shows its tractor beam.
            // The body is kinematic only while MakeRock runs.
            GetComponent<Rigidbody>().isKinematic = true;   //ジャイロ回転の前はkinematic
            rock = GameObject.Find("TorpedoManager").GetComponent<CS_TorpedoManager>().MakeRock(this, pLevel);
            GetComponent<Rigidbody>().isKinematic = false;

            pTractorBeam = transform.Find("tractorBeam").gameObject;
            pTractorBeam.SetActive(true);

            pMaterial_window = transform.Find("model/body").GetComponent<Renderer>().materials[0];
            pMaterial_hatch = transform.Find("model/hatch").GetComponent<Renderer>().materials[0];
        }
        else if (pKind == 2)
        {
            pMaterial_window = transform.Find("model/body").GetComponent<Renderer>().materials[1];
        }
    }

    /// <summary>
    /// Entry point for a craft not tied to a slot. Kinds 0 and 1 choose their approach from the
    /// sign of the spawn z. Negative z uses APPEAR_TEMAE and positive z uses APPEAR_OKU. A z of
    /// exactly 0 skips the approach and homes straight to theDestination. Kind 2 starts hidden in
    /// INSIDIOUS and shows itself only when Fire is called.
    /// </summary>
    public void Init(int theIndex, int theKind, int theLevel, Vector3 theDestination)
    {
        CommonInit(theIndex, theKind, theLevel);

        // Kind 0's random starting rotation is eased back to identity by the Slerp at the end of
        // FixedUpdate.
        if (pKind == 0)
        {
            //登場
            transform.rotation = Random.rotation;
            pDestination = theDestination;
            if (transform.position.z < 0)
            {
                state = APPEARING;
                SetMode(APPEAR_TEMAE);
            }
            else if (0 < transform.position.z)
            {
                state = APPEARING;
                SetMode(APPEAR_OKU);
            }
            else
            {
                //変な登場の仕方したときのフォールバック
                state = LEVITATION;
                SetMode(HOMING);
            }
        }
        else if (pKind == 1)
        {
            pDestination = theDestination;
            if (transform.position.z < 0)
            {
                state = APPEARING;
                SetMode(APPEAR_TEMAE);
            }
            else if (0 < transform.position.z)
            {
                state = APPEARING;
                SetMode(APPEAR_OKU);
            }
            else
            {
                //変な登場の仕方したときのフォールバック
                state = LEVITATION;
                SetMode(HOMING);
            }
        }
        else if (pKind == 2)
        {
            // The original materials are saved before the warp material replaces them, so the end
            // of SURFACING and Die can put them back. Renderer.material returns a per-renderer
            // instance.
            if (transform.Find("model/body").GetComponent<Renderer>() != null)
            {
                pMaterial_body = transform.Find("model/body").GetComponent<Renderer>().material;
                pMaterial_hatch = transform.Find("model/hatch").GetComponent<Renderer>().material;
            }

            transform.Find("model/body").GetComponent<Renderer>().material = Material_warp;
            transform.Find("model/hatch").GetComponent<Renderer>().material = Material_warp;

            // Alpha 0 makes the warp fully transparent, and the models are also switched off. Fire
            // switches them back on when the craft surfaces.
            Color warpColor = transform.Find("model/body").GetComponent<Renderer>().material.color;
            warpColor.a = 0;
            transform.Find("model/body").GetComponent<Renderer>().material.color = warpColor;
            transform.Find("model/hatch").GetComponent<Renderer>().material.color = warpColor;
            transform.Find("model/body").gameObject.SetActive(false);
            transform.Find("model/hatch").gameObject.SetActive(false);

            // Level 0 waits 3 s after its burst and uses 0.4 s gaps. Level 1 waits 2 s and uses
            // 0.25 s gaps. Other levels wait 1 s, and level 2 takes the phase 11 to 16 timings
            // instead of pRapidFireInterval.
            if (pLevel == 0)
            {
                pWonderingTime = 3;
                pRapidFireInterval = RAPID_FIRE_INTERVAL_0;
            }
            else if (pLevel == 1)
            {
                pWonderingTime = 2;
                pRapidFireInterval = RAPID_FIRE_INTERVAL_1;
            }
            else
            {
                pWonderingTime = 1;
            }

            // pDestination is where the first Fire places the craft. Each DIVING fade later
            // replaces it with a random point.
            pDestination = theDestination;
            state = INSIDIOUS;
        }
    }

    /// <summary>
    /// Entry point for a craft that belongs to a slot. The slot is stored first, so the approach in
    /// FixedUpdate aims at slot.movePoint instead of pDestination. theAppearFrom values 0 to 3
    /// choose APPEAR_UE, APPEAR_OKU, APPEAR_TEMAE and APPEAR_OVER, and 10 is the instant placement
    /// below.
    /// </summary>
    public void InitForSlot(int theIndex, int theKind, int theLevel, CS_Slot theSlot, int theAppearFrom)
    {
        CommonInit(theIndex, theKind, theLevel);

        //スロットから登場する
        slot = theSlot;
        slot.Attach(this);

        state = APPEARING;

        //登場方向
        if (theAppearFrom == 0)
        {
            SetMode(APPEAR_UE);
        }
        else if (theAppearFrom == 1)
        {
            SetMode(APPEAR_OKU);        
        }
        else if (theAppearFrom == 2)
        {
            SetMode(APPEAR_TEMAE);
        }
        else if (theAppearFrom == 3)
        {
            SetMode(APPEAR_OVER);        
        }
        else if (theAppearFrom == 10)
        {
            // Appear code 10 places the craft directly on its slot. It is anchored and
            // kinematic, with no approach flight.
            pRigidbody.isKinematic = true;
            state = ANCHORED;
        }
    }

    /// <summary>
    /// Blinks a window material every frame to show state. pTimer_color bounces between 0 and 1 at
    /// timer units per second and feeds Color.Lerp. For kinds 0 and 1, charging blinks yellow to
    /// white twice as fast (a half-second sweep), dying stays black, and any other state goes dark
    /// red to red at half speed (a 2 s sweep). Kind 2 runs its warp fades here and blinks only
    /// outside SURFACING, DIVING and INSIDIOUS.
    /// </summary>
    void Update()
    {
        switch (pKind)
        {
            case 0:
                float timer = Time.deltaTime;
                Color color1;
                Color color2;
                switch (state)
                {
                    case CHARGING:
                        if (pNextTorpedoKind == 0)
                        {
                            color1 = Color.yellow;
                        }
                        else
                        {
                            color1 = Color.green;
                        }
                        color2 = Color.white;
                        timer *= 2;
                        break;
                    case DYING:
                        color1 = Color.black;
                        color2 = Color.black;
                        break;
                    default:
                        color1 = new Color(0.2f, 0, 0);
                        color2 = Color.red;
                        timer /= 2;
                        break;
                }

                // The value is clamped at each end and reverses direction, so a frame that
                // overshoots drops the excess instead of bouncing back by it.
                if (pLerpSwitch)
                {
                    pTimer_color += timer;
                    if (1.0f <= pTimer_color)
                    {
                        pTimer_color = 1.0f;
                        pLerpSwitch = false;
                    }
                }
                else
                {
                    pTimer_color -= timer;
                    if (pTimer_color <= 0)
                    {
                        pTimer_color = 0;
                        pLerpSwitch = true;
                    }
                }
                pMaterial_window.color = Color.Lerp(color1, color2, pTimer_color);

                break;
            case 1:
                timer = Time.deltaTime;
                switch (state)
                {
                    case CHARGING:
                        color1 = Color.yellow;
                        color2 = Color.white;
                        timer *= 2;
                        break;
                    case DYING:
                        color1 = Color.black;
                        color2 = Color.black;
                        break;
                    default:
                        color1 = new Color(0.2f, 0, 0);
                        color2 = Color.red;
                        timer /= 2;
                        break;
                }

                if (pLerpSwitch)
                {
                    pTimer_color += timer;
                    if (1.0f <= pTimer_color)
                    {
                        pTimer_color = 1.0f;
                        pLerpSwitch = false;
                    }
                }
                else
                {
                    pTimer_color -= timer;
                    if (pTimer_color <= 0)
                    {
                        pTimer_color = 0;
                        pLerpSwitch = true;
                    }
                }
                pMaterial_window.color = Color.Lerp(color1, color2, pTimer_color);
                // Kind 1 also blinks its hatch between two greens on the same timer.
                pMaterial_hatch.color = Color.Lerp(new Color(0, 0.8f, 0.5f, 1), new Color(0, 0.3f, 0.1f, 1), pTimer_color);
                break;
            case 2:
                // processingNumber 100 marks the fade and hidden states, which skip the blink
                // below.
                int processingNumber = 0;
                switch (state)
                {
                    case SURFACING:
                        // Fade in: alpha rises by deltaTime up to a cap of 0.5, about half a
                        // second from the alpha 0 set in Init. Reaching 0.5 restores the saved
                        // materials and starts the burst at phase 0 with pTimer_move at 0.
                        Color col = transform.Find("model/body").GetComponent<Renderer>().material.color;
                        col.a += Time.deltaTime;
                        if(0.5f<col.a)
                        {
                            col.a = 0.5f;
                        }
                        transform.Find("model/body").GetComponent<Renderer>().materials[0].color = col;
                        transform.Find("model/body").GetComponent<Renderer>().materials[1].color = col;
                        transform.Find("model/hatch").GetComponent<Renderer>().material.color = col;
                        if (0.5f <= col.a)
                        {
                            transform.Find("model/body").GetComponent<Renderer>().material = pMaterial_body;
                            transform.Find("model/hatch").GetComponent<Renderer>().material = pMaterial_hatch;
                            pTimer_move = 0;
                            state = EXPOSING;
                            mode = RAPID_FIRE_PHASE_0;
                        }
                        processingNumber = 100;
                        break;
                    case DIVING:
                        // The fade out from the 0.5 set in phase 3 takes about half a second. At 0
                        // the craft picks its next surfacing point and hides.
                        col = transform.Find("model/body").GetComponent<Renderer>().materials[0].color;
                        col.a -= Time.deltaTime;
                        if (col.a<0)
                        {
                            col.a = 0;
                        }
                        transform.Find("model/body").GetComponent<Renderer>().materials[0].color = col;
                        transform.Find("model/body").GetComponent<Renderer>().materials[1].color = col;
                        transform.Find("model/hatch").GetComponent<Renderer>().material.color = col;
                        if (col.a <= 0)
                        {
                            //ソリッドに戻って、テレポート

                            float upperLimit = gEnemyManager.homingUpperLimit - 150;
                            float lowerLimit = gEnemyManager.homingLowerLimit;

                            if (pLevel == 1)
                            {
                                upperLimit += 50;
                                lowerLimit += 150;
                            }

                            // The next height is uniform between the adjusted limits, and level 1
                            // moves the band upward. Example with homing limits 1000 and 200:
                            // levels other than 1 draw y from 200 to 850, while level 1 draws it
                            // from 350 to 900.
                            float theValue = upperLimit - lowerLimit;
                            theValue *= Random.value;
                            theValue += lowerLimit;

                            // x spans -350 to 350, narrowed to -200 to 200 when the chosen y is
                            // below 600.
                            float x = Random.value * 700 - 350;
                            if (theValue < 600)
                            {
                                x = Random.value * 400 - 200;
                            }
                            pDestination = new Vector3(x, theValue, 0);

                            // Hidden again in INSIDIOUS, the craft waits for IsChargeable and Fire
                            // to bring it to the new pDestination.
                            transform.Find("model/body").gameObject.SetActive(false);
                            transform.Find("model/hatch").gameObject.SetActive(false);
                            state = INSIDIOUS;
                        }
                        processingNumber = 100;
                        break;
                    case INSIDIOUS:
                        processingNumber = 100;
                        break;
                }


                if (processingNumber == 0)
                {
                    //連射中
                    timer = Time.deltaTime;
                    // Phases that still have shots to come blink yellow to orange at double rate.
                    // Phase 0 and the wait in phase 3 blink between greens.
                    switch (mode)
                    {
                        case RAPID_FIRE_PHASE_11:
                        case RAPID_FIRE_PHASE_12:
                        case RAPID_FIRE_PHASE_13:
                        case RAPID_FIRE_PHASE_14:
                        case RAPID_FIRE_PHASE_15:
                        case RAPID_FIRE_PHASE_16:
                        case RAPID_FIRE_PHASE_1:
                        case RAPID_FIRE_PHASE_2:
                            color1 = Color.yellow;
                            color2 = new Color(1.0f, 0.5f, 0, 1);
                            timer *= 2;
                            break;
                        default:
                            color1 = new Color(0, 1.0f, 0.7f, 1);
                            color2 = new Color(0, 0.5f, 0, 1);
                            break;
                    }

                    if (pLerpSwitch)
                    {
                        pTimer_color += timer;
                        if (1.0f <= pTimer_color)
                        {
                            pTimer_color = 1.0f;
                            pLerpSwitch = false;
                        }
                    }
                    else
                    {
                        pTimer_color -= timer;
                        if (pTimer_color <= 0)
                        {
                            pTimer_color = 0;
                            pLerpSwitch = true;
                        }
                    }
                    transform.Find("model/body").GetComponent<Renderer>().materials[1].color = Color.Lerp(color1, color2, pTimer_color);
                }
                break;
        }
    }

    /// <summary>
    /// Records the mode and performs the one-time action that goes with it; the per-step behaviour
    /// for each mode lives in FixedUpdate.
    /// </summary>
    void SetMode(int theMode)
    {
        mode = theMode;
        switch (mode)
        {
            case HOMING:
                Vector3 toDestination = pDestination - transform.position;
                // The impulse equals the whole offset, so a far target gives a strong first kick.
                // A target 300 units away adds 300 units of momentum at once, before the steady
                // pull in FixedUpdate takes over.
                pRigidbody.AddForce(toDestination, ForceMode.Impulse);
                break;
            case WONDERING:
                pTimer_wonder = 0;
                // The wander lasts a random 0 to 30 seconds before a new homing target is picked.
                // This overwrites any value Init stored for kind 2.
                pWonderingTime = Random.value * 30;
                break;            
            // ATTACHED has the same value as APPEARING, so SetMode(ATTACHED) lands on this empty
            // label and only records the mode.
            case APPEARING:
                //登場から始まる場合
                break;
            case APPEAR_UE:
                //お供になる時
                break;
            // These approach paths move the body with MovePosition, so it is made kinematic and
            // unconstrained. APPEAR_OKU and APPEAR_TEMAE re-freeze z and restore physics when they
            // arrive, and APPEAR_OVER restores physics when it settles on its slot.
            case APPEAR_OKU:
            case APPEAR_TEMAE:
            case APPEAR_OVER:
                //登場
                pRigidbody.constraints = RigidbodyConstraints.None;
                pRigidbody.isKinematic = true;
                break;
            // pLR records the side the slot point starts on: -100 for negative z and 100
            // otherwise. The ANCHORED step finishes the detach once the point reaches or passes z
            // = 0 coming from that side.
            case DETACH_RESERVED:
                if (pRigidbody.position.z < 0)
                {
                    pLR = -100;
                }
                else
                {
                    pLR = 100;
                }
                break;

        }
    }

    /// <summary>
    /// Runs the state machine one physics step at a time. Changes made in one step take effect on
    /// the next. After the switch, rotation is eased toward identity in every state but DYING, and
    /// the tractor beam is aimed whenever a rock and a beam exist.
    /// </summary>
    void FixedUpdate()
    {
        // Age keeps counting in every state, including while the craft is anchored or hidden.
        pTimer_age += Time.fixedDeltaTime;

        switch (state)
        {
            // Approach. Each step moves a fixed distance along the unit vector to the slot point,
            // when a slot is set, or to pDestination. The speed is 200, 400, 500 or 400 units per
            // second depending on the mode.
            case APPEARING:

                Vector3 vec;
                vec = new Vector3();
                if (slot != null)
                {
                    vec = (slot.movePoint.transform.position - transform.position).normalized;
                }
                else
                {
                    vec = (pDestination - transform.position).normalized;
                }

                switch (mode)
                {
                    case APPEAR_UE:
                        //上から飛んでくる
                        vec *= 200 * Time.fixedDeltaTime;
                        vec += transform.position;
                        pRigidbody.MovePosition(vec);

                        // With a slot, this mode stops once the craft is within about 3.16 units
                        // of the point (squared distance under 10). Without a slot it ends after a
                        // single step and starts wandering.
                        if (slot != null)
                        {
                            vec = slot.movePoint.transform.position - transform.position;
                            if (vec.sqrMagnitude < 10)
                            {
                                pRigidbody.isKinematic = false;
                                state = LEVITATION;
                                SetMode(ATTACHED);
                            }
                        }
                        else
                        {
                            state = LEVITATION;
                            SetMode(WONDERING);
                        }
                        break;
                    case APPEAR_OKU:
                        //奥から飛んでくる
                        vec *= 400 * Time.fixedDeltaTime;
                        vec += transform.position;
                        pRigidbody.MovePosition(vec);

                        // vec is now the new position. Crossing z = 0 snaps it onto the play
                        // plane. Example: at z = 5, a 0.02 s step at 400 u/s covers 8 units, so
                        // vec.z falls below 0 and is set to 0.
                        if (vec.z <= 0)
                        {
                            vec.z = 0;
                            pRigidbody.MovePosition(vec);

                            pRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
                            pRigidbody.isKinematic = false;
                            state = LEVITATION;
                            if (slot != null)
                            {
                                SetMode(ATTACHED);
                            }
                            else
                            {
                                SetMode(WONDERING);
                            }
                        }
                        break;
                    case APPEAR_TEMAE:
                        //手前から飛んでくる
                        vec *= 500 * Time.fixedDeltaTime;
                        vec += transform.position;
                        pRigidbody.MovePosition(vec);

                        // Mirror of APPEAR_OKU for a craft that starts at negative z and moves
                        // toward positive z.
                        if (0 <= vec.z)
                        {
                            vec.z = 0;
                            pRigidbody.MovePosition(vec);

                            pRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
                            pRigidbody.isKinematic = false;
                            state = LEVITATION;
                            if (slot != null)
                            {
                                SetMode(ATTACHED);
                            }
                            else
                            {
                                SetMode(WONDERING);
                            }
                        }
                        break;

                    // Descends toward the slot point and ends once its height reaches the point's
                    // height. The craft is then placed on the slot in ANCHORED.
                    case APPEAR_OVER:
                        //上から降りてくる
                        vec *= 400 * Time.fixedDeltaTime;
                        vec += transform.position;
                        pRigidbody.MovePosition(vec);

                        // A craft whose slot is detached on the way down wanders instead, as
                        // APPEAR_UE does.
                        if (slot == null)
                        {
                            pRigidbody.isKinematic = false;
                            state = LEVITATION;
                            SetMode(WONDERING);
                        }
                        else if (vec.y <= slot.movePoint.transform.position.y)
                        {
                            pRigidbody.MovePosition(slot.movePoint.transform.position);
                            pRigidbody.isKinematic = false;
                            state = ANCHORED;
                        }

                        break;
                }

                break;
            case LEVITATION:
                switch (mode)
                {
                    // The pull of 1000 toward the target is applied only while the craft is more
                    // than 10 units away and slower than 100 units per second (squared speed
                    // 10000). So it speeds up to about that pace and then coasts. Within 10 units
                    // it switches to wandering.
                    case HOMING:
                        Vector3 toDestination = pDestination - transform.position;
                        if (100 < toDestination.sqrMagnitude)
                        {
                            if (pRigidbody.velocity.sqrMagnitude < 10000)
                            {
                                toDestination.Normalize();
                                pRigidbody.AddForce(toDestination * 1000, ForceMode.Force);
                            }
                        }
                        else
                        {
                            SetMode(WONDERING);
                        }
                        break;
                    case WONDERING:
                        Vector3 randomVelocity = pRigidbody.velocity;
                        // pLR follows the sign of the x velocity. An x velocity of exactly 0
                        // counts as rightward.
                        if (randomVelocity.x < 0)
                        {
                            pLR = -1;
                        }
                        else
                        {
                            pLR = 1;
                        }
                        // The screen is checked 40 units ahead in the direction of travel. Past
                        // offsetX on the left or past rightLine on the right, the x velocity is
                        // reversed and pLR flips.
                        bool needReturning = false;
                        if (pLR == -1)
                        {
                            if (gCamera.WorldToScreenPoint(transform.position + new Vector3(-40, 0, 0)).x < gValueHolder.offsetX)
                            {
                                needReturning = true;
                            }
                        }
                        else
                        {
                            Vector3 screenPos = gCamera.WorldToScreenPoint(transform.position + new Vector3(40, 0, 0));

                            if (screenPos.x>gValueHolder.rightLine)
                            {
                                needReturning = true;
                            }
                        }
                        if (needReturning)
                        {
                            randomVelocity.x = -randomVelocity.x;
                            pRigidbody.velocity = randomVelocity;
                            pLR *= -1;
                        }

                        //wander
                        pTimer_move += Time.fixedDeltaTime;
                        // The chance of a random push grows with the time since the last one. A
                        // push needs Random.value * 4 below pTimer_move - 1. So there is none in
                        // the first second, a 25% chance per step at 2 s, and a certain push from
                        // 5 s.
                        float theValue = pTimer_move - 1;
                        if (Random.value * 4 < theValue)
                        {
                            pTimer_move = 0;

                            //ランダム数値
                            float randomSpan = 0;

                            // Horizontal pushes are likelier lower down. The probability is (1000
                            // - y) / 1000: 0.8 at y = 200, and zero at y of 1000 or more.
                            theValue = 1000 - transform.position.y;
                            theValue /= 1000;

                            if (Random.value < theValue)
                            {
                                //左右方向への移動
                                randomSpan = 100 + Random.value * 100;
                                // A horizontal push points toward x = 0 with a size of 100 to 200.
                                // When the craft is also moving away from the centre, -velocity.x
                                // is added to cancel that motion. Example: at x = -300 with vx =
                                // -50, a push of 150 becomes 200.
                                if (transform.position.x < 0)
                                {
                                    if (pLR == -1)
                                    {
                                        randomSpan += -randomVelocity.x;
                                    }
                                }
                                else
                                {
                                    randomSpan *= -1;
                                    if (pLR == 1)
                                    {
                                        randomSpan += -randomVelocity.x;
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the push can go either way, up to 200.
                                randomSpan = Random.value * 400 - 200;
                            }

                            // The vertical push is 0 to 100 upward. It is flipped downward with
                            // probability (y + 200) / 1000, which is 0.5 at y = 300 and certain
                            // from y = 800, so high craft are pushed back down.
                            float randomSpanY = Random.value * 100;

                            theValue = (transform.position.y + 200) / 1500;
                            theValue *= 1.5f;
                            if (Random.value < theValue)
                            {
                                randomSpanY *= -1;
                            }

                            // VelocityChange adds straight to the velocity and ignores mass.
                            pRigidbody.AddForce(randomSpan, randomSpanY, 0, ForceMode.VelocityChange);
                        }

                        //borning
                        pTimer_wonder += Time.fixedDeltaTime;
                        // When the wander time runs out, a new target is picked. Its x runs from
                        // -450 to 450, and its y lies between the enemy manager's two homing
                        // limits.
                        if (pWonderingTime <= pTimer_wonder)
                        {
                            float theValue2 = gEnemyManager.homingUpperLimit - gEnemyManager.homingLowerLimit;
                            theValue2 *= Random.value;
                            theValue2 += gEnemyManager.homingLowerLimit;

                            pDestination = new Vector3(Random.value * 900 - 450, theValue2, 0);
                            SetMode(HOMING);
                        }
                        break;
                    // A soft spring toward the slot point while the body is dynamic. It
                    // accelerates at 100 when more than 1 unit away and slower than 100 u/s. slot
                    // must be set while this mode is active.
                    case ATTACHED:
                        Vector3 toSlot = slot.movePoint.transform.position - transform.position;
                        if (1 < toSlot.sqrMagnitude)
                        {
                            if (pRigidbody.velocity.sqrMagnitude < 10000)
                            {
                                toSlot.Normalize();
                                pRigidbody.AddForce(toSlot * 100, ForceMode.Acceleration);
                            }
                        }
                        break;
                }
                break;
            // The craft is held on the slot point by MovePosition every step, whatever its
            // kinematic flag. It leaves only through BatHit, DetachAnchored or a reserved detach.
            case ANCHORED:
                //移動しない
                if (slot == null)
                {
                    print("敵：スロットがないのにANCHORED");
                    state = LEVITATION;
                }
                else
                {
                    //スロットにつく
                    pRigidbody.MovePosition(slot.movePoint.transform.position);

                    //離れる
                    if (mode == DETACH_RESERVED)
                    {
                        // The slot point carries the craft across z = 0. Once it reaches the side
                        // opposite the one SetMode recorded, z is flattened and frozen.
                        // DetachAnchored(2) then sends the craft homing 600 units up with a 100
                        // upward kick.
                        if (pLR == -100)
                        {
                            //手前に離れる
                            if (0 <= pRigidbody.position.z)
                            {
                                Vector3 pos = pRigidbody.position;
                                pos.z = 0;
                                pRigidbody.MovePosition(pos);

                                pRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
                                DetachAnchored(2);
                            }
                        }
                        else if (pLR == 100)
                        {
                            //奥に離れる
                            if (pRigidbody.position.z <= 0)
                            {
                                Vector3 pos = pRigidbody.position;
                                pos.z = 0;
                                pRigidbody.MovePosition(pos);

                                pRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
                                DetachAnchored(2);
                            }
                        }
                    }
                }
                break;

            case CHARGING:
                //発射までの時間
                pTimer_fire += Time.fixedDeltaTime;

                // After 2 s of charging, the shot fires. Kind 0 returns to LEVITATION and keeps
                // its earlier mode. Kind 1 hands the shot to its rock and leaves.
                if (2 < pTimer_fire)
                {
                    //発射

                    //チャージアニメ停止
                    if (pCharge != null)
                    {
                        Destroy(pCharge);
                    }
                    pCharge = null;

                    //ひとしきりアニメ
                    if (pKind == 0)
                    {
                        GetComponent<Animator>().CrossFadeInFixedTime("EnemyA_default", 1.5f);
                    }
                    else if (pKind == 1)
                    {
                        GetComponent<Animator>().CrossFadeInFixedTime("EnemyB_default", 1.5f);
                    }

                    if (pKind == 0)
                    {
                        //炎、噴出させる
                        pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                        pFire.transform.SetParent(transform);

                        //魚雷
                        int torpedoSpeed = 0;
                        if (pLevel == 0)
                        {
                            torpedoSpeed = FIRESPEED_K0_LV0;
                        }
                        else if (pLevel == 1)
                        {
                            torpedoSpeed = FIRESPEED_K0_LV1;
                        }
                        else if (pLevel == 2)
                        {
                            torpedoSpeed = FIRESPEED_K0_LV2;
                        }
                        else
                        {
                            // Random.Range with integer arguments never returns the upper bound.
                            torpedoSpeed = Random.Range(FIRESPEED_K0_LV0, FIRESPEED_K0_LV3);
                        }
                        gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, torpedoSpeed, pNextTorpedoKind, false);

                        //反動で後ろに
                        pRigidbody.drag = DEFAULTDRAG;
                        // Recoil: drag drops back from 10, and a default-mode force of 100 pushes
                        // away from HomeBase. Kind 2's burst recoil uses an instant velocity
                        // change of 100 instead.
                        vec = transform.position - HomeBase.transform.position;
                        vec.Normalize();
                        pRigidbody.AddForce(vec * 100);

                        pTimer_fire = 0;
                        state = LEVITATION;
                    }
                    else if (pKind == 1)
                    {
                        int fireSpeed = 0;
                        if (pLevel == 0)
                        {
                            fireSpeed = FIRESPEED_K1_LV0;
                        }
                        else if (pLevel == 1)
                        {
                            fireSpeed = FIRESPEED_K1_LV1;
                        }
                        else
                        {
                            fireSpeed = FIRESPEED_K1_LV2;
                        }

                        if (rock == null)
                        {
                            print("敵Ｂ：なんでかしらんが岩がないよ");
                        }
                        else
                        {
                            rock.Fire(fireSpeed);
                        }

                        // After its one shot, kind 1 drops the beam and climbs out in LEAVING.
                        pTractorBeam.SetActive(false);

                        pTimer_fire = 0;
                        state = LEAVING;
                    }
                }

                break;
            // Kind 2's burst. pTimer_move counts from surfacing. Each shot subtracts its interval
            // instead of zeroing the timer, so leftover time carries into the next gap. Level 0
            // trace: shots at 0.5, 0.9 and 1.3 s, then the 3 s wait, so the warp starts at about
            // 4.3 s.
            case EXPOSING:
                pTimer_move += Time.fixedDeltaTime;
                switch (mode)
                {
                    case RAPID_FIRE_PHASE_0:
                        if (0.5f <= pTimer_move)
                        {
                            pTimer_move -= 0.5f;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            int torpedoSpeed = 0;
                            if (pLevel == 0)
                            {
                                torpedoSpeed = FIRESPEED_K2_LV0;
                            }
                            else if (pLevel == 1)
                            {
                                torpedoSpeed = FIRESPEED_K2_LV1_0;
                            }
                            else
                            {
                                torpedoSpeed = FIRESPEED_K2_LV2;
                            }
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, torpedoSpeed, pNextTorpedoKind, false);

                            //反動で後ろに
                            pRigidbody.drag = DEFAULTDRAG;
                            vec = transform.position - HomeBase.transform.position;
                            vec.Normalize();
                            pRigidbody.AddForce(vec * 100, ForceMode.VelocityChange);

                            GetComponent<Animator>().CrossFadeInFixedTime("Enemy_C_charge", 0.1f);

                            // Only level 2 branches to the longer pattern; every other level
                            // continues at phase 1.
                            if (pLevel == 2)
                            {
                                mode = RAPID_FIRE_PHASE_11;
                            }
                            else
                            {
                                mode = RAPID_FIRE_PHASE_1;
                            }
                        }
                        break;
                    case RAPID_FIRE_PHASE_1:
                        if (pRapidFireInterval <= pTimer_move)
                        {
                            pTimer_move -= pRapidFireInterval;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            int torpedoSpeed = 0;
                            if (pLevel == 0)
                            {
                                torpedoSpeed = FIRESPEED_K2_LV0;
                            }
                            else if (pLevel == 1)
                            {
                                torpedoSpeed = FIRESPEED_K2_LV1_1;
                            }
                            else
                            {
                                torpedoSpeed = FIRESPEED_K2_LV0;
                            }
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, torpedoSpeed, pNextTorpedoKind, false);

                            //反動で後ろに
                            pRigidbody.drag = DEFAULTDRAG;
                            vec = transform.position - HomeBase.transform.position;
                            vec.Normalize();
                            pRigidbody.AddForce(vec * 100, ForceMode.VelocityChange);

                            mode = RAPID_FIRE_PHASE_2;
                        }
                        break;
                    case RAPID_FIRE_PHASE_2:
                        if (pRapidFireInterval <= pTimer_move)
                        {
                            pTimer_move -= pRapidFireInterval;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            int torpedoSpeed = 0;
                            if (pLevel == 0)
                            {
                                torpedoSpeed = FIRESPEED_K2_LV0;
                            }
                            else if (pLevel == 1)
                            {
                                torpedoSpeed = FIRESPEED_K2_LV1_2;
                            }
                            else
                            {
                                torpedoSpeed = FIRESPEED_K2_LV0;
                            }
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, torpedoSpeed, pNextTorpedoKind, false);

                            // The third shot ends the short burst without recoil, and the
                            // animation eases back to its default.
                            GetComponent<Animator>().CrossFadeInFixedTime("Enemy_C_default", 1.0f);

                            mode = RAPID_FIRE_PHASE_3;
                        }
                        break;

                    case RAPID_FIRE_PHASE_3:
                        // pTimer_move holds only the remainder left after the last shot, so this
                        // wait is measured from that shot.
                        if (pWonderingTime <= pTimer_move)
                        {
                            // Swapping back to the warp material at half alpha starts the DIVING
                            // fade, which Update runs down to 0.
                            transform.Find("model/body").GetComponent<Renderer>().material = Material_warp;
                            transform.Find("model/hatch").GetComponent<Renderer>().material = Material_warp;

                            Color warpColor = transform.Find("model/body").GetComponent<Renderer>().materials[0].color;
                            warpColor.a = 0.5f;
                            transform.Find("model/body").GetComponent<Renderer>().materials[0].color = warpColor;
                            transform.Find("model/hatch").GetComponent<Renderer>().material.color = warpColor;

                            state = DIVING;
                        }
                        break;

                    // Level 2 pattern after the opening shot: gaps of 0.4, 0.2, 0.2, 0.4, 0.8 and
                    // 0.4 s at a fixed speed of 40000. Recoil comes only on the first, fifth and
                    // seventh shots.
                    case RAPID_FIRE_PHASE_11:
                        if (RAPID_FIRE_INTERVAL_0 <= pTimer_move)
                        {
                            pTimer_move -= RAPID_FIRE_INTERVAL_0;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, 40000, pNextTorpedoKind, false);
                            mode = RAPID_FIRE_PHASE_12;
                        }
                        break;
                    case RAPID_FIRE_PHASE_12:
                        if (RAPID_FIRE_INTERVAL_2 <= pTimer_move)
                        {
                            pTimer_move -= RAPID_FIRE_INTERVAL_2;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, 40000, pNextTorpedoKind, false);
                            mode = RAPID_FIRE_PHASE_13;
                        }
                        break;
                    case RAPID_FIRE_PHASE_13:
                        if (RAPID_FIRE_INTERVAL_2 <= pTimer_move)
                        {
                            pTimer_move -= RAPID_FIRE_INTERVAL_2;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, 40000, pNextTorpedoKind, false);
                            mode = RAPID_FIRE_PHASE_14;
                        }
                        break;
                    case RAPID_FIRE_PHASE_14:
                        if (RAPID_FIRE_INTERVAL_0 <= pTimer_move)
                        {
                            pTimer_move -= RAPID_FIRE_INTERVAL_0;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, 40000, pNextTorpedoKind, false);
                            pRigidbody.drag = DEFAULTDRAG;
                            vec = transform.position - HomeBase.transform.position;
                            vec.Normalize();
                            pRigidbody.AddForce(vec * 100, ForceMode.VelocityChange);

                            mode = RAPID_FIRE_PHASE_15;
                        }
                        break;
                    case RAPID_FIRE_PHASE_15:
                        if (RAPID_FIRE_INTERVAL_0 * 2 <= pTimer_move)
                        {
                            pTimer_move -= RAPID_FIRE_INTERVAL_0 * 2;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, 40000, pNextTorpedoKind, false);
                            mode = RAPID_FIRE_PHASE_16;
                        }
                        break;
                    case RAPID_FIRE_PHASE_16:
                        if (RAPID_FIRE_INTERVAL_0 <= pTimer_move)
                        {
                            pTimer_move -= RAPID_FIRE_INTERVAL_0;
                            pFire = Instantiate(Pf_Fire, transform.position, Quaternion.identity);
                            pFire.transform.SetParent(transform);
                            gEnemyManager.gTorpedoManager.MakeTorpedo(myCollider, transform.position, 40000, pNextTorpedoKind, false);
                            pRigidbody.drag = DEFAULTDRAG;
                            vec = transform.position - HomeBase.transform.position;
                            vec.Normalize();
                            pRigidbody.AddForce(vec * 100, ForceMode.VelocityChange);

                            GetComponent<Animator>().CrossFadeInFixedTime("Enemy_C_default", 1.0f);

                            mode = RAPID_FIRE_PHASE_3;
                        }
                        break;
                }
                break;
            // The craft climbs with a force of 3000 while slower than 100 u/s. It is erased once
            // it reaches the enemy manager's appearUeY height.
            case LEAVING:
                //脱出する
                if (pRigidbody.velocity.sqrMagnitude < 10000)
                {
                    pRigidbody.AddForce(Vector3.up * 3000, ForceMode.Force);
                }

                //見えなくなったら君はキノコだ
                if (gEnemyManager.appearUeY <= transform.position.y)
                {
                    Erase();
                }

                break;
            case DYING:
                //死亡中
                //一定時間で完全に見えなくなったら消滅
                pTimer_move += Time.fixedDeltaTime;
                // The object is removed 0.3 s after Die, which reset this timer.
                if (0.3 <= pTimer_move)
                {
                    Erase();
                }
                break;
        }

        //回転を戻す
        if (state != DYING)
        {
            // Each step moves the rotation fixedDeltaTime/2 of the way to identity, which is 1%
            // per step at a 0.02 s step. This is skipped while dying, so the death spin set by a
            // hit stays.
            pRigidbody.MoveRotation(Quaternion.Slerp(transform.rotation,
                                        Quaternion.identity, Time.fixedDeltaTime / 2));
        }

        //岩が付いてれば引っ張る
        if (rock != null && pTractorBeam != null)
        {
            // The beam points at the rock, and its z scale is the distance divided by 100. A rock
            // 250 units away gives a scale of 2.5.
            Vector3 towardRock = rock.transform.position - transform.position;
            pTractorBeam.transform.rotation = Quaternion.LookRotation(towardRock);
            pTractorBeam.transform.localScale = new Vector3(1, 1, towardRock.magnitude / 100);
        }
    }

    /// <summary>
    /// A bat in its GO or BACK swing kills the craft with occasion 1. Enemy and Torpedo contacts
    /// change nothing here.
    /// </summary>
    void OnCollisionEnter(Collision theCollision)
    {
        switch (theCollision.gameObject.tag)
        {
            case "Bat":
                print("バットとのコリジョンはもうなくなったのらよ。バットのトリガーの方で処理するざます");
                int swing = theCollision.gameObject.GetComponent<CS_Bat>().pState_swing;
                if (swing == CS_Bat.GO || swing == CS_Bat.BACK)
                {
                    Die(1);
                }
                break;
            case "Enemy":
                //同士討ちはしない
                break;
            case "Torpedo":
                print("魚雷とのコリジョンはないはずなのらよ");
                break;
        }
    }
    /// <summary>
    /// Called when the rock is taken from the craft. The craft loses both rock and slot and leaves
    /// upward through LEAVING. pTractorBeam must be set, and CommonInit sets it only for kind 1.
    /// </summary>
    public void RockDetachedByForce()
    {
        //プレイヤーにとられた
        rock = null;
        if (slot != null)
        {
            // Leaving the slot also hands the body back to physics before it climbs away.
            slot.Detach();
            slot = null;
            pRigidbody.isKinematic = false;
        }

        pTimer_fire = 0;
        state = LEAVING;
        pTractorBeam.SetActive(false);
    }

    /// <summary>
    /// Answers whether the craft may start an attack now. Only LEVITATION and INSIDIOUS can answer
    /// yes, and INSIDIOUS always does, because a hidden kind 2 attacks by surfacing. In LEVITATION,
    /// the centre must be on screen and above y = 130, and the craft must be more than 610 units
    /// from any planet. Kind 1 must also meet the rock rules below.
    /// </summary>
    public bool IsChargeable()
    {
        bool returnValue = false;
        if (state == LEVITATION)
        {
            if(gCamera==null)
            {
                print("カメラがない!　わたしのインデックスは" + pIndex);
            }

            //画面内にいるか、いないか
            Vector3 pos = gCamera.WorldToScreenPoint(transform.position);
            // The screen test checks only the centre: below the top edge (offsetY plus the pixel
            // height) and between offsetX and rightLine. There is no lower-edge test here.
            if (pos.y < gValueHolder.offsetY + gCamera.pixelHeight &&
                gValueHolder.offsetX <= pos.x && pos.x <= gValueHolder.rightLine)
            {
                returnValue = true;
            }
            if (transform.position.y <= 130)
            {
                returnValue = false;
            }

            // Kind 1 needs a rock, at least 5 s of age, and y below 800. At 800 or above, only
            // gameType 1 lets a craft with a slot attack. Level 2 is held back while its rock's
            // laser object exists.
            if (pKind == 1)
            {
                if (rock == null)
                {
                    returnValue = false;
                }
                else if (pTimer_age < 5)
                {
                    //岩を獲ったの登場したばかりの敵は攻撃しない
                    returnValue = false;
                }
                else if (800 <= transform.position.y)
                {
                    returnValue = false;

                    //J3だけ特別処理
                    if (gValueHolder.gameType == 1)
                    {
                        if (slot != null && state == LEVITATION)
                        {
                            returnValue = true;
                        }
                    }
                }
                else if (pLevel == 2 && rock.pLazer != null)
                {
                    returnValue = false;
                }

            }

            // The planet distance is measured in 3D from centre to centre, and any craft within
            // 610 units is barred.
            if (gEnemyManager.planet != null)
            {
                float planetDistance = (gEnemyManager.planet.transform.position - transform.position).magnitude;
                if (planetDistance <= (600 + 10))
                {
                    returnValue = false;
                }
            }
        }
        else if (state == INSIDIOUS)
        {
            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Starts an attack. Kind 0 brakes with drag 10, enters CHARGING, and plays the sound,
    /// animation and charge effect, and FixedUpdate fires after 2 s. Kind 1 charges the same way
    /// through its rock, except at level 2, which fires the rock's laser immediately. Kind 2 jumps
    /// to pDestination and begins to surface.
    /// </summary>
    public void Fire(int theFireKind)
    {
        //発射体勢に入る
        switch (pKind)
        {
            case 0:
                pRigidbody.drag = 10;

                //カーブ弾の角度チェック
                pNextTorpedoKind = theFireKind;
                // A curved shot is turned straight when the craft sits below the 45° lines through
                // the origin (|y / x| under 1) or within 400 units of the origin. Example: at
                // (300, 200) the ratio is 0.67, so the shot goes straight. At (200, 500) the ratio
                // is 2.5 and the distance about 539, so the curve stays.
                if (pNextTorpedoKind != 0)
                {
                    if (0 < transform.position.x)
                    {
                        if (transform.position.y / transform.position.x < 1.0f)
                        {
                            print("エネミー：右45度を下回っているので、カーブをストレートに変更します");
                            pNextTorpedoKind = 0;
                        }
                    }
                    else
                    {
                        if ((transform.position.y / transform.position.x * -1) < 1.0f)
                        {
                            print("エネミー：左45度を下回っているので、カーブをストレートに変更します");
                            pNextTorpedoKind = 0;
                        }
                    }
                    if (transform.position.sqrMagnitude <= (400 * 400))
                    {
                        print("エネミー：距離400を下回っているので、カーブをストレートに変更します");
                        pNextTorpedoKind = 0;
                    }
                }
                //-------------カーブ弾の角度チェック

                pTimer_fire = 0;
                state = CHARGING;
                gSoundMachine.PlaySE(SE_Charge);

                //チャージアニメ
                GetComponent<Animator>().CrossFadeInFixedTime("EnemyA_charge", 0.5f);

                //チャージエフェクト
                if (pNextTorpedoKind == 0)
                {
                    // The effect is parented to the craft so it follows it. The firing step in
                    // FixedUpdate or Erase destroys it.
                    pCharge = Instantiate(Pf_Charge, transform.position, Quaternion.identity);
                }
                else
                {
                    pCharge = Instantiate(Pf_Charge_curve, transform.position, Quaternion.identity);
                }
                pCharge.transform.SetParent(transform);
                break;
            case 1:
                //!?!?!?J3を作っていた時点では、ここはエフェクト有るはずなのにコメントアウトされていたため、攻撃モーションは据え置き
                if (pKind == 1 && pLevel == 2)
                {
                    if (rock != null)
                    {
                        rock.FireLazer();
                    }
                }
                else
                {
                    pRigidbody.drag = 10;

                    pNextTorpedoKind = theFireKind;

                    pTimer_fire = 0;
                    state = CHARGING;
                    gSoundMachine.PlaySE(SE_Charge);

                    //岩　発射体勢
                    if (rock != null)
                    {
                        // The rock plays its own charge while the craft waits the same 2 s as kind
                        // 0.
                        rock.StartCharging();
                    }
                }

                //チャージアニメ
                GetComponent<Animator>().CrossFadeInFixedTime("EnemyB_charge", 0.5f);

                break;
            case 2:
                // Kind 2 jumps straight to its stored point with a random spin of up to 3 and a
                // drift of up to 250, and its models become visible again. Update then fades the
                // warp material in during SURFACING.
                transform.position = pDestination;
                pRigidbody.AddRelativeTorque(Random.insideUnitSphere * 3, ForceMode.VelocityChange);
                pRigidbody.AddRelativeForce(Random.insideUnitSphere * 250, ForceMode.VelocityChange);

                transform.Find("model/body").gameObject.SetActive(true);
                transform.Find("model/hatch").gameObject.SetActive(true);
                state = SURFACING;
                break;
        }
    }

    /// <summary>
    /// Returns true only when points 40 units left, right, below and above the centre all fall
    /// inside the area bounded by offsetX, rightLine, offsetY, and offsetY plus the pixel height.
    /// This is stricter than the centre-only test in IsChargeable.
    /// </summary>
    public bool IsInTheScreen()
    {
        bool returnValue = true;


        Vector3 pos = new Vector3(0, 0, 0);

        pos = gCamera.WorldToScreenPoint(transform.position + new Vector3(-40, 0, 0));
        if (pos.x < gValueHolder.offsetX)
        {
            returnValue = false;
        }

        pos = gCamera.WorldToScreenPoint(transform.position + new Vector3(40, 0, 0));
        if (gValueHolder.rightLine < pos.x)
        {
            returnValue = false;
        }

        pos = gCamera.WorldToScreenPoint(transform.position + new Vector3(0, -40, 0));
        if (pos.y < gValueHolder.offsetY)
        {
            returnValue = false;
        }

        pos = gCamera.WorldToScreenPoint(transform.position + new Vector3(0, 40, 0));
        if (gValueHolder.offsetY + gCamera.pixelHeight < pos.y)
        {
            returnValue = false;
        }

        return returnValue;
    }

    /// <summary>
    /// Erase passes pIndex to RemoveFromEnemyList, so this must be kept current with the manager's
    /// list.
    /// </summary>
    public void ReNumber(int theIndex)
    {
        pIndex = theIndex;
    }

    /// <summary>
    /// Pushes the craft 30 units along the hit direction and stops it. It then turns it to face
    /// that direction with a random roll and sets a spin of 1 rad/s about it before calling Die.
    /// The occasion is 0 when theBatHit is set and 2 otherwise.
    /// </summary>
    public void TorpedoHit(Vector3 theDirection, bool theBatHit)
    {
        //魚雷が当たった
        pRigidbody.MovePosition(pRigidbody.position + theDirection.normalized * 30);
        pRigidbody.velocity = Vector3.zero;

        if (Random.value < 0.5)
        {
            pRigidbody.MoveRotation(Quaternion.LookRotation(theDirection, Vector3.back));
        }
        else
        {
            pRigidbody.MoveRotation(Quaternion.LookRotation(theDirection, Vector3.right));
        }

        pRigidbody.angularVelocity = theDirection.normalized;

        // The occasion code goes on to EnemyDied unchanged.
        int pattern = 2;
        if (theBatHit)
        {
            pattern = 0;
        }
        Die(pattern);
    }

    /// <summary>
    /// An anchored craft is freed from its slot first, so the hit can move it. A deadly hit lifts
    /// it 50 units and kills it with occasion 1. Otherwise it is knocked by a velocity change of
    /// 1000 times theDirection, so an unnormalised direction scales the knock.
    /// </summary>
    public void BatHit(Vector3 theDirection, bool theDeadly)
    {
        //バットが当たった
        if (state == ANCHORED)
        {
            pRigidbody.isKinematic = false;
            slot.Detach();
            slot = null;
            state = LEVITATION;
            SetMode(WONDERING);
        }

        if (theDeadly)
        {
            //致命的ヒット
            pRigidbody.MovePosition(pRigidbody.position + new Vector3(0, 50, 0));
            pRigidbody.velocity = Vector3.zero;
            if (Random.value < 0.5)
            {
                pRigidbody.MoveRotation(Quaternion.LookRotation(theDirection, Vector3.back));
            }
            else
            {
                pRigidbody.MoveRotation(Quaternion.LookRotation(theDirection, Vector3.right));
            }

            pRigidbody.angularVelocity = theDirection.normalized;

            Die(1);
        }
        else
        {
            //弾く
            pRigidbody.AddForce(theDirection * 1000, ForceMode.VelocityChange);
        }
    }
    //ここから下、気をつけろよ
    public void Die(int theOccasion)
    {
        //撃破、爆発で死ぬ

        bool wasUeFirenSeemura = false;
        if (state == CHARGING)
        {
            //発射体勢入ってたら
            wasUeFirenSeemura = true; //大盤振る舞い状態に入ったことにする、処理はGameManager
        }

        // The score value, the occasion, the charging flag and the position go to the game manager
        // before any local state changes.
        GameObject.Find("GameManager").GetComponent<CS_GameManager>().EnemyDied(pPoint, theOccasion, wasUeFirenSeemura, transform.position);

        // From here the craft sits in DYING with default drag, and FixedUpdate erases it after 0.3
        // s.
        pRigidbody.drag = DEFAULTDRAG;
        pTimer_move = 0;
        state = DYING;
        gSoundMachine.PlaySE(SE_Contact);

        //岩があったら破棄する
        if (rock != null)
        {
            // The rock is detached here, so the Erase that follows no longer reaches it.
            rock.Detach();
            rock = null;
        }
        // Kind 2 may die while hidden or translucent, so its models are shown and its saved
        // materials restored before the explosion.
        if (pKind == 2)
        {
            transform.Find("model/body").gameObject.SetActive(true);
            transform.Find("model/hatch").gameObject.SetActive(true);
            transform.Find("model/body").GetComponent<Renderer>().material = pMaterial_body;
            transform.Find("model/hatch").GetComponent<Renderer>().material = pMaterial_hatch;
        }
        GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(0, pRigidbody.position, 1);

    }

    /// <summary>
    /// Returns false only while DYING, the window between Die and Erase.
    /// </summary>
    public bool IsDiable()
    {
        if(state == DYING)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void DetachAnchored(int thePattern)
    {
        // Pattern 10 does not launch the craft. It only reserves a detach through
        // SetMode(DETACH_RESERVED), and the ANCHORED branch of FixedUpdate finishes it later once
        // the craft crosses z = 0. The values 0, 1 and 2 detach it at once.
        if (thePattern == 10)
        {
            SetMode(DETACH_RESERVED);
        }
        else
        {
            //上下左右に無心に飛んでいく
            pRigidbody.isKinematic = false;

            // Each pattern clears the slot through Detach, which sends a craft outside APPEARING,
            // CHARGING and DYING homing toward a point 400 or 600 units above, then adds a kick.
            // Pattern 0 shoots up at 700 to 950, pattern 1 drops at 100, and pattern 2 rises at
            // 100. Any other pattern value only makes the body dynamic.
            switch (thePattern)
            {
                case 0:
                    Detach(400);

                    float theValue = Random.value * 250 + 700;
                    pRigidbody.AddForce(Vector3.up * theValue, ForceMode.VelocityChange);

                    break;
                case 1:
                    Detach(400);
                    pRigidbody.AddForce(Vector3.down * 100, ForceMode.VelocityChange);
                    break;
                case 2:
                    Detach(600);
                    pRigidbody.AddForce(Vector3.up * 100, ForceMode.VelocityChange);
                    break;
            }
        }
    }

    /// <summary>
    /// Releases the slot and picks a follow-up by state. It does nothing when no slot is set.
    /// </summary>
    public void Detach(int theDestinationYFromHere)
    {
        if (slot != null)
        {
            // Detaching while approaching or charging keeps the slot point as the target, and a
            // dying craft goes on dying. Detaching from any other state sends the craft, dynamic
            // again, homing to a point theDestinationYFromHere above its current position.
            if (state == APPEARING)
            {
                // An approaching craft keeps flying. With slot now null, the approach in
                // FixedUpdate targets pDestination, which holds the old slot point.
                pDestination = slot.movePoint.transform.position;
            }
            else if (state == CHARGING)
            {
                // A charging craft goes on charging. For kind 0 the WONDERING mode takes effect
                // once the shot returns it to LEVITATION.
                pDestination = slot.movePoint.transform.position;
                SetMode(WONDERING);
            }
            else if (state != DYING)
            {
                pDestination = transform.position;
                pDestination.y += theDestinationYFromHere;
                pRigidbody.isKinematic = false;
                state = LEVITATION;
                SetMode(HOMING);
            }
            // The slot is told before the reference is cleared, the same order Erase and BatHit
            // use.
            slot.Detach();
            slot = null;
        }
    }

    /// <summary>
    /// Pushes the craft away from another position in the x-y plane with an instant velocity change
    /// of 200. Coincident positions normalise to zero and push nothing.
    /// </summary>
    public void Repelled(Vector3 theOtherPos)
    {
        Vector3 away = transform.position - theOtherPos;
        away.z = 0;
        away = away.normalized;
        pRigidbody.AddForce(away * 200, ForceMode.VelocityChange);
    }
    /// <summary>
    /// Final teardown, reached from LEAVING and DYING. It frees the slot, rock, charge effect and
    /// fire effect and leaves the enemy list. Destroy removes the object at the end of the current
    /// frame.
    /// </summary>
    public void Erase()
    {
        //消失時にオブジェクトを破壊
        if (slot != null)
        {
            slot.Detach();
        }
        slot = null;

        if (rock != null)
        {
            rock.Erase();
        }

        if (pCharge != null)
        {
            Destroy(pCharge);
        }
        if (pFire != null)
        {
            pFire.GetComponent<CS_Fire>().Erase();
        }
        gEnemyManager.RemoveFromEnemyList(pIndex);
        enabled = false;    // 消えるまでの同じフレームのFixedUpdateで二度消さない

        Destroy(gameObject);
    }

    /// <summary>
    /// Drops the Inspector references when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        ColliderObj = null;
        Pf_Charge = null;
        SE_Charge = null;
        SE_Contact = null;
    }
}
