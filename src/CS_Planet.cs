/*
 * Drives a boss planet through integer states. Init sets life and colour and starts the descent.
 * FixedUpdate then advances the current state on each physics step, and SetState resets the timers
 * that a new state needs. Outside code shoots through Fire, FireLazer and FireMoon, and deals
 * damage through BatHit, EarthHit and LazerHit, which call Damage; at life 0, Damage switches the
 * planet to DYING or LEAVING. A laser takes two steps: FireLazer only picks a muzzle index, and
 * the STAYING_B or STAYING_D update spawns the laser and later dismisses it.
 */
using UnityEngine;

public class CS_Planet : MonoBehaviour
{
	/// <summary>
	/// Starting life for levels 0, 1 and 2. Only level 2 checks life against the LIFEBORDER_2
	/// values to move between attack phases.
	/// </summary>
	public const int DEFAULTLIFE_0 = 15;
	public const int DEFAULTLIFE_1 = 40;
	public const int DEFAULTLIFE_2 = 85;
	public const int LIFEBORDER_2A = 70;
	public const int LIFEBORDER_2B = 50;
	public const int LIFEBORDER_2C = 40;
	public const int LIFEBORDER_2D = 20;
	/// <summary>
	/// Height where the descent stops; ROTATING_B and ROTATING_C also clamp their climb to 1300.
	/// </summary>
	public const int DESTINATIONY = 1300;
	/// <summary>
	/// Distance from the centre at which dying explosions are placed.
	/// </summary>
	public const float RADIUS = 600.0f;
	/// <summary>
	/// State codes kept in state; they mean something only through SetState and the switch in
	/// FixedUpdate.
	/// </summary>
	public const int APPEARING = 0;
	public const int LEAVING = 1;
	public const int STAYING_A= 2;
	public const int ROTATING_A = 3;
	public const int STAYING_B = 4;
	public const int APPROACHING = 5;
	public const int REPELLED = 6;
	public const int ROTATING_B = 7;
	public const int ROTATING_C = 8;
	public const int CHARGING = 9;
	public const int STAYING_C = 10;
	public const int ROTATING_D = 11;
	public const int STAYING_D = 12;
	public const int DYING = 13;
	public const int EXPLODE = 14;
	public const int TAMASPEED_0 = 80000;


	public AudioClip SE_people;
	public AudioClip SE_charge;
	public GameObject Pf_Lazer;

	private CS_SoundMachine gSoundMachine;
	private CS_EnemyManager gEnemyManager;
	private Rigidbody pRigidbody;
	private Collider pCollider;
	private GameObject[] muzzles;
	private GameObject lazerRoot;
	private GameObject[] lazerMuzzles;
	[HideInInspector]
	public CS_Lazer pLazer;

	[HideInInspector]
	public int level;
	[HideInInspector]
	public int life;
	[HideInInspector]
	public int defaultLife;
	[HideInInspector]
	public int state;
	/// <summary>
	/// Index into lazerMuzzles of the muzzle that spawns the next laser, or -1 when none is chosen.
	/// </summary>
	private int pLazerMuzzleIndex;
	private float pSlerpTimer;			//惑星の回転時間を計る変数
	/// <summary>
	/// Shared by the CHARGING wait, LazerHit's hit timing and the DYING blast interval.
	/// </summary>
	private float pLazerTimer;			//タマ発射間隔を計る変数
	private Color pColor0;
	private Color pColor1;
	private Color pColor2;


	void Awake ()
	{
		pRigidbody = GetComponent<Rigidbody>();
		gSoundMachine = GameObject.FindWithTag ("SoundMachine").GetComponent<CS_SoundMachine>();
		gEnemyManager = GameObject.Find ("EnemyManager").GetComponent<CS_EnemyManager>();

		pCollider = this.transform.Find ("ColliderObj").gameObject.GetComponent<Collider> ();

		// Acos(0.25) is about 75.5 degrees once converted from radians; both holes are tilted by
		// this angle about x.
		float theta = Mathf.Acos (0.25f);	//回転
		theta = theta / Mathf.PI * 180;
		muzzles = new GameObject[2];
		muzzles [0] = this.transform.Find ("muzzle_0").gameObject;
		muzzles [1] = this.transform.Find ("muzzle_1").gameObject;
		muzzles [0].transform.Find ("hole_xroot").Rotate (theta, 0.0f, 0.0f);
		muzzles [1].transform.Find ("hole_xroot").Rotate (theta, 0.0f, 0.0f);

		lazerRoot = this.transform.Find ("lazerRoot").gameObject;
		// One muzzle per pole: 12 poles, indices 0 to 11.
		lazerMuzzles = new GameObject[12];
		for (int i = 0; i < 12; i++) {
			string thePath = "lazerPole_" + i + "/root/muzzle";
			lazerMuzzles[i] = lazerRoot.transform.Find (thePath).gameObject;
			if (lazerMuzzles[i] == null) {
				print ("惑星：レーザー砲台が見つからない。おっかしいよー");
			}
		}
		// -1 means no laser muzzle is chosen yet.
		pLazerMuzzleIndex = -1;



		// Tints for full life (pColor0), half life (pColor1) and no life (pColor2); SetColorByLife
		// blends between them.
		pColor0 = new Color (95.0f / 256.0f, 95.0f / 256.0f, 95.0f / 256.0f);
		pColor1 = new Color (68.0f / 256.0f, 39.0f / 256.0f, 53.0f / 256.0f);
		pColor2 = new Color (23.0f / 256.0f, 33.0f / 256.0f, 26.0f / 256.0f);

		pLazerTimer = 0.0f;
		// The charge particle stays hidden until CHARGING turns it on.
		this.transform.Find ("shell/spinAxis/hole_particle").gameObject.SetActive (false);

	}

	/// <summary>
	/// Must run before FixedUpdate, because SetColorByLife divides by defaultLife. Levels other
	/// than 0, 1 and 2 leave defaultLife as it was.
	/// </summary>
	public void Init (int theLevel)
	{
		level = theLevel;

		if (level == 0) {
			defaultLife = DEFAULTLIFE_0;
		} else if (level == 1) {
			defaultLife = DEFAULTLIFE_1;
		} else if (level == 2) {
			defaultLife = DEFAULTLIFE_2;
		}
		life = defaultLife;
		SetColorByLife ();

		pSlerpTimer = 0.0f;

		SetState (APPEARING);
	}


	/// <summary>
	/// Holds only one-time setup per state; per-step behaviour is in FixedUpdate. Rotating and
	/// dying states restart pSlerpTimer so their Slerp ratio or blast schedule starts at 0.
	/// STAYING_B and STAYING_D clear the chosen muzzle so FireLazer can pick again.
	/// </summary>
	public void SetState (int theState)
	{
		state = theState;
		switch (state)
		{
			case APPEARING:
			case LEAVING:
				break;
			case STAYING_A:
				break;
			case ROTATING_A:
				pSlerpTimer = 0.0f;
				break;
			case STAYING_B:
				pLazerMuzzleIndex = -1;
				break;

			case ROTATING_B:
				pSlerpTimer = 0.0f;
				break;
			case ROTATING_C:
				pSlerpTimer = 0.0f;
				break;
			case CHARGING:
				this.transform.Find ("shell/spinAxis/hole_particle").gameObject.SetActive (true);
				gSoundMachine.PlaySE (SE_charge);
				// The hatch opens over 5 seconds, while CHARGING waits 7 seconds before firing.
				GetComponent<Animator>().CrossFadeInFixedTime("Planet_shatter_open", 5.0f);
				pLazerTimer = 0.0f;
				break;
			case STAYING_C:
				GetComponent<Animator>().CrossFadeInFixedTime("Planet_shatter_close", 5.0f);
				break;
			case ROTATING_D:
				pSlerpTimer = 0.0f;
				break;
			case STAYING_D:
				pLazerMuzzleIndex = -1;
				break;
			case DYING:
			case EXPLODE:
				pSlerpTimer = 0.0f;
				pLazerTimer = 0.0f;
				break;
		}
	}


	void FixedUpdate ()
	{
		switch (state)
		{
			case APPEARING:
				// Descends at 200 units per second. At y 1300, level 2 starts APPROACHING and the
				// other levels hold in STAYING_A.
				Vector3 thePosition0 = pRigidbody.position + Vector3.down * 200 * Time.fixedDeltaTime;
				pRigidbody.MovePosition (thePosition0);
				if (pRigidbody.position.y <= DESTINATIONY)
				{
					if (level == 2) {
						SetState (APPROACHING);
					} else {
						SetState (STAYING_A);
					}
				}	
				break;

			case APPROACHING:						//下降したところで跳ね返された（主人公じゃない）
				// Keeps descending without a stop until BatHit or EarthHit repels it.
				thePosition0 = pRigidbody.position + Vector3.down * 200 * Time.fixedDeltaTime;
				pRigidbody.MovePosition (thePosition0);
				break;
			case REPELLED:						//上に吹っ飛ばされて止まった（主人公じゃない）
				// Waits until the push from a hit slows below 10, then goes back to kinematic
				// control. With life 70 or less it turns to shoot; otherwise it approaches again.
				if (pRigidbody.velocity.magnitude < 10.0f) {
					pRigidbody.isKinematic = true;
					if (life <= LIFEBORDER_2A) {
						SetState (ROTATING_B);
					} else {
						SetState (APPROACHING);
					}
				}
				break;
			case STAYING_A:							//定位置でゾウを撒き散らす
				// Level 0 never leaves this state here; level 1 starts turning after losing its
				// first life point.
				if (level == 0) {
				} else if (level == 1) {
					if (life < defaultLife) {
						SetState (ROTATING_A);
					}
				}
				break;

			case ROTATING_A:							//下を向く
				Quaternion theFromQuaternion = Quaternion.Euler (0.0f, 0.0f, 0.0f);
				// The target pitch is -75.5 - 45, about -120.5 degrees, reached when the ratio
				// hits 1 after 30 seconds. Slerp clamps the ratio, so any extra time holds the end
				// pose.
				float theta = Mathf.Acos (0.25f);
				theta = -theta / Mathf.PI * 180;
				theta -= 45;
				Quaternion theToQuaternion = Quaternion.Euler (theta, 0.0f, 0.0f);
				pSlerpTimer += Time.fixedDeltaTime;
				float theRatio = pSlerpTimer / 30.0f;
				pRigidbody.MoveRotation (Quaternion.Slerp (theFromQuaternion, theToQuaternion, theRatio));
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * -5.0f, 0);
				if (1.0f <= theRatio) {
					SetState (STAYING_B); 
				}
				break;
			case ROTATING_B:							//早く下を向く
				// Makes the same turn as ROTATING_A in 10 seconds. lazerRoot spins at -15 and at
				// -5 degrees per second here, -20 in total.
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * -15.0f, 0);
				theFromQuaternion = Quaternion.Euler (0.0f, 0.0f, 0.0f);
				theta = Mathf.Acos (0.25f);
				theta = -theta / Mathf.PI * 180;
				theta -= 45;
				theToQuaternion = Quaternion.Euler (theta, 0.0f, 0.0f);
				pSlerpTimer += Time.fixedDeltaTime;
				theRatio = pSlerpTimer / 10.0f;
				pRigidbody.MoveRotation (Quaternion.Slerp (theFromQuaternion, theToQuaternion, theRatio));
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * -5.0f, 0);
				if (1.0f <= theRatio) {
					SetState (STAYING_B);
				}
				// Climbs back toward 1300 at 100 units per second. With a 0.02 s step, y 1299
				// would become 1301, which is clamped to 1300.
				if (pRigidbody.position.y < 1300) {
					Vector3 thePosition1 = pRigidbody.position + Vector3.up * 100 * Time.fixedDeltaTime;
					if (1300.0f < thePosition1.y) {
						thePosition1.y = 1300;
					}
					pRigidbody.MovePosition (thePosition1);
				}
				break;
			case STAYING_B:							//下を向いて撃ちまくる
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * -15.0f, 0);
				// With no live laser, level 2 at life 50 or less moves on to ROTATING_C. Otherwise
				// a muzzle picked by FireLazer spawns a laser once it is past z -50, parented so
				// the laser turns with the pole.
				if (pLazer == null) {
					if (level == 2 && life <= LIFEBORDER_2B) {
						SetState (ROTATING_C);
					} else if (0 <= pLazerMuzzleIndex) {
						if (-50.0f < lazerMuzzles [pLazerMuzzleIndex].transform.position.z) {
							GameObject theLazerObj = Instantiate (Pf_Lazer, lazerMuzzles [pLazerMuzzleIndex].transform.position, Quaternion.identity);
							theLazerObj.transform.SetParent (lazerMuzzles [pLazerMuzzleIndex].transform);
							pLazer = theLazerObj.GetComponent<CS_Lazer> ();
							pLazer.RegistPlanet (this);
						}
					}
				} else {												//発射したレーザーが消えるのを待つ
					if (pLazer.state != CS_Lazer.DISAPPEARING)					//レーザーが消えていたら下から出るようにする
					{
						// Once the spinning muzzle passes x 200, the laser is dismissed and the
						// index cleared. pLazer compares equal to null again only after that
						// object is destroyed.
						if (200.0f < lazerMuzzles [pLazerMuzzleIndex].transform.position.x) {
							pLazerMuzzleIndex = -1;
							pLazer.Disappear ();
						}
					}
				}
				break;

			case ROTATING_C:
				// Turns from the downward pose to -166 degrees in 5 seconds, then starts charging.
				theta = Mathf.Acos (0.25f);
				theta = -theta / Mathf.PI * 180;
				theta -= 45;
				theFromQuaternion = Quaternion.Euler (theta, 0.0f, 0.0f);
				theToQuaternion = Quaternion.Euler (-166, 0.0f, 0.0f);
				pSlerpTimer += Time.fixedDeltaTime;
				theRatio = pSlerpTimer / 5.0f;
				pRigidbody.MoveRotation (Quaternion.Slerp (theFromQuaternion, theToQuaternion, theRatio));
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * -5.0f, 0);
				if (1.0f <= theRatio) {
					SetState (CHARGING);
				}
				if (pRigidbody.position.y < 1300) {
					Vector3 thePosition1 = pRigidbody.position + Vector3.up * 100 * Time.fixedDeltaTime;
					if (1300.0f < thePosition1.y) {
						thePosition1.y = 1300;
					}
					pRigidbody.MovePosition (thePosition1);
				}
				break;

			case CHARGING:							//ハッチが開くのを待ってから撃つ
				// 0.25 * 28 is 7 seconds. The shot keeps waiting after that for as long as the
				// game state is not PLAYING.
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * -50.0f, 0);
				pLazerTimer += Time.fixedDeltaTime;
				if (0.25f * 28 <= pLazerTimer && GameObject.Find ("GameManager").GetComponent<CS_GameManager> ().gameState == "PLAYING") {
					FireMoon ();
					SetState (STAYING_C);
				}
				break;
			case STAYING_C:							//惑星が元に戻って待つ
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * -5.0f, 0);
				// At level 2, life 21 to 40 turns back down through ROTATING_D; life above 40 or
				// at most 20 stays here.
				if (level == 2) {
					if (life <= LIFEBORDER_2D) {
					} else if (life <= LIFEBORDER_2C) {
						SetState (ROTATING_D);
					}
				}
				break;
			case ROTATING_D:
				// Reverses ROTATING_C back to the downward pose in 5 seconds, with lazerRoot
				// turning the other way.
				theFromQuaternion = Quaternion.Euler (-166, 0.0f, 0.0f);
				theta = Mathf.Acos (0.25f);
				theta = -theta / Mathf.PI * 180;
				theta -= 45;
				theToQuaternion = Quaternion.Euler (theta, 0.0f, 0.0f);
				pSlerpTimer += Time.fixedDeltaTime;
				theRatio = pSlerpTimer / 5.0f;
				pRigidbody.MoveRotation (Quaternion.Slerp (theFromQuaternion, theToQuaternion, theRatio));
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * 5.0f, 0);
				if (1.0f <= theRatio) {
					SetState (STAYING_D); 
				}
				break;

			case STAYING_D:							//上を向いて撃て
				// Mirrors STAYING_B with the spin reversed and the dismiss line at x -200. At
				// level 2, life 20 or less returns to ROTATING_C for another charge.
				lazerRoot.transform.Rotate (0, Time.fixedDeltaTime * 15.0f, 0);
				if (pLazer == null) {
					if (level == 2 && life <= LIFEBORDER_2D) {
						SetState (ROTATING_C);
					} else if (0 <= pLazerMuzzleIndex) {
						if (-50.0f < lazerMuzzles [pLazerMuzzleIndex].transform.position.z) {
							GameObject theLazerObj = Instantiate (Pf_Lazer, lazerMuzzles [pLazerMuzzleIndex].transform.position, Quaternion.identity);
							theLazerObj.transform.SetParent (lazerMuzzles [pLazerMuzzleIndex].transform);
							pLazer = theLazerObj.GetComponent<CS_Lazer> ();
							pLazer.RegistPlanet (this);
						}
					}
				} else {												//発射したレーザーが消えるのを待つ
					if (pLazer.state != CS_Lazer.DISAPPEARING)					//レーザーが消えていたら下から出るようにする
					{
						if (lazerMuzzles [pLazerMuzzleIndex].transform.position.x < -200.0f) {
							pLazerMuzzleIndex = -1;
							pLazer.Disappear ();
						}
					}
				}
				break;
			case LEAVING:
				// Tumbles and climbs at 200 units per second; no state follows from here.
				transform.Rotate (Time.fixedDeltaTime * -30.0f, 0, 0);
				Vector3 thePosition2 = pRigidbody.position + Vector3.up * 200 * Time.fixedDeltaTime;
				pRigidbody.MovePosition (thePosition2);
				break;

			case DYING:
				// pSlerpTimer counts the time since dying began, and pLazerTimer the time since
				// the last blast. A blast comes every 0.5 s up to 2.4 s, every 0.3 s up to 4.8 s,
				// every 0.15 s up to 7.2 s, then every 0.1 s.
				bool doMakeExplosion = false;
				pSlerpTimer += Time.fixedDeltaTime;
				pLazerTimer += Time.fixedDeltaTime;
				if (pSlerpTimer <= 2.4f) {
					if (0.5f <= pLazerTimer) {
						pLazerTimer = 0.0f;
						doMakeExplosion = true;
					}
				} else if (pSlerpTimer <= 2.4f * 2) {
					if (0.3f <= pLazerTimer) {
						pLazerTimer = 0.0f;
						doMakeExplosion = true;
					}
				} else if (pSlerpTimer <= 2.4f * 3) {
					if (0.15f <= pLazerTimer) {
						pLazerTimer = 0.0f;
						doMakeExplosion = true;
					}
				} else {
					if (0.1f <= pLazerTimer) {
						pLazerTimer = 0.0f;
						doMakeExplosion = true;
					}
				}
				// The timers keep running during ENDING_5, but no blasts are made then.
				if (GameObject.Find ("GameManager").GetComponent<CS_GameManager> ().gameState != "ENDING_5") {	
					if (doMakeExplosion) {
						Vector3 thePos = Random.onUnitSphere * RADIUS;
						thePos += transform.position;
						GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ().MakeExplosion (3, thePos, 1.0f);
					}
				}
				break;

			case EXPLODE:
				pSlerpTimer += Time.fixedDeltaTime;
				// After 2 seconds, pending blasts are cleared, one MakeExplosion call with 20
				// instead of 3 is made at the centre, and the planet is erased.
				if (2.0f <= pSlerpTimer) {
					GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ().ClearExplosionList ();
					GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ().MakeExplosion (20, transform.position, 1);
					Erase ();
				}
				break;

		}
	}

	/// <summary>
	/// Tries muzzle 0 first, then muzzle 1. The chosen hole is turned to a random z angle from 135
	/// to 225 degrees. Returns false when both holes are still busy.
	/// </summary>
	public bool Fire (int theSpeed, int theKind)
	{
		bool a_fired = true;
		if (muzzles [0].GetComponent<CS_PlanetHole> ().ready) {
			muzzles [0].transform.eulerAngles = new Vector3 (0.0f, 0.0f, Random.value * 90 + 135);
			muzzles [0].GetComponent<CS_PlanetHole> ().Fire (pCollider, theSpeed, theKind);
		} else if (muzzles [1].GetComponent<CS_PlanetHole> ().ready) {
			muzzles [1].transform.eulerAngles = new Vector3 (0.0f, 0.0f, Random.value * 90 + 135);
			muzzles [1].GetComponent<CS_PlanetHole> ().Fire (pCollider, theSpeed, theKind);
		} else {
			a_fired = false;
		}
		return a_fired;
	}

	public bool FireLazer ()
	{
		bool a_shot = false;
		// Does nothing while a muzzle is chosen or a laser is alive, and acts only in STAYING_B or
		// STAYING_D. The result tells the caller whether a shot was queued.
		if (pLazerMuzzleIndex < 0 && pLazer == null) {
			
			if (state == STAYING_B) {
				//最も高いとこにあるレーザー銃台を見つける
				int theLoc_index = 10000;
				for (int i = 0; i < lazerMuzzles.Length; i++) {
					if (-50.0f < lazerMuzzles [i].transform.position.z) {
						if (theLoc_index == 10000) {
							theLoc_index = i;
						} else {
							if (lazerMuzzles [i].transform.position.x < lazerMuzzles [theLoc_index].transform.position.x) {
								theLoc_index = i;
							}
						}
					}
				}
				if (theLoc_index != 10000) {
					// Takes the muzzle after the one with the smallest x, wrapping around: if
					// muzzle 11 has the smallest x, index 0 is chosen.
					theLoc_index++;
					if (lazerMuzzles.Length <= theLoc_index) {
						theLoc_index -= lazerMuzzles.Length;
					}
					pLazerMuzzleIndex = theLoc_index;
					a_shot = true;
				}
			} else if (state == STAYING_D) {
				//最も低いとこにあるレーザー銃台を見つける
				int theLoc_index = 10000;
				for (int i = lazerMuzzles.Length - 1; 0 <= i; i--) {
					if (-50.0f < lazerMuzzles [i].transform.position.z) {
						if (theLoc_index == 10000) {
							theLoc_index = i;
						} else {
							if (lazerMuzzles [theLoc_index].transform.position.x < lazerMuzzles [i].transform.position.x) {
								theLoc_index = i;
							}
						}
					}
				}
				if (theLoc_index != 10000) {
					// Mirror for STAYING_D: takes the muzzle before the one with the largest x, so
					// 0 wraps to 11.
					theLoc_index--;
					if (theLoc_index < 0) {
						theLoc_index += lazerMuzzles.Length;
					}
					pLazerMuzzleIndex = theLoc_index;
					a_shot = true;
				} else {
					print ("みつかりませんでしたぁ");
				}
			}
		}
		return a_shot;
	}


	public void FireMoon ()
	{
		GameObject.Find ("TorpedoManager").GetComponent<CS_TorpedoManager> ().MakeMoon (pCollider, transform.position);
	}





	/// <summary>
	/// Hit time adds up across calls while theHit is true. Past 0.4 s, it costs one life point,
	/// makes a blast at the hit point and restarts the count.
	/// </summary>
	public void LazerHit (bool theHit, Vector3 thePoint)
	{
		if (theHit) {
			pLazerTimer += Time.fixedDeltaTime;
			if (0.4f < pLazerTimer) {
				pLazerTimer = 0.0f;
				GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ().MakeExplosion (3,thePoint, 1.0f);
				Damage ();
			}
		}
	}


	/// <summary>
	/// Costs one life point. A planet that survives is thrown upward at 5000 units per second with
	/// z position and rotation frozen, and REPELLED waits for it to slow down.
	/// </summary>
	public void BatHit ()
	{

		Damage ();
		// A hit that ends its life leaves the dying or leaving state that Damage set.
		if (0 < life) {
			SetState (REPELLED);
			pRigidbody.isKinematic = false;
			pRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			pRigidbody.AddForce (Vector3.up * 5000, ForceMode.VelocityChange); 
		}
		GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ().MakeExplosion (3, new Vector3 (0.0f, 0.0f, 0.0f), 1.0f);
	}

	/// <summary>
	/// Works like BatHit, with a weaker 3000 push and the blast placed at z 150.
	/// </summary>
	public void EarthHit ()
	{

		Damage ();

		//ぶっ飛ぶ
		if (0 < life) {
			SetState (REPELLED);
			pRigidbody.isKinematic = false;
			pRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			pRigidbody.AddForce (Vector3.up * 3000, ForceMode.VelocityChange); 
		}

		GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ().MakeExplosion (3, new Vector3 (0.0f, 0.0f, 150.0f), 1.0f);
	}


	/// <summary>
	/// The sound plays on every hit, but life drops only while the game state is PLAYING. At 0, the
	/// game manager is told, level 2 starts DYING and the other levels LEAVING, and any live laser
	/// is dismissed.
	/// </summary>
	public void Damage ()
	{
		gSoundMachine.PlaySE (SE_people);
		if (GameObject.Find ("GameManager").GetComponent<CS_GameManager> ().gameState == "PLAYING") {
			life--;
			SetColorByLife ();
			if (life <= 0) {
				life = 0;

				GameObject.Find ("GameManager").GetComponent<CS_GameManager> ().PlanetDied ();
				if (level == 2) {
					SetState (DYING);
				} else {
					SetState (LEAVING);
				}
				if (pLazer != null && pLazer.state != CS_Lazer.DISAPPEARING) {
					pLazer.Disappear ();
				}
			}
		}
	}

	/// <summary>
	/// Life above half blends pColor1 toward pColor0, and life below half blends pColor2 toward
	/// pColor1. With defaultLife 40, life 30 gives 0.75, mapped to 0.5 between pColor1 and pColor0;
	/// life 10 gives 0.25, mapped to 0.5 between pColor2 and pColor1.
	/// </summary>
	private void SetColorByLife ()
	{
		float theRatio = (float)life / (float)defaultLife;
		Color theColor = new Color ();
		if (0.5f <= theRatio) {
			theRatio -= 0.5f;
			theRatio *= 2;
			theColor = Color.Lerp (pColor1, pColor0, theRatio);
		} else {
			theRatio *= 2;
			theColor = Color.Lerp (pColor2, pColor1, theRatio);
		}
		this.transform.Find ("shell/spinAxis/thePlanet_v4").GetComponent<Renderer>().material.color = theColor;
	}


	public void Erase ()
	{
		// Clears the enemy manager's planet reference before the object is destroyed.
		gEnemyManager.planet = null;
		this.enabled = false;	// 消えるまでの同じフレームのFixedUpdateで二度爆発しない
		Destroy (this.gameObject);
	}
	void OnDestroy ()
	{
	}
}
