/*
 * Runs one collectible item: while FLOATING it drifts under random pushes and turns back at the
 * screen's side lines, and a bat in a hitting swing state launches it into FLYING. While FLYING it
 * bounces off the side lines with a sound and is erased once it leaves the screen vertically or
 * slows down. Sinking 250 units below the Earth while floating, or touching the Earth in either
 * state, calls the Earth's Recover and then Erase. Every removal goes through Erase, which reports
 * it to the GameManager before destroying the object.
 */
using UnityEngine;

public class CS_Item : MonoBehaviour
{
	[HideInInspector]public int pState;

	public const int FLOATING=0;
	public const int FLYING=1;

	/// <summary>
	/// Horizontal direction, -1 for left and 1 for right, recomputed each physics step from the
	/// sign of the x velocity.
	/// </summary>
	int pLR;
	/// <summary>
	/// Seconds since the last random push while floating; reset to zero each time a push fires.
	/// </summary>
	float pTimer_move;


	public GameObject Obj_particle;
	public AudioClip SE_Bounce;
	public AudioClip SE_hit;

	Rigidbody pRigidbody;

	CS_ValueHolder gValueHolder;
	Camera gCamera;
	CS_SoundMachine gSoundMachine;

	void Awake()
	{
		gValueHolder=GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>();
		pRigidbody=GetComponent<Rigidbody>();
		gCamera=GameObject.Find("Main Camera").GetComponent<Camera>();
		gSoundMachine=GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
	}

	void Start()
	{
		ParticleSystem particle=Obj_particle.GetComponent<ParticleSystem>();
		particle.Play();

		pState=FLOATING;
		pTimer_move=0;
	}

	void FixedUpdate()
	{
		Vector3 tVec=pRigidbody.velocity;

		switch(pState){
		case FLOATING:
			{
				if(tVec.x<0){
					pLR=-1;
				}else{
					pLR=1;
				}

				bool tSwitch=false;
				// Looks 100 units ahead in the current direction, so the item turns just before
				// reaching the left offset or the right line.
				if(pLR==-1){	//左
					Vector3 chkPos=gCamera.WorldToScreenPoint(transform.position+new Vector3(-100,0,0));
					if(chkPos.x<gValueHolder.offsetX){
						tSwitch=true;
					}
				}else{			//右
					Vector3 chkPos=gCamera.WorldToScreenPoint(transform.position+new Vector3(100,0,0));
					if(gValueHolder.rightLine<chkPos.x){
						tSwitch=true;
					}
				}

				if(tSwitch){
					tVec.x=-tVec.x;
					pRigidbody.velocity=tVec;
					pLR*=-1;
				}
			}
			{
				pTimer_move+=Time.fixedDeltaTime;

				// No push can fire within the first second; after that the chance per step grows,
				// and at 3 seconds it is 0.5, so a push is certain by 5 seconds.
				if(Random.value*4.0f<pTimer_move-1.0f){
					pTimer_move=0;
					float tXForce;

					// Chance of an inward push falls with height: at y=600 it is 0.5, at y=100 or
					// lower it is certain, and above 1100 it never happens.
					if(Random.value<(1100.0f-transform.position.y)/1000.0f){
						tXForce=100.0f+Random.value*100.0f;
						// Pushes toward x=0, and if the item is moving away from the centre it
						// also cancels the current x velocity.
						if(transform.position.x<0){
							if(pLR==-1)
								tXForce+=-tVec.x;
						}else{
							tXForce*=-1;
							if(pLR==1)
								tXForce+=-tVec.x;
						}
					}else{
						tXForce=Random.value*400.0f-200.0f;
					}

					// At y=1000 this gives 1, so 200 plus up to 100, and it is 0 from y=3000
					// upward; 95% of pushes point down.
					float tYForce=(3000.0f-transform.position.y)/2000.0f;
					if(tYForce<0){
						tYForce=0;
					}
					tYForce*=200.0f;
					tYForce+=Random.value*100.0f;
					if(Random.value<0.95f){
						tYForce*=-1;
					}

					pRigidbody.AddForce(tXForce,tYForce,0,ForceMode.Acceleration);
				}
			}
			if(transform.position.y<=GameObject.FindWithTag("Earth").transform.position.y-250){
				GameObject.FindWithTag("Earth").GetComponent<CS_Earth>().Recover();
				Erase();
			}
			break;

		case FLYING:
			if(tVec.x<0){
				pLR=-1;
			}else{
				pLR=1;
			}

			Vector3 screenPos=gCamera.WorldToScreenPoint(transform.position);

			int tState=0;
			if(screenPos.y<gValueHolder.offsetY){
				tState=1;
			}else if(gValueHolder.offsetY+gCamera.pixelHeight+100.0f<screenPos.y){
				tState=1;
			}else if(tVec.sqrMagnitude<5){
				tState=1;
			}else if(pLR==-1){
				if(screenPos.x<gValueHolder.offsetX){
					tState=2;
				}
			}else{
				if(gValueHolder.rightLine<screenPos.x){
					tState=2;
				}
			}

			if(tState==1){
				Erase();
			}else if((tVec.sqrMagnitude<10000)){
				Erase();
			}else if(tState==2){
				tVec.x=-tVec.x;
				pRigidbody.velocity=tVec;
				pLR*=-1;
				gSoundMachine.PlaySE(SE_Bounce);
			}
			break;
		}
	}

	void OnTriggerEnter(Collider theOther){
		switch(theOther.gameObject.tag){
		case "Bat":
			if(pState==FLOATING){
				CS_Bat tBat=theOther.gameObject.transform.parent.GetComponent<CS_Bat>();
				bool tFlag=false;
				// Only GO, BACK and LAZERGO count as a hit; other bat states pass through.
				if(tBat.pState_swing==CS_Bat.GO)tFlag=true;
				if(tBat.pState_swing==CS_Bat.BACK)tFlag=true;
				if(tBat.pState_swing==CS_Bat.LAZERGO)tFlag=true;
				if(tFlag){
					Vector3 vel=tBat.GetNormal()*2000.0f;
					// A normal too short for a speed of 100 falls back to a straight upward launch
					// at 3000.
					if(vel.sqrMagnitude<10000){
						print("アイテムに法線がいってないこれで死ぬはず");
						vel=new Vector3(0,3000,0);
					}
					pRigidbody.velocity=vel;
					gSoundMachine.PlaySE(SE_hit);
					pState=FLYING;
				}
			}
			break;
		case "Earth":
			theOther.gameObject.GetComponent<CS_Earth>().Recover();
			Erase();
			break;
		}
	}

	public void Erase(){
		GameObject.Find("GameManager").GetComponent<CS_GameManager>().NullItem();
		enabled = false;	// 消えるまでの同じフレームのFixedUpdateで二度回復させない
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		SE_Bounce=null;
	}
}
