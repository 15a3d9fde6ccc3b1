/*
 * A rock that hangs from an enemy, is charged and fired at the home base, homes on it while
 * falling, and reacts to bat, Earth and planet triggers. InitAsMoon sets up a kind-10 variant
 * instead: it starts falling, bounces off rather than breaking, and kills enemies it collides
 * with. Init sets pState to DRAGGED, StartCharging sets CHARGING, and Fire runs Detach, which sets
 * FALLING. FixedUpdate adds homing force only in FALLING. Shatter and Erase remove the entry at
 * pIndex from the torpedo manager's rock list, and clearing enabled makes a second Shatter in the
 * same frame return early.
 */
using UnityEngine;

public class CS_Rock : MonoBehaviour {
	//状態、種類を定数で宣言する。
	public const int DRAGGED = 1;
	public const int CHARGING = 2;
	public const int FALLING = 3;
	//インスペクターから設定できるものはここで宣言する。
	public AudioClip SE_Fire;
	public AudioClip SE_Hit;
	public AudioClip SE_BallHit;
	public GameObject Pf_Lazer;
	public GameObject LazerMuzzle;
	//参照する
	CS_TorpedoManager gTorpedoManager;
	CS_ExplosionManager gExplisionManager;
	CS_Enemy pEnemy;
	private GameObject HomeBase;
	private CS_SoundMachine gSoundMachine;
	//自分の変数
	[HideInInspector]
	public CS_Lazer pLazer;
	private Collider pCollider_parent;	//玉を出現直後に当たり判定を無効にするなら、出現時に渡された当たり判定をここに記録しておく。
	private Collider[] pColliders_self;	//出現直後に当たり判定を無効にするなら、自身の当たり判定をここに記録しておく。
	[HideInInspector]
	public int pIndex;	//玉リスト上のインデックス
	[HideInInspector]
	public int pKind;	//岩の種類
	[HideInInspector]
	public int pState;	//岩の今の状態（捕まっているかどうか）
	[HideInInspector]
	public int pLife;	//インベーダーの時、ボール状態のとき。耐久
	private float pNoHitCounter_bat;	//バットヒット専用
	private float pNoHitCounter_earth;	//地球ヒット専用
	private float pNoHitCounter_planet;	//惑星ヒット専用
	private float pTimer_lazer;		//レーザータイマー

	void Awake(){
		//参照する
		HomeBase = GameObject.Find( "HomeBase" );
		gTorpedoManager = GameObject.Find( "TorpedoManager" ).GetComponent<CS_TorpedoManager>();
		gExplisionManager = GameObject.Find( "ExplosionManager" ).GetComponent<CS_ExplosionManager>();
		gSoundMachine = GameObject.FindWithTag( "SoundMachine" ).GetComponent<CS_SoundMachine>();
	}

	public void Init( int theIndex, CS_Enemy theEnemy, int theKind ){
		//初期化する
		pIndex = theIndex;
		pEnemy = theEnemy;
		pKind = theKind;
		pState = DRAGGED;
		//リジッドボディを移して
		//MEMO:ふつうに親子付けするとスケールのBugが出るっぽいからこんなややこしいことしてる
		GetComponent<Rigidbody>().isKinematic = true;
		transform.SetParent( pEnemy.transform );
		transform.localPosition = new Vector3( 0f, -80f, 0f );
		transform.SetParent( null );
		if( GetComponent<HingeJoint>() != null ){
			GetComponent<HingeJoint>().connectedBody = pEnemy.GetComponent<Rigidbody>();
		}
		if( GetComponent<SpringJoint>() != null ){
			GetComponent<SpringJoint>().connectedBody = pEnemy.GetComponent<Rigidbody>();
		}
		GetComponent<Rigidbody>().isKinematic = false;
		//体力を設定する
		switch( pKind ){
		case 0:	//岩。スーパーファミコンSTのときの岩
			pLife = 1;	//普通の岩。1回当てると壊れる？
			pNoHitCounter_bat = 0f;
			pNoHitCounter_earth = 0f;
			break;
		case 1:	//つらら。スーパーファミコンSTのときのつらら
			pLife = 1;	//つらら。1回当てると壊れる？
			pNoHitCounter_bat = 0f;
			pNoHitCounter_earth = 0f;
			//回転させてみよう
			GetComponent<Rigidbody>().rotation = Random.rotation;
			GetComponent<Rigidbody>().AddRelativeTorque( Random.insideUnitSphere * 3f, ForceMode.VelocityChange );
			break;
		case 2:	//溶岩玉。アストロキングのときのブロックボンバー風
			pLife = 1;	//溶岩玉。2回当てると壊れるのではなく、割れる。
			pNoHitCounter_bat = 0f;
			pNoHitCounter_earth = 0f;
			break;
		default:	//新型。デフォルト
			pLife = 2;	//新型。2回当てると割れる。
			pNoHitCounter_bat = 0f;
			pNoHitCounter_earth = 0f;
			break;
		}
		//ロケットの尾を表示する。
		transform.Find( "Tail" ).gameObject.SetActive(true);
	}

	/// <summary>
	/// No enemy or joint is set up, and the object starts FALLING at once. Collision between
	/// theCollider and every collider on this object and its children is switched off here, and the
	/// first bat hit in OnTriggerEnter switches it back on.
	/// </summary>
	public void InitAsMoon( int theIndex, Collider theCollider ){
		pIndex = theIndex;
		pKind = 10; //惑星じゃないので種類は10にしておく
		pState = FALLING; //落下状態
		pLife = 200000;	//地球破壊のため二十万の威力で当てる
		//必要変数初期化
		pNoHitCounter_bat = 0f;
		pNoHitCounter_earth = 0f;
		pNoHitCounter_planet = 0f;
		//出現直後は当たり判定を無効にする
		pColliders_self = GetComponentsInChildren<Collider>();
		pCollider_parent = theCollider;	//玉が月を識別するのに使う当たり判定は、これを受け取った玉の当たり判定なので、厳密にはこれをpCollider_parentにつっこんでる
		foreach( Collider col in pColliders_self ){
			Physics.IgnoreCollision( pCollider_parent, col );
		}
		//回転させておこう
		GetComponent<Rigidbody>().AddRelativeTorque( Random.insideUnitSphere * 4f, ForceMode.VelocityChange );
	}

	void FixedUpdate(){
		//ヒットカウンターを減らしておく
		if( 0f < pNoHitCounter_bat ){
			pNoHitCounter_bat -= Time.fixedDeltaTime;
		}
		if( 0f < pNoHitCounter_earth ){
			pNoHitCounter_earth -= Time.fixedDeltaTime;
		}
		if( 0f < pNoHitCounter_planet ){
			pNoHitCounter_planet -= Time.fixedDeltaTime;
		}
		switch( pState ){
		case DRAGGED:	//ドロッピングしてるときはホーミングをおやすみしよう
			break;
		case CHARGING:	//チャージ中もおやすみ
			break;
		case FALLING:
			//ホーミング処理
			Vector3 vDirection = HomeBase.transform.position - transform.position;
			//ここから巨大上昇処理
			bool bOn_x = false; //x座標が左右の限界を超えたかどうかを保存する
			float fFeetDistance = 100f;	//ベースに対してどれだけ下側まで上昇予約を有効にするか
			float fHeight_justSide = 120f; //ｘ座標がベースからどれだけ横にずれていたら限界と判定するか
			//自分の位置がベースの高さよりも下だったら、限界判定をチェックする
			if( transform.position.y < HomeBase.transform.position.y + fFeetDistance ){
				//自分のxの絶対値が限界の高さを超えていたら密かにフラグを立てておく。
				if( fHeight_justSide <= Mathf.Abs( transform.position.x ) ){
					bOn_x = true;
				}
			}
			//上昇予約フラグが立ってなかったら、
			if( !bOn_x ){
				vDirection.x *= 1.2f;
			}else{	//上昇処理ガンガン行こうぜ
				//y方向に速度が出てたらクランプするぜ。
				Vector3 vVelocity = GetComponent<Rigidbody>().velocity;
				// While the rock is below y 0, any y speed under 50, including downward motion, is
				// zeroed. A y speed of 50 or more is kept.
				if( vVelocity.y < fFeetDistance / 2f ){	//半分以下ってこと。
					//y座標が0以下だったらy速度を0にする。
					if( transform.position.y < 0f ){
						vVelocity.y = 0f;
					}
				}else{
					//クランプしない
				}
				GetComponent<Rigidbody>().velocity = vVelocity;

				vDirection.y += fFeetDistance;
				//ここから、x方向を弱めて、y方向を強くして上昇処理を加速する
				//x方向加算値を決める
				float fAddX = Mathf.Abs( transform.position.x ) - fHeight_justSide;	//ベース上でのxの絶対値が何ユニット限界をオーバーしてるのか
				fAddX /= 500f - fHeight_justSide;	//荒野の高さ－限界の高さで割ることで、加算値を生み出す
				if( 1f < fAddX ){
					fAddX = 1f;	//クランプ
				}
				vDirection.x *= fAddX;	//ギリ限界に近いほど値が小さくなるぜ
				//y方向を強める
				if( fAddX < 0.2f ){	//加算値が限界っぽいときはそのまま処理を行う
					fAddX = 1f;
				}else{
					fAddX -= 0.2f; //加算値は0.2からの加算値なので…
					fAddX = 0.8f - fAddX;	//0.8-自分の加算値として、y方向の加算値を生み出すぜ
				}
				vDirection.y *= fAddX * 20f;
			}
			//正規化
			vDirection = vDirection.normalized;
			//ボンバー型の移動パターンを考慮して力を加えてあげる
			if( pKind == 0 && pLife <= 1 ){
				GetComponent<Rigidbody>().AddForce( vDirection * Time.fixedDeltaTime * 100000f, ForceMode.Acceleration );
			}else{
				GetComponent<Rigidbody>().AddForce( vDirection * Time.fixedDeltaTime * 50000f, ForceMode.Acceleration );
			}
			break;
		}
		//よわ～いレーザータイマー減少
		if( pLazer != null && pLazer.state != CS_Lazer.DISAPPEARING )
		{
			pTimer_lazer -= Time.fixedDeltaTime;
			if( pTimer_lazer <= 0f )
			{
				pLazer.Disappear();
			}
		}
	}

	public void StartCharging(){
		//チャージ開始
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<SpringJoint>().connectedBody = null;
		if( pKind == 0 ){
			GetComponent<Animator>().Play( "Rock_charge" );
		}else if( pKind == 1 ){
			transform.Find( "Effect" ).gameObject.SetActive(true);
		}
		pState = CHARGING;	//状態をチャージに
	}

	public void Fire( int theSpeed ){
		//発射する
		Detach();
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().mass = 100f;
		GetComponent<Rigidbody>().drag = 0f;
		GetComponent<Rigidbody>().isKinematic = false;
		Vector3 vDirection = (GameObject.Find( "HomeBase" ).transform.position - transform.position).normalized;
		GetComponent<Rigidbody>().AddForce( vDirection * theSpeed, ForceMode.VelocityChange );
		transform.Find( "Tail" ).gameObject.SetActive(true);
		gSoundMachine.PlaySE( SE_Fire );
	}

	public void Detach(){
		//敵から分離できるやつは分離する
		GetComponent<SpringJoint>().connectedBody = null;
		Destroy( GetComponent<SpringJoint>() );
		if( pEnemy != null ){
			pEnemy.rock = null;
			pEnemy = null;
		}
		GetComponent<Rigidbody>().isKinematic = false;
		if( pKind == 0 ){
			GetComponent<Animator>().Play( "Rock_default" );
		}else if( pKind == 1 ){
			transform.Find( "Effect" ).gameObject.SetActive(false);
		}
		//レーザー出しているならレーザーを帰らせる
		if( pLazer != null ){
			if( pLazer.state != CS_Lazer.DISAPPEARING ){
				pLazer.Disappear();
			}
		}
		transform.Find( "Tail" ).gameObject.SetActive(false);
		pState = FALLING;	//状態を落下状態にし、ホーミングを開始する
	}

	public void FireLazer(){
		//レーザーをちゅどん
		GameObject ga_laz = Instantiate( Pf_Lazer, LazerMuzzle.transform.position, Quaternion.identity );
		ga_laz.transform.SetParent( LazerMuzzle.transform );
		pLazer = ga_laz.GetComponent<CS_Lazer>();
		pLazer.RegistRock( this, pEnemy );
		//タイマーセット
		pTimer_lazer = 3f + (Random.value * 2f);
	}

	public void TorpedoHit( Vector3 theDirection, bool theBatHit ){
		//玉との直撃判定はすべて無くしたので、ここに来たのはバット直撃のときだけ
		//とりあえず、岩はバットに当たると吹き飛ぶってことで
		switch( pKind ){
		case 0:	//岩。スーパーファミコンSTのときの岩
			gSoundMachine.PlaySE( SE_Hit );
			break;
		case 1:	//つらら。スーパーファミコンSTのときのつらら
			Shatter( false );
			break;
		case 2:	//溶岩玉。アストロキングのときのブロックボンバー風
			gSoundMachine.PlaySE( SE_Hit );
			break;
		default:	//新型。デフォルト
			Shatter( false );
			break;
		}
	}

	void OnCollisionEnter( Collision theCollision ){
		//予想外の衝突に対するデバッグ
		switch( theCollision.gameObject.tag ){
		case "Bat":
			print( "当たるはずがないバットに当たる呪いだよー!" );
			break;
		case "Enemy":
			// Only the moon kills enemies by body collision, and only enemies whose IsDiable
			// returns true.
			if( pKind == 10 )
			{
				CS_Enemy ene = theCollision.gameObject.GetComponent<CS_Enemy>();
				if( ene != null && ene.IsDiable() ){
					ene.Die(0);
				}
			}
			break;
		}
	}

	void OnTriggerEnter( Collider theOther ){
		switch( theOther.gameObject.tag ){
		case "Enemy":
			print( "当たるはずがない敵に当たった呪いだよー!" );
			break;
		case "Bat":
			// A 0.2 second cooldown keeps one contact from counting as several hits.
			if( pNoHitCounter_bat <= 0f )
			{
				pNoHitCounter_bat = 0.2f;
				if( pKind == 10 )
				{
					if( pCollider_parent != null ){
						//自身の当たり判定を毎回面倒でも無効にしていく
						foreach( Collider col in pColliders_self ){
							Physics.IgnoreCollision( pCollider_parent, col, false );
						}
					}
					//跳ね返る
					CS_Bat bat = theOther.gameObject.transform.parent.GetComponent<CS_Bat>();
					Vector3 v = bat.GetNormal();
					// Shrinking the normal's x keeps the bounce closer to vertical. If |y/x| is
					// still under 1, x is cut to |y| on its own side, giving about 45 degrees.
					v.x = v.x / 8f;
					if( Mathf.Abs( v.y / v.x ) < 1f )
					{
						print( "それでも45度超えてたわ" );
						v.x = Mathf.Sign( v.x ) * Mathf.Abs( v.y );
					}
					v = v.normalized;
					// The direction is turned 30 degrees counterclockwise about z, flipped if it
					// points down, and scaled to four times the current speed. Speeds under 1000
					// become 1000, and speeds over 2000 become 1500. For example, speed 300 gives
					// 1200; 100 gives 400 and then 1000; 600 gives 2400 and then 1500.
					Quaternion q = Quaternion.AngleAxis(30f, Vector3.forward );
					v = q * v;
					if( v.y < 0 )
					{
						v *= -1f;
					}
					v *= GetComponent<Rigidbody>().velocity.magnitude;
					v *= 4f;
					if( v.sqrMagnitude < 1000f * 1000f )
					{
						print( "遅すぎるので修正" );
						v = v.normalized * 1000f;
					}else if( 2000f * 2000f < v.sqrMagnitude ){
						print( "速すぎるので修正" );
						v = v.normalized * 1500f;
					}
					GetComponent<Rigidbody>().velocity = v;
					gSoundMachine.PlaySE(SE_BallHit);
				}else{
					//エネミーと繋がっていたら分離して加速する
					if( pEnemy != null )
					{
						pEnemy.RockDetachedByForce();
						//自身も分離する
						Detach();
					}
					//当たってから体力を減らし、殺す
					pLife--;
					if( pLife <= 0 )
					{
						gSoundMachine.PlaySE(SE_BallHit);
						gSoundMachine.PlaySE(SE_Hit);
						Shatter( false );
					}else{
						//体力が0以下になってないならくだける
						GetComponent<Rigidbody>().mass = 1f;
						GetComponent<Rigidbody>().drag = 0.1f;
						Vector3 v = GetComponent<Rigidbody>().velocity;
						CS_Bat bat = theOther.gameObject.transform.parent.GetComponent<CS_Bat>();
						v = bat.GetReflection( v );
						if( v.y < 0f ){
							v.y = -v.y;
						}
						v *= 2f;
						if( v.sqrMagnitude < 1000f * 1000f )
						{
							v = v.normalized * 1000f;
						}else if( 2000f * 2000f < v.sqrMagnitude ){
							v = v.normalized * 1500f;
						}
						GetComponent<Rigidbody>().velocity = v;
						gSoundMachine.PlaySE( SE_BallHit );
						transform.Find( "Tail" ).gameObject.SetActive(false);
					}
				}
			}else{
				print( "岩：ノーヒットカウンターのおかげで助かった？？" );
			}
			break;
		case "Earth":
			// A rock already shattered in this frame does not hit the Earth as well.
			if( enabled && pNoHitCounter_earth <= 0f )
			{
				pNoHitCounter_earth = 0.1f;
				//自身と敵は引き離そう
				if( pEnemy != null )
				{
					pEnemy.RockDetachedByForce();
					Detach();
				}
				//地面にあたった時の処理
				string strState = GameObject.Find( "GameManager" ).GetComponent<CS_GameManager>().gameState;
				if( strState == "PLAYING" || strState == "PHASE_START" )
				{
					//衝突前に地球の体力を確認し爆発を出すかどうか判断する。
					if( 2 <= theOther.gameObject.GetComponent<CS_Earth>().life ){
						GameObject.Find( "ExplosionManager" ).GetComponent<CS_ExplosionManager>().MakeExplosion( 1, transform.position, 1f );
					}
					//地球を傷つける
					theOther.gameObject.GetComponent<CS_Earth>().Damage();
				}
				if( pKind == 10 )
				{
					//月ならダメージを与えて跳ね返す
					Vector3 v = transform.position - theOther.transform.position;
					v.z = 0f;
					v.Normalize();
					v *= 1000f;
					GetComponent<Rigidbody>().velocity = v;
				}else{
					//自分のオブジェクトを削除する
					Shatter(true);
				}
			}
			break;
		case "Planet":
			if( pNoHitCounter_planet <= 0f )
			{
				pNoHitCounter_planet = 0.1f;
				// Only the moon reacts to planets: it is sent away at 100 units per second, the
				// CS_Planet on the collider's parent is damaged, and explosion type 3 is made.
				if( pKind == 10 )
				{
				//月なら弾けていくぜ！
					Vector3 v = transform.position - theOther.transform.position;
					v.z = 0f;
					v.Normalize();
					v *= 100f;
					GetComponent<Rigidbody>().velocity = v;
					CS_Planet planet = 	theOther.gameObject.transform.parent.gameObject.GetComponent<CS_Planet>();
					planet.Damage();
					GameObject.Find( "ExplosionManager" ).GetComponent<CS_ExplosionManager>().MakeExplosion( 3, transform.position, 1f );
				}
			}
			break;
		}
	}

	public void Shatter( bool theEarth ){
		if( !enabled ){
			return;	// 同じフレームでもう砕けている
		}
		//敵との接続を絶つ。普通の場合は単に破壊するときだが、特別な場合はレーザーとか？
		if( pEnemy != null ){
			pEnemy.RockDetachedByForce();
			pEnemy = null;
		}
		// Kind 0 passes its position, velocity and the Earth flag to the torpedo manager to spawn
		// shards. Kinds 1 and 2 leave explosions, and any other kind just disappears.
		switch( pKind ){
		case 0:	//岩。スーパーファミコンSTのときの岩
			//岩×4にする
			gTorpedoManager.MakeRockShard( transform.position, GetComponent<Rigidbody>().velocity, theEarth );
			break;
		case 1:	//つらら。スーパーファミコンSTのときのつらら
			gExplisionManager.MakeExplosion( 10, transform.position, 1f );
			break;
		case 2:	//溶岩玉。
			gExplisionManager.MakeExplosion( 11, transform.position, 1f );
			break;
		}
		Erase();
	}

	/// <summary>
	/// Erase removes the list entry at pIndex, so this value must follow the rock's current place
	/// in the torpedo manager's list.
	/// </summary>
	public void ReNumber( int theIndex ){
		pIndex = theIndex;
	}

	public void Erase(){
		gTorpedoManager.RemoveFromRockList( pIndex );
		enabled = false;	// 消えるまでの同じフレームで二度砕けない
		Destroy( gameObject );
	}

	void OnDestroy(){
		SE_Fire = null;
		SE_Hit = null;
		SE_BallHit = null;
	}
}
