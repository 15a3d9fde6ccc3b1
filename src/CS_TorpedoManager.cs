/*
 * Spawns torpedoes, rocks, a moon and rock shards from prefabs, and keeps each kind in its own
 * list so that a spawned object's number matches its list index. Each Make method instantiates an
 * object, appends it through an AddTo helper, and passes the returned index into the object's
 * Fire, Init or InitAsMoon. The Remove methods delete one entry and call ReNumber on every
 * remaining object so that numbers keep matching indices. The Clear methods Erase the objects and
 * null the lists, and Reset then builds empty lists. Start must fetch the game manager before
 * MakeTorpedo runs, because that method reads its gameState.
 */
using UnityEngine;
using System.Collections.Generic; 	// 以下追加

public class CS_TorpedoManager : MonoBehaviour {

	/// <summary>
	/// Used when MakeTorpedo is called without thePlanet; when thePlanet is set, one of the two
	/// planet prefabs is picked at even odds.
	/// </summary>
	public GameObject Pf_torpedo;
	public GameObject Pf_torpedo_planet_0;
	public GameObject Pf_torpedo_planet_1;
	/// <summary>
	/// The three rock prefabs and the three shard prefabs are each picked with roughly equal odds,
	/// by splitting Random.value at 0.33 and 0.66.
	/// </summary>
	public GameObject Pf_rock_0;
	public GameObject Pf_rock_1;
	public GameObject Pf_rock_2;

	public GameObject Pf_rockShard_0;
	public GameObject Pf_rockShard_1;
	public GameObject Pf_rockShard_2;

	public GameObject Pf_Smokescreen;
	public GameObject Pf_LazerSphere;
	public GameObject Pf_Moon;
	
	public GameObject Obj_gameManager;
	/// <summary>
	/// The indices of these lists are the numbers handed to spawned objects; the lists are null
	/// between a Clear call and the Reset that follows it.
	/// </summary>
	[HideInInspector] public List<GameObject> pTorpedoList;
	[HideInInspector] public List<GameObject> pRockList;
	[HideInInspector] public List<GameObject> pRockShardList;
	
	private CS_GameManager gGameManager;
	// Use this for initialization
	void Start () {
		// gGameManager is set before Reset runs. The lists start null, so the Clear calls inside
		// Reset go straight to unloading assets.
		gGameManager = Obj_gameManager.GetComponent<CS_GameManager>();
		Reset();

	}

	/// <summary>
	/// Clears before allocating. Each Clear method nulls its list, so the new empty List assigned
	/// right after it is what the Add helpers and Remove methods use next.
	/// </summary>
	public void Reset(){
		ClearTorpedoList();
		pTorpedoList = new List<GameObject>();
		ClearRockList();
		pRockList = new List<GameObject>();
		ClearRockShardList();
		pRockShardList = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MakeTorpedo(Collider theAvoidCollider, Vector3 thePosition, int theSpeed, int theKind, bool thePlanet = false){	// 内部：何番何番目

		// Outside the PLAYING and PHASE_START states, nothing is spawned and no list entry is
		// added.
		if(gGameManager.gameState == "PLAYING" || gGameManager.gameState == "PHASE_START"){
			
			GameObject theObject;
			
			// 魚雷のプレハブを探してセット
			if(thePlanet){
				if(Random.value < 0.5f){
					theObject = Instantiate(Pf_torpedo_planet_0);
				}else{
					theObject = Instantiate(Pf_torpedo_planet_1);
				}
			}else{
			 	theObject = Instantiate(Pf_torpedo);
			}
			
			// Appending before Fire lets the torpedo receive its own index; for example, with two
			// torpedoes alive, the new one gets 2.
			int thisNum = AddToTorpedoList(theObject);	// 「自分はこの番号だよ」と自分で受け取る

			// 魚雷の誕生地点をセットする
			CS_Torpedo thisSelf = theObject.GetComponent<CS_Torpedo>();
			thisSelf.Fire(theAvoidCollider, thePosition, this, thisNum, theSpeed, theKind, thePlanet);
			
			
		}
	}

	/// <summary>
	/// theKind 0 picks one of three rock prefabs, 1 a smokescreen and 2 a laser sphere. Any other
	/// value spawns a smokescreen but still passes the unchanged theKind to Init. The CS_Rock is
	/// returned so the caller keeps a handle to it.
	/// </summary>
	public CS_Rock MakeRock(CS_Enemy theEnemy, int theKind){	// 内部：何番何番目 theKind・・・岩石か煙幕か

		GameObject theObject;
		
		switch (theKind) {
			case 0:	// 小岩
				float probability = Random.value;
				if(probability <= 0.33f){
					theObject = Instantiate(Pf_rock_0);
				}else if(probability <= 0.66f){
					theObject = Instantiate(Pf_rock_1);
				}else{
					theObject = Instantiate(Pf_rock_2);
				}
				break;
			case 1:	// 煙幕
				theObject = Instantiate(Pf_Smokescreen);
				break;
			case 2:	// レーザー砲
				theObject = Instantiate(Pf_LazerSphere);
				break;
			default:
				theObject = Instantiate(Pf_Smokescreen);
				break;
		}

		
		// All three kinds share pRockList with MakeMoon, so their numbers come from one index
		// space.
		int thisNum = AddToRockList(theObject);	// 「自分はこの番号だよ」と自分で受け取る

		// 岩石の管理クラス
		CS_Rock thisSelf = theObject.GetComponent<CS_Rock>();
		thisSelf.Init(thisNum, theEnemy, theKind);
		
		return thisSelf;

	}

	public void MakeMoon(Collider theAvoidCollider, Vector3 thePosition){	// 内部：何番何番目

		// z is forced to 0 before instantiation, so the moon spawns on the z = 0 plane whatever z
		// the caller passed.
		thePosition.z = 0;	// 地球を召喚するときは、確実に2D平面の奥に置いとかないとな！

		GameObject theObject = Instantiate(Pf_Moon, thePosition, Quaternion.identity);

		int thisNum = AddToRockList(theObject);	// 「E自分はこの番号だよ」と自分で受け取る

		// 衛星の管理クラス
		CS_Rock thisSelf = theObject.GetComponent<CS_Rock>();
		thisSelf.InitAsMoon(thisNum, theAvoidCollider);
		
	}

	/// <summary>
	/// Spawns three shards from one point: one along the chosen direction and two turned by +20 and
	/// -20 degrees. Speed is the input magnitude, raised to at least 300. With theEarth the
	/// direction is straight up at 700; otherwise it is the Bat's reflection of the incoming
	/// direction. Each velocity is direction times speed times 50, so a speed of 300 gives a
	/// magnitude of 15000.
	/// </summary>
	public void MakeRockShard(Vector3 thePosition, Vector3 theVelocity, bool theEarth){	// 内部：何番何番目

		float speed = theVelocity.magnitude;
		Vector3 direction = theVelocity.normalized;
		
		if(speed < 300){
			speed = 300;
		}
		
		if(theEarth){
			direction = Vector3.up;
			speed = 700;
		}else{
			direction = GameObject.Find("Bat").GetComponent<CS_Bat>().GetReflection(direction);
		}
		
		// ｛parameter｝　speed	射出速度
		// 				direction	射出方向
		
		
		float sin,cos;
		// nx and ny are read after the direction was replaced, so the rotations turn the reflected
		// or upward direction.
		float nx = direction.x;
		float ny = direction.y;
		float turn, turnY;
		Vector3 velocity;
		
		
		// 直進
		velocity = direction * speed * 50;
		
		int thisNum;
		GameObject theObject;

		float probability = Random.value;
		if(probability <= 0.33f){
			theObject = Instantiate(Pf_rockShard_0);
		}else if(probability <= 0.66f){
			theObject = Instantiate(Pf_rockShard_1);
		}else{
			theObject = Instantiate(Pf_rockShard_2);
		}
		
		thisNum = AddToRockShardList(theObject);	// 「自分はこの番号だよ」と自分で受け取る

		CS_RockShard thisSelf = theObject.GetComponent<CS_RockShard>();
		thisSelf.Init(thisNum, thePosition, velocity);
		
		// +20度
		sin = Mathf.Sin(20f/180f * Mathf.PI);
		cos = Mathf.Cos(20f/180f * Mathf.PI);
		turn = cos * nx - sin * ny;
		turnY = sin * nx + cos * ny;
		velocity = new Vector3(turn, turnY, 0f);
		velocity = velocity * speed * 50;

		probability = Random.value;
		if(probability <= 0.33f){
			theObject = Instantiate(Pf_rockShard_0);
		}else if(probability <= 0.66f){
			theObject = Instantiate(Pf_rockShard_1);
		}else{
			theObject = Instantiate(Pf_rockShard_2);
		}

		thisNum = AddToRockShardList(theObject);	// 「自分はこの番号だよ」と自分で受け取る

		thisSelf = theObject.GetComponent<CS_RockShard>();
		thisSelf.Init(thisNum, thePosition, velocity);
		
		// -20度
		sin = Mathf.Sin(-20f/180f * Mathf.PI);
		cos = Mathf.Cos(-20f/180f * Mathf.PI);
		turn = cos * nx - sin * ny;
		turnY = sin * nx + cos * ny;
		velocity = new Vector3(turn, turnY, 0f);
		velocity = velocity * speed * 50;

		probability = Random.value;
		if(probability <= 0.33f){
			theObject = Instantiate(Pf_rockShard_0);
		}else if(probability <= 0.66f){
			theObject = Instantiate(Pf_rockShard_1);
		}else{
			theObject = Instantiate(Pf_rockShard_2);
		}

		thisNum = AddToRockShardList(theObject);	// 「自分はこの番号だよ」と自分で受け取る

		thisSelf = theObject.GetComponent<CS_RockShard>();
		thisSelf.Init(thisNum, thePosition, velocity);
	}

	/// <summary>
	/// Each Add helper returns Count - 1 after appending, which is the new object's index; it
	/// throws if the list is null, as happens after a Clear without a Reset.
	/// </summary>
	private int AddToTorpedoList(GameObject theTorpedoObject){						// 魚雷リストに自分が実在している事を知らせる
		pTorpedoList.Add(theTorpedoObject);
		return pTorpedoList.Count - 1;
	}
	private int AddToRockList(GameObject theRockObject){							// 岩石リストに自分が実在している事を知らせる
		pRockList.Add(theRockObject);
		return pRockList.Count - 1;
	}
	private int AddToRockShardList(GameObject theRockShardObject){					// 破片リストに自分が実在している事を知らせる
		pRockShardList.Add(theRockShardObject);
		return pRockShardList.Count - 1;
	}

	/// <summary>
	/// Removing an entry shifts later entries down by one, so each remaining torpedo is renumbered
	/// to its new index; removing 1 from [0,1,2] turns the old 2 into 1. An out-of-range index
	/// makes RemoveAt throw before any renumbering.
	/// </summary>
	public void RemoveFromTorpedoList(int theIndex){	// このindexは、指定された魚雷の番号
		
		pTorpedoList.RemoveAt(theIndex);	// 指定した番号のオブジェクトを消す
		
		for(int i = 0; i < pTorpedoList.Count; i++){
			GameObject thisTorpedo = pTorpedoList[i];
			CS_Torpedo anotherTorpedo = thisTorpedo.GetComponent<CS_Torpedo>();
			anotherTorpedo.ReNumber(i);	// 一つずつ番号を詰めていくだけ
		}
	}

	public void RemoveFromRockList(int theIndex){	// このindexは、指定された岩石の番号
		
		// An index at or past Count only prints a message and removes nothing, but the loop below
		// still renumbers every rock.
		if(pRockList.Count <= theIndex){
			print("魚雷マネージャ：pRockListの長さが "+pRockList.Count+" なのに、 "+theIndex+" 番を消そうとしている！");
		}else{
			pRockList.RemoveAt(theIndex);	// 指定した番号のオブジェクトを消す
		}
		
		for(int i = 0; i < pRockList.Count; i++){
			GameObject thisRock = pRockList[i];
			CS_Rock anotherRock = thisRock.GetComponent<CS_Rock>();
			anotherRock.ReNumber(i);	// 一つずつ番号を詰めていくだけ
		}

	}
	
	/// <summary>
	/// The same removal and renumbering as the torpedo list, with no range check.
	/// </summary>
	public void RemoveFromRockShardList(int theIndex){	// このindexは、指定された破片の番号
		
		pRockShardList.RemoveAt(theIndex);	// 指定した番号のオブジェクトを消す
		
		for(int i = 0; i < pRockShardList.Count; i++){
			GameObject thisRockShard = pRockShardList[i];
			CS_RockShard anotherRockShard = thisRockShard.GetComponent<CS_RockShard>();
			anotherRockShard.ReNumber(i);	// 一つずつ番号を詰めていくだけ
		}
	}
	
	
	/// <summary>
	/// Walks from the last index to the first, calling Erase on each non-null entry, then drops the
	/// list reference. Resources.UnloadUnusedAssets runs even when the list was already null.
	/// </summary>
	public void ClearTorpedoList(){	// 本体プレハブも全て捨てる
	
		if(pTorpedoList != null){
			if(0 < pTorpedoList.Count){
				for(int i = pTorpedoList.Count - 1; 0 <= i; i--){
					GameObject thisTorpedo = pTorpedoList[i];
					if(thisTorpedo != null){
						CS_Torpedo torpedo = thisTorpedo.GetComponent<CS_Torpedo>();
						torpedo.Erase();
					}
				}
			}
			pTorpedoList = null;
		}
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// The same teardown for rocks and the moon, which share this list.
	/// </summary>
	public void ClearRockList(){	// 本体プレハブも全て捨てる
	
		if(pRockList != null){
			if(0 < pRockList.Count){
				for(int i = pRockList.Count - 1; 0 <= i; i--){
					GameObject thisRock = pRockList[i];
					if(thisRock != null){
						CS_Rock rock = thisRock.GetComponent<CS_Rock>();
						rock.Erase();
					}
				}
			}
			pRockList = null;
		}
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// The same teardown for shards.
	/// </summary>
	public void ClearRockShardList(){	// 本体プレハブも全て捨てる
	
		if(pRockShardList != null){
			if(0 < pRockShardList.Count){
				for(int i = pRockShardList.Count - 1; 0 <= i; i--){
					GameObject thisRockShard = pRockShardList[i];
					if(thisRockShard != null){
						CS_RockShard rockShard = thisRockShard.GetComponent<CS_RockShard>();
						rockShard.Erase();
					}
				}
			}
			pRockShardList = null;
		}
		Resources.UnloadUnusedAssets();
	}
	
	
}
