/*
 * Moves one torpedo from a launch point toward the object named "HomeBase". It is culled
 * off-screen or when slow, bounces at the side lines after a bat hit, and reacts to whatever its
 * triggers touch. Fire sets it up and starts it. FixedUpdate runs the screen-edge rules and, for
 * kind 1, sways the child collider, model and particle along a sine curve. OnTriggerEnter
 * dispatches on the other object's tag. Erase removes the torpedo from its manager's list by the
 * index from Fire or ReNumber, then destroys it.
 */
using UnityEngine;

public class CS_Torpedo : MonoBehaviour {
	public const int VELOCITY_MIN = 100;
	/// <summary>
	/// Compared against sqrMagnitude so no square root is needed: a speed below 100 means a square
	/// below 10000.
	/// </summary>
	public const int VELOCITY_SQR_MIN = 10000;//100の二乗
	public const int VELOCITY_ADJUST = 500;
	public const int VELOCITY_SQR_ADJUST = 250000;//500の二乗

	public AudioClip SE_Fire;
	public AudioClip SE_Bounce;
	public AudioClip SE_BallHit;

	public GameObject ColliderObj;
	public GameObject Model;
	public GameObject Particle;

	CS_TorpedoManager gTorpedoManager;
	Rigidbody pRigidbody;
	CS_ValueHolder gValueHolder;
	CS_SoundMachine gSoundMachine;
	Camera gCamera;

	Collider pCollider_parent;
	Collider[] pColliders_self;

	Vector3 homeBasePosition;

	[HideInInspector]public bool batHit;//陽子に当たったら跳ね返る
	[HideInInspector]public bool zombie;
	[HideInInspector]public int kind;//0　級生実雷　1　螺旋

	/// <summary>
	/// Erase passes this to RemoveFromTorpedoList, so it must match the torpedo's current place in
	/// that list.
	/// </summary>
	int pIndex;//自身が格納されているリストの通し番号
	int pCurveDirection;
	int pLR;


	/// <summary>
	/// Starting distance to HomeBase; FixedUpdate divides by it so the curve progress runs from 1
	/// at launch toward 0.
	/// </summary>
	float pDistance_origin;//距離を算出す為の基準　

	void Awake () {
		pColliders_self = GetComponentsInChildren<Collider>();
		gSoundMachine = GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
		pRigidbody = this.GetComponent<Rigidbody>();
		gValueHolder = GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>();
		gCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		batHit = false;
		zombie = false;
		pLR = -1;
	}

	void Start () {

	}

	public void Fire(Collider theCollider, Vector3 thePosition, CS_TorpedoManager theTorpedoManager, int theIndex, int theSpeed, int theKind, bool thePlanet = false){
		gTorpedoManager = theTorpedoManager;
		pIndex = theIndex;
		kind = theKind;

		pCollider_parent = theCollider;
		foreach(Collider eachCollider in pColliders_self){
			// The torpedo ignores its launcher's collider until it touches a bat, which turns
			// these collisions back on.
			Physics.IgnoreCollision(pCollider_parent, eachCollider);
		}

		transform.position = thePosition;

		if(kind == 0)
		{
			pRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;//YFreezeしていないことの確認。していたら解除
		}
		else if(kind == 1)
		{
			pRigidbody.constraints = 
				(RigidbodyConstraints.FreezePositionZ 
				 | RigidbodyConstraints.FreezeRotationZ);//YFreezeしていないことの確認。していたら解除
			//カーブの向き
			if(Random.value < 0.5){
				pCurveDirection = -1;
			}else{
				pCurveDirection = 1;
				//60度未満なら強制的に-1にする
				if(0 < transform.position.x)
				{
					// The squared slope (y/x)² is compared with 3, that is tan²(60°): the test is
					// true when the launch point lies less than 60° above the x axis. At (10, 10)
					// the value is 1, so the direction becomes -1. At (1, 2) it is 4, so it stays
					// 1. When x ≤ 0 the random choice stands.
					if(Mathf.Pow(transform.position.y / transform.position.x, 2) < 3)
					{
						print ("魚雷：角度が60度未満なので、カーブの向きを強制変更します");
						pCurveDirection = -1;
					}
				}
			}
		}

		homeBasePosition = GameObject.Find("HomeBase").transform.position;
		Vector3 vec = homeBasePosition - transform.position;
		pDistance_origin = vec.magnitude;
		// Local Z points at HomeBase and local up follows world Z, so the relative force below
		// pushes straight toward HomeBase.
		pRigidbody.rotation = Quaternion.LookRotation(vec,Vector3.forward);
		float rot2 = Random.value - 0.5f;
		rot2 *= 10;
		// A spin of up to ±5 about the travel axis.
		pRigidbody.AddRelativeTorque (new Vector3 (0,0,rot2),ForceMode.VelocityChange);
		pRigidbody.AddRelativeForce (Vector3.forward * theSpeed);//自分から見たZ軸。Unityでの整備Z軸じゃない

		gSoundMachine.PlaySE(SE_Fire);

		//惑星にぶつけられた魚雷は回転する
		if(thePlanet && kind == 0){
			// Kind 0 torpedoes launched with thePlanet set tumble about all three axes.
			pRigidbody.AddRelativeTorque(new Vector3(Random.value,Random.value,Random.value) * 10,ForceMode.VelocityChange);
		}
	}

	void FixedUpdate () {
		Vector3 vec = pRigidbody.velocity;
		// Zero x speed counts as moving right.
		if(vec.x < 0)
		{
			pLR = -1;
		}else{
			pLR = 1;
		}

		Vector3 pixelPos = gCamera.WorldToScreenPoint (transform.position);
		int hit = 0;//0はなんでもない 1は消去 2は跳ね返し
		//上と下
		if(pixelPos.y < gValueHolder.offsetY)//下のライン
		{
			hit = 1;
		}
		else if(gValueHolder.offsetY + gCamera.pixelHeight + 100 < pixelPos.y)//上のライン
		{
			hit = 1;
		}
		else if(pLR == -1)
		{
			// Leftward torpedoes check the left edge. A bat-hit one bounces as soon as it crosses
			// offsetX; any other is erased only 80 pixels further out.
			if(pixelPos.x < gValueHolder.offsetX)
			{
				if(batHit){//左に進んでいて、陽子に当たった魚雷が触れた
					hit = 2;
				}else if(pixelPos.x < gValueHolder.offsetX - 80){//左に進んでいて、陽子に当たってない魚雷が画面外に出た
					hit = 1;
				}
			}
		}else if(gValueHolder.rightLine < pixelPos.x){
			if(batHit){//右に進んでいて、蝙蝠に当たった魚雷が触れた
				hit = 2;
			}else if(gValueHolder.rightLine + 80 < pixelPos.x){//右に進んでいて、陽子に当たってない魚雷が画面外に出た
				hit = 1;
			}
		}
		
		if(hit==1){
			Erase();
		}else if(vec.sqrMagnitude < VELOCITY_SQR_MIN && 0 < vec.sqrMagnitude){
			Erase();
		}else if(hit == 2){
			// After the x velocity flips, the next step works out pLR from the new velocity, so
			// the same edge does not bounce it again.
			vec.x = -vec.x;
			pRigidbody.velocity = vec;
			pLR *= -1;
			gSoundMachine.PlaySE(SE_Bounce);
		}

		//ローレンツ曲線

		if(kind==1 && !batHit){
			// The offset is sin(2π·r)·(35 + 100·r)·direction, with r as current distance over
			// starting distance. At r = 1 and r = 0.5 it is 0. At r = 0.75 it is -110·direction,
			// and at r = 0.25 it is 60·direction.
			float tmpRate = Vector3.Distance(homeBasePosition, transform.position);
			tmpRate /= pDistance_origin;
			float tmpRate2 = tmpRate;
			tmpRate *= 360.0f * Mathf.Deg2Rad;
			tmpRate = Mathf.Sin(tmpRate);
			tmpRate2 = 35 + 100 * tmpRate2;
			tmpRate *= tmpRate2;
			tmpRate *= pCurveDirection;

			Vector3 tmpVec3 = Model.transform.localPosition;
			tmpVec3.x = tmpRate;
			// Only the children move sideways, so the rigidbody flies straight while the hitbox
			// and visuals weave. A bat hit freezes them at the last offset.
			ColliderObj.transform.localPosition = tmpVec3;
			Model.transform.localPosition = tmpVec3;
			Particle.transform.localPosition = tmpVec3;
		}
	}

	void OnTriggerEnter(Collider theOther){
		switch(theOther.gameObject.tag){
		case "Enemy":
			CS_Enemy eEnemy = theOther.gameObject.transform.parent.GetComponent<CS_Enemy>();

			// Enemies are notified, but the torpedo is not erased and flies on.
			if(eEnemy.state != CS_Enemy.DYING){
				eEnemy.TorpedoHit(pRigidbody.velocity, batHit);
			}
			
			break;
		
		case "Animal":
			if(!zombie){
				CS_Animal eAnimal = theOther.gameObject.transform.parent.GetComponent<CS_Animal>();
				eAnimal.Damage(pRigidbody.velocity, batHit, false);
				GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(2, transform.position, 1);
				Erase();
			}
			break;
			
		case "Rock":
			CS_Rock eRock = theOther.gameObject.transform.parent.GetComponent<CS_Rock>();
			switch(eRock.pKind){
				//ゆっくり岩
			case 0:
				if(!zombie){
					eRock.TorpedoHit(pRigidbody.velocity, batHit);
					GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(2, transform.position, 1);
					Erase();
				}
				break;
				//こちょこちょ岩
			case 1:
				eRock.TorpedoHit(pRigidbody.velocity, batHit);
				break;
			}
			
			
			break;
			
		case "Bat":
			if(pCollider_parent != null){
				foreach(Collider eachCollider in pColliders_self){
					Physics.IgnoreCollision(pCollider_parent, eachCollider, false);
				}
			}
			this.gameObject.layer = LayerMask.NameToLayer("TorpedoB");
			ColliderObj.layer = LayerMask.NameToLayer("TorpedoB");

			batHit = true;
			CS_Bat eBat = theOther.gameObject.transform.parent.GetComponent<CS_Bat>();
			Vector3 reflection = eBat.GetReflection(pRigidbody.velocity);
			// The reflection always leaves with non-negative y. It is scaled by 1.8 and raised to
			// at least 500. A reflection of 200 becomes 360, whose square 129600 is below 250000,
			// so it is rescaled to 500. A reflection of 300 becomes 540 and is kept.
			if(reflection.y < 0){
				reflection.y *= -1;
			}
			reflection *= 1.8f;
			if(reflection.sqrMagnitude < VELOCITY_SQR_ADJUST){
				print ("遅い速度は："+reflection.magnitude +" 速度二乗は"+reflection.sqrMagnitude+ " 基準値は"+VELOCITY_SQR_ADJUST);
				reflection = reflection.normalized;
				reflection *= VELOCITY_ADJUST;
			}
			pRigidbody.velocity = reflection;
			//螺旋魚雷がバットに当たると螺旋を失う
			if(kind == 0){
				pRigidbody.AddRelativeTorque(new Vector3(Random.value,Random.value,Random.value) * 10,ForceMode.VelocityChange);
			}
			
			gSoundMachine.PlaySE(SE_BallHit);
			break;
			
		case "Earth":
			if(!zombie){
				// Set before the damage so a second trigger in the same step cannot damage the
				// Earth twice.
				zombie = true;
				string tmpString = GameObject.Find("GameManager").GetComponent<CS_GameManager>().gameState;
				if(tmpString == "PLAYING" || tmpString == "PHASE_START"){
					// The explosion shows only while the Earth had at least 2 life before this
					// hit. Damage applies only during PLAYING or PHASE_START, but the torpedo is
					// erased in any state.
					if(2 <= theOther.gameObject.GetComponent<CS_Earth>().life){
						GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(1, transform.position, 1);
					}
					theOther.gameObject.GetComponent<CS_Earth>().Damage();
				}
				
				Erase();
			}
			break;
		
		case "Planet":
			if(!zombie){
				zombie = true;
				// Planets take damage only during PLAYING.
				if(GameObject.Find("GameManager").GetComponent<CS_GameManager>().gameState == "PLAYING"){
					CS_Planet ePlanet = theOther.gameObject.transform.parent.gameObject.GetComponent<CS_Planet>();
					GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(3, transform.position, 1);
					ePlanet.Damage();
				}
				Erase();
			}
			
			break;
			
			
		default:
			print ("魚雷がなんか謎のものに当たった"+theOther.gameObject.tag);
			break;
		}
	}

	public void ReNumber(int theIndex){
		// Called when the manager's list shifts, so that Erase removes the right entry.
		pIndex = theIndex;
	}

	public void Erase(){
		zombie = true;	// FixedUpdateで消えた魚雷に同じステップのトリガーが来ても、二度消さない
		enabled = false;	// 消えるまでの同じフレームのFixedUpdateでも二度消さない
		gTorpedoManager.RemoveFromTorpedoList(pIndex);
		Destroy(gameObject);
	}
	void OnDestroy(){
		SE_Fire = null;
		SE_Bounce = null;
		SE_BallHit = null;
	}
}
