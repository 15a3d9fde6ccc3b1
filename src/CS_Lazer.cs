/*
 * Draws a beam from its own position toward the home base, ending at the first Player-layer hit,
 * and shows a reflected beam when that hit is the bat. It charges for 0.5 seconds, then while
 * STAYING hurts enemies along the direct beam and along the bat's reflection. Disappear starts a
 * fade, and 1 second later the laser clears the planet's and rock's references to it and destroys
 * itself. The bat, Earth and a registered planet are told every step whether the beam is on them.
 */
using UnityEngine;

public class CS_Lazer : MonoBehaviour
{
	[HideInInspector]public int state;

	public const int APPEARING=0;
	public const int STAYING=1;
	public const int DISAPPEARING=2;

	float pTimer;

	[SerializeField] public GameObject testMarker;
	[SerializeField] public GameObject lazer;
	[SerializeField] public GameObject reflection;

	public AudioClip SE_Charge;
	public AudioClip Loop_Lazer;

	CS_Bat gBat;
	GameObject homeBase;
	CS_Planet gPlanet;
	CS_Rock pRock;
	CS_Enemy pEnemy;
	CS_Earth gEarth;
	CS_SoundMachine gSoundMachine;

	void Start()
	{
		homeBase=GameObject.Find("HomeBase");
		gBat=GameObject.Find("Bat").GetComponent<CS_Bat>();
		gEarth=GameObject.Find("Earth").GetComponent<CS_Earth>();
		transform.LookAt(homeBase.transform.position);
		state=APPEARING;
		gSoundMachine=GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
		gSoundMachine.PlaySE(SE_Charge);
	}

	public void RegistPlanet(CS_Planet thePlanet){
		gPlanet=thePlanet;
	}

	public void RegistRock(CS_Rock theRock,CS_Enemy theEnemy){
		pRock=theRock;
		pEnemy=theEnemy;
	}

	void FixedUpdate () {
		bool isHitBat=false;
		bool isHitEarth=false;
		bool isHitPlanet=false;


		Vector3 pos=transform.position;
		// The cast starts on the z=0 plane so it runs in the same plane as the home base target.
		pos.z=0;
		Vector3 hP=homeBase.transform.position-pos;

		RaycastHit hit=new RaycastHit();
		int layer=LayerMask.GetMask("Player");
		bool isHit=Physics.Raycast(pos,hP,out hit,Mathf.Infinity,layer);	// ホームベースにレイキャスト

		// End point used when the cast finds nothing, so the beam still points downward.
		Vector3 prePoint=new Vector3(0,-500,0);
		Vector3 reflectioned=new Vector3(0,0,0);

		if(isHit){
			prePoint=hit.point;
			if(hit.collider.tag=="Bat"){
				Vector3 batVec=prePoint-pos;
				reflectioned=gBat.GetReflection(batVec);
				reflection.transform.rotation=Quaternion.LookRotation(reflectioned);
				reflection.transform.position=hit.point;
				if(state==STAYING)
					isHitBat=true;
			}else if(hit.collider.tag=="Earth"){
				if(state==STAYING)
					isHitEarth=true;
				// With no bat hit, the reflection object is moved to a fixed far-off point.
				reflection.transform.position=new Vector3(0,-3000,0);
			}
		}else{
			reflection.transform.position=new Vector3(0,-3000,0);
		}

		Vector3 Vec=prePoint-transform.position;
		lazer.transform.rotation=Quaternion.LookRotation(Vec);
		// Lifetime grows with beam length: a 2000-unit beam gets 1 second.
		lazer.transform.Find("Beam").GetComponent<ParticleSystem>().startLifetime=Vec.magnitude*0.0005f;

		switch(state){
		case APPEARING:
			pTimer+=Time.fixedDeltaTime;
			if(0.5f<pTimer){
				gSoundMachine.PlayLoop(Loop_Lazer);
				state=STAYING;
			}
			break;

		case STAYING:
			int maskOfEnemy=LayerMask.GetMask("Enemy");
			bool hitLazerToEnemy=Physics.Linecast(pos,prePoint,out hit,maskOfEnemy);
			if(hitLazerToEnemy){	// 他の敵へのレイキャスト
				if(hit.collider.tag=="Enemy"){
					CS_Enemy tEnemy=hit.transform.gameObject.GetComponent<CS_Enemy>();
					// The enemy that fired this laser, registered through RegistRock, is never hit
					// by its own direct beam.
					if(tEnemy!=pEnemy){
						if(tEnemy.state!=CS_Enemy.DYING){
							tEnemy.TorpedoHit(hP,false);
						}
					}
				}
			}
			if(isHitBat){	// ホームベースからのレイキャスト
				hitLazerToEnemy=Physics.Raycast(prePoint,reflectioned,out hit,Mathf.Infinity,maskOfEnemy);
				if(hitLazerToEnemy){	// 他の敵へのレイキャスト
					if(hit.collider.tag=="Enemy"){
						CS_Enemy tEnemy=hit.transform.gameObject.GetComponent<CS_Enemy>();
						if(tEnemy.state!=CS_Enemy.DYING){
							tEnemy.TorpedoHit(reflectioned,false);
						}
					}else if(hit.collider.tag=="Planet"){
						isHitPlanet=true;
					}
				}
			}
			break;

		case DISAPPEARING:
			pTimer+=Time.fixedDeltaTime;
			if(1.0f<pTimer){
				if(gPlanet!=null)gPlanet.pLazer=null;
				if(pRock!=null)pRock.pLazer=null;
				Destroy(gameObject);
			}
			break;
		}

		// Sent every step, so a false clears the target once the beam leaves it or stops STAYING.
		gBat.LazerHit(isHitBat);
		gEarth.LazerHit(isHitEarth,prePoint);
		// hit holds the result of whichever cast ran last this step, which is the reflected cast
		// when the bat was hit.
		if(gPlanet!=null)gPlanet.LazerHit(isHitPlanet,hit.point);

	}

	public void Disappear(){
		Animator animator=GetComponent<Animator>();
		animator.CrossFade("Lazer_end",0.1f);
		gSoundMachine.StopLoop();
		pTimer=0;
		state=DISAPPEARING;
	}

	void OnDestroy()
	{
		SE_Charge=null;
		Loop_Lazer=null;
	}
}
