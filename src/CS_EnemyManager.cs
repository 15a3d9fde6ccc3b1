/*
 * Spawns enemies, animals, slots and a planet from prefabs, tracks them, and answers counting and
 * random-pick queries over them. Each Make method instantiates a prefab and appends it through an
 * AddTo method. It then passes the returned index to the object's Init, so the object can later
 * hand that index back to a RemoveFrom method. RemoveFrom compacts the list and renumbers every
 * survivor, which keeps each stored index equal to its list position. During the clear and ending
 * states, FixedUpdate kills one random eligible enemy and one random eligible animal every 0.3
 * seconds. The appear and homing fields hold 0 until SetEnemyZone sets them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class CS_EnemyManager : MonoBehaviour {

	public GameObject		Obj_gameManager;
	public GameObject		Obj_torpedoManager;

	public GameObject		Pf_Enemy_A0;
	public GameObject		Pf_Enemy_A1;
	public GameObject		Pf_Enemy_A2;
	public GameObject		Pf_Enemy_A3;
	public GameObject		Pf_Enemy_B0;
	public GameObject		Pf_Enemy_B1;
	public GameObject		Pf_Enemy_B2;
	public GameObject		Pf_Enemy_C0;
	public GameObject		Pf_Enemy_C1;
	public GameObject		Pf_Enemy_C2;
	public GameObject		Pf_Planet;
	public GameObject		Pf_Animal;
	public GameObject		Pf_Slot;

	public const int		BABYCOLUMN		= 6;
	public const int		POINT_A0		= 10;
	public const int		POINT_A1		= 20;
	public const int		POINT_A2		= 30;
	public const int		POINT_A3		= 50;
	public const int		POINT_B0		= 30;
	public const int		POINT_B1		= 40;
	public const int		POINT_B2		= 50;
	public const int		POINT_C0		= 50;
	public const int		POINT_C1		= 100;
	public const int		POINT_C2		= 150;
	public const int		POINT_ANIMAL_0	= 500;
	public const int		POINT_ANIMAL_1	= 800;
	public const int		POINT_ANIMAL_2	= 300;
	public const int		POINT_ANIMAL_3	= 100;
	public const int		POINT_ANIMAL_4	= 900;
	public const int		POINT_PLANET	= 3000;
	[HideInInspector]
	public List<GameObject> enemyList;
	[HideInInspector]
	public List<GameObject> animalList;
	[HideInInspector]
	public List<GameObject> slotList;
	[HideInInspector]
	public int				appearOkuZ;
	[HideInInspector]
	public int				appearTemaeZ;
	[HideInInspector]
	public int				appearUeY;
	[HideInInspector]
	public float			homingUpperLimit;
	[HideInInspector]
	public float			homingLowerLimit;
	[HideInInspector]
	public CS_Planet		planet;
	private CS_GameManager	gGameManager;
	[HideInInspector]
	public CS_TorpedoManager	gTorpedoManager;
	private float			pTimer_jibaku;
	[HideInInspector]
	public int				babyAnimalRaw;


	void Awake () {
		// Both components come from objects assigned in the Inspector. Reset runs here, in Awake,
		// so the enemy and animal lists exist before any Start or Make call.
		this.gGameManager	= this.Obj_gameManager.GetComponent<CS_GameManager> ();
		this.gTorpedoManager= this.Obj_torpedoManager.GetComponent<CS_TorpedoManager> ();
		this.Reset ();

	} // end of Awake



	void Start () {

	} // end of Start






	// =================================
	// クリーンアップ
	//
	public void Reset () {
		// Each Clear call erases the objects still listed. ClearEnemyList and ClearAnimalList
		// leave their fields null, while ClearSlotList leaves slotList as a list.
		this.ClearEnemyList ();
		this.ClearAnimalList ();
		this.ClearSlotList ();

		// The planet is only referenced through this field, which MakePlanet sets.
		if (this.planet != null) {
			this.planet.Erase ();
		}

		// These fields are null after the two Clear calls above, so they are recreated here before
		// any Make or Get call indexes them.
		this.enemyList	= new List<GameObject>();
		this.animalList	= new List<GameObject>();
		this.pTimer_jibaku	= 0f;

	} // end of Reset






	// =================================
	// 更新
	//
	void FixedUpdate () {

		// Only the clear and ending states do work. STAGE_START and PLAYING just break, and any
		// other state matches no case.
		switch (this.gGameManager.gameState) {

		case "STAGE_START":
		case "PLAYING":
			// ---------------------------------
			// プレイ中
			break;


		case "STAGE_CLEAR_2":
		case "ENDING_1":
		case "ENDING_2":
		case "ENDING_3":
			// ---------------------------------
			// エンディング0
			//
			this.pTimer_jibaku	+= Time.fixedDeltaTime;

			// Fires once per 0.3 s of accumulated fixed time. The timer is zeroed rather than
			// reduced, so any excess over 0.3 is dropped.
			if (0.3f <= this.pTimer_jibaku) {
				this.pTimer_jibaku	= 0f;

				// 宇宙人
				List<int> reservist	= new List<int>();
				// Indices of enemies whose IsDiable returns true are gathered first, so the random
				// pick is made among eligible enemies only.
				for (int i = 0; i < this.enemyList.Count; i++) {
					if (this.enemyList [i].GetComponent<CS_Enemy> ().IsDiable ()) {
						reservist.Add (i);
					}
				}
				// Nothing happens when no enemy is eligible; otherwise exactly one enemy dies per
				// tick.
				if (0 < reservist.Count) {
					// Random.value can be exactly 1, which makes pointer equal Count; the clamp
					// maps that case to the last candidate. Example: with 3 candidates, 0.5 gives
					// floor(1.5) = 1, and 1.0 gives 3, clamped to 2.
					int pointer	= (int)Mathf.Floor (Random.value * reservist.Count);
					if (reservist.Count <= pointer) {
						pointer	= reservist.Count - 1;
					}
					// Turns the candidate position back into an enemyList index.
					pointer	= reservist [pointer];
					this.enemyList [pointer].GetComponent<CS_Enemy> ().Die (3);
				}
				reservist	= null;

				// 動物
				reservist	= new List<int>();
				// Same selection for animals: at most one eligible animal dies per tick, and its
				// Die takes no argument.
				for (int i = 0; i < this.animalList.Count; i++) {
					if (this.animalList [i].GetComponent<CS_Animal> ().IsDiable ()) {
						reservist.Add (i);
					}
				}
				if (0 < reservist.Count) {
					int pointer	= (int)Mathf.Floor (Random.value * reservist.Count);
					if (reservist.Count <= pointer) {
						pointer	= reservist.Count - 1;
					}
					pointer	= reservist [pointer];
					this.animalList [pointer].GetComponent<CS_Animal> ().Die ();
				}
			}

			break;
		}


	} // end of FixedUpdate










	// =================================
	// 宇宙人の発生
	//
	// theKind:	0: PIYO	1:	MOEBIUS	2:	ANEMONE
	// theLevel:	0: たまご、1: 孵化後
	public void MakeEnemy ( int theKind, int theLevel, Vector3 thePosition, Vector3 theDestination ) {
		GameObject enemyPrefab	= null;
		// theLevel 3 exists only for kind 0. Any kind or level without a case leaves enemyPrefab
		// null, and Instantiate then fails.
		switch (theKind) {
		case 0:
			// ---------------------------------
			// PIYO
			switch (theLevel) {
			case 0:
				enemyPrefab	= this.Pf_Enemy_A0;
				break;
			case 1:
				enemyPrefab	= this.Pf_Enemy_A1;
				break;
			case 2:
				enemyPrefab	= this.Pf_Enemy_A2;
				break;
			case 3:
				enemyPrefab	= this.Pf_Enemy_A3;
				break;
			}
			break;


		case 1:
			// ---------------------------------
			// MOEBIUS
			switch (theLevel) {
			case 0:
				enemyPrefab	= this.Pf_Enemy_B0;
				break;
			case 1:
				enemyPrefab	= this.Pf_Enemy_B1;
				break;
			case 2:
				enemyPrefab	= this.Pf_Enemy_B2;
				break;
			}
			break;


		case 2:
			// ---------------------------------
			// ANEMONE
			switch (theLevel) {
			case 0:
				enemyPrefab	= this.Pf_Enemy_C0;
				break;
			case 1:
				enemyPrefab	= this.Pf_Enemy_C1;
				break;
			case 2:
				enemyPrefab	= this.Pf_Enemy_C2;
				break;
			}
			break;
		}


		// The object is listed before Init runs, so the index handed to Init already matches its
		// list position. theDestination is only passed on to Init.
		GameObject theEnemyObject	= Instantiate (
			enemyPrefab,
			thePosition,
			Quaternion.identity
		);
		
		
		// リストに追加
		int thisEnemyNum	= this.AddToEnemyList (theEnemyObject);

		// 初期化
		theEnemyObject.GetComponent<CS_Enemy> ().Init (thisEnemyNum, theKind, theLevel, theDestination);

	} // end of MakeEnemy







	// =================================
	// スロットに入る宇宙人の発生
	//
	// theKind:	0: PIYO	1:	MOEBIUS
	// theLevel:	0: たまご、1: 孵化後
	public void MakeEnemyForSlot ( int theKind, int theLevel, int theSlotNum, int theAppearFrom ) {
		// ---------------------------------
		// スロットをゲットしておく
		CS_Slot workSlot	= this.slotList [theSlotNum].GetComponent<CS_Slot> ();

		// 出現ポイントを決める
		Vector3 thePosition	= workSlot.movePoint.transform.position;
		// The spawn point starts at the slot's movePoint, and theAppearFrom replaces part of it.
		// Values 0 and 3 set y to appearUeY, 1 sets z to appearOkuZ, and 2 pulls the point toward
		// the camera and sets z to appearTemaeZ. A value of 10, or any unlisted value, leaves the
		// position unchanged.
		switch (theAppearFrom) {
		case 0:
			// ---------------------------------
			// 上方
			thePosition.y	= this.appearUeY;
			break;


		case 1:
			// ---------------------------------
			// 奥
			thePosition.z	= this.appearOkuZ;
			break;


		case 2:
			// ---------------------------------
			// 手前
			Vector3 camPosition	= GameObject.Find ("Main Camera").transform.position;
			// Shrinks the point's offset from the main camera to one eighth, moving the point
			// seven eighths of the way to the camera. Example: with the camera at (0,0,-1000) and
			// the point at (80,400,0), the offset (80,400,1000)/8 = (10,50,125) gives
			// (10,50,-875), after which z is overwritten.
			thePosition	-= camPosition;
			thePosition	/= 8.0f;
			thePosition	+= camPosition;
			thePosition.z	= this.appearTemaeZ;
			break;


		case 3:
			// ---------------------------------
			// 上方
			thePosition.y	= this.appearUeY;
			break;


		case 10:
			// ---------------------------------
			// そのまま
			break;
		}




		// ---------------------------------
		// 宇宙人
		GameObject enemyPrefab	= null;
		// Unlike MakeEnemy, there is no kind 2 and no level 3 here; those values leave enemyPrefab
		// null.
		switch (theKind) {
		case 0:
			// ---------------------------------
			// PIYO
			switch (theLevel) {
			case 0:
				enemyPrefab	= this.Pf_Enemy_A0;
				break;
			case 1:
				enemyPrefab	= this.Pf_Enemy_A1;
				break;
			case 2:
				enemyPrefab	= this.Pf_Enemy_A2;
				break;
			}
			break;


		case 1:
			// ---------------------------------
			// MOEBIUS
			switch (theLevel) {
			case 0:
				enemyPrefab	= this.Pf_Enemy_B0;
				break;
			case 1:
				enemyPrefab	= this.Pf_Enemy_B1;
				break;
			case 2:
				enemyPrefab	= this.Pf_Enemy_B2;
				break;
			}
			break;
		}

		// Spawns at the adjusted position. The slot and theAppearFrom go to InitForSlot together
		// with the new list index.
		GameObject theEnemyObject	= Instantiate (
			enemyPrefab,
			thePosition,
			Quaternion.identity
		);
		
		
		// リストに追加
		int thisEnemyNum	= this.AddToEnemyList (theEnemyObject);

		// 初期化
		theEnemyObject.GetComponent<CS_Enemy> ().InitForSlot (thisEnemyNum, theKind, theLevel, workSlot, theAppearFrom);

	} // end of MakeEnemyForSlot






	// =================================
	// 動物の発生
	//
	public void MakeAnimal ( int theType, int theColumn = 9999 ) {
		// work is only used by type 3.
		float work;
		Vector3 thePosition	= new Vector3 ( 0.0f, 0.0f, 0.0f );
		// Types 0, 1, 2 and 4 get a random x in [-500, 500], y 1100 or 1200, and z 0. An unlisted
		// type stays at the origin.
		switch (theType) {
		case 0:
			thePosition.x	= Random.value * 1000.0f - 500.0f;
			thePosition.y	= 1100.0f;
			break;

		case 1:
			thePosition.x	= Random.value * 1000.0f - 500.0f;
			thePosition.y	= 1100.0f;
			break;

		case 2:
			thePosition.x	= Random.value * 1000.0f - 500.0f;
			thePosition.y	= 1200.0f;
			break;

		case 3:
			// Type 3 is placed at the first animal's position, shifted in x by (theColumn - 2.5) *
			// 10. Example: theColumn 0 gives -25, and theColumn 5 gives +25.
			thePosition	= this.animalList[0].transform.position;
			work		= 5f;
			work		/= 2;
			work		= theColumn - work;
			work		*= 10.0f;
			thePosition.x	+= work;
			break;

		case 4:
			thePosition.x	= Random.value * 1000.0f - 500.0f;
			thePosition.y	= 1200.0f;
			break;
		}

		// theColumn reaches Init for every type, including its 9999 default.
		GameObject theAnimalObject	= Instantiate (
			this.Pf_Animal,
			thePosition,
			Quaternion.identity
		);
		
		
		// リストに追加
		int thisSlotNum	= this.AddToAnimalList (theAnimalObject);

		// 初期化
		theAnimalObject.GetComponent<CS_Animal> ().Init (thisSlotNum, theType, theColumn);

	} // end of MakeAnimal






	// =================================
	// 惑星の発生
	// --------------------
	// パブリック関数
	//
	public void MakePlanet ( int theLevel ) {
		// Level 2 and above spawn higher, at y 2000 instead of 1750. x and z are fixed at 0 and
		// 150.
		int ypos	= 1750;
		if (2 <= theLevel) {
			ypos	= 2000;
		}

		GameObject thePlanetObject	= Instantiate (
			this.Pf_Planet,
			new Vector3 ( 0, ypos, 150 ),
			Quaternion.identity
		);


		// 初期化
		this.planet	= thePlanetObject.GetComponent<CS_Planet> ();
		// The stored reference lets Reset erase this planet later.
		this.planet.Init (theLevel);

	} // end of MakePlanet






	// =================================
	// スロットの生成
	// --------------------
	// パブリック関数
	//
	public void MakeSlot ( int theType, float theX, float theY, int theInt_0,int theInt_1,int theInt_2, float theFloat_0 , float theFloat_1 , float theFloat_2  ) {
		// Slots spawn at z 0. The type and the six extra values pass unchanged to CS_Slot.Init
		// after the slot is listed.
		GameObject theSlotObject	= Instantiate (
			this.Pf_Slot,
			new Vector3(theX, theY, 0),
			Quaternion.identity
		);


		// リストに追加
		int thisSlotNum	= this.AddToSlotList (theSlotObject);

		// 初期化
		theSlotObject.GetComponent<CS_Slot> ().Init (thisSlotNum,theType,theInt_0,theInt_1,theInt_2,theFloat_0,theFloat_1,theFloat_2);

	} // end of MakeSlot







	// =================================
	// リストに追加
	//
	public int AddToEnemyList ( GameObject theEnemyObject ) {
		// The returned index is the object's list position. It stays valid until an earlier entry
		// is removed, and RemoveFromEnemyList then renumbers.
		this.enemyList.Add (theEnemyObject);
		return this.enemyList.Count - 1;
	}

	// 赤ん坊
	public int AddToAnimalList ( GameObject theAnimalObject ) {
		// Same contract as AddToEnemyList, for animals.
		this.animalList.Add (theAnimalObject);
		return this.animalList.Count - 1;
	}

	// スロット
	public int AddToSlotList ( GameObject theSlotObject ) {
		// Same contract as AddToEnemyList, for slots.
		this.slotList.Add (theSlotObject);
		return this.slotList.Count - 1;
	}






	// =================================
	// リストから削除
	//　IDは返さないんです
	//
	public void RemoveFromEnemyList ( int theIndex ) {
		// RemoveAt shifts every later entry down by one, so each remaining enemy is told its
		// position again. Example: removing index 1 from [a, b, c] leaves c at index 1, which
		// ReNumber(1) records.
		this.enemyList.RemoveAt (theIndex);

		// 要素が詰められるのでその後の再ナンバリングが必要
		for (int i = 0; i < this.enemyList.Count; i++) {
			GameObject thisEnemyObject	= this.enemyList [i];
			thisEnemyObject.GetComponent<CS_Enemy> ().ReNumber (i);
		}
	} // end of RemoveFromEnemyList


	// 赤ん坊
	public void RemoveFromAnimalList ( int theIndex ) {
		// Same compaction as RemoveFromEnemyList.
		this.animalList.RemoveAt (theIndex);


		// 要素が詰められるのでその後の再ナンバリングが必要
		for (int i = 0; i < this.animalList.Count; i++) {
			GameObject thisAnimalObject	= this.animalList [i];
			// Unlike the other lists, every remaining animal also gets PartnerDied before it is
			// renumbered.
			thisAnimalObject.GetComponent<CS_Animal> ().PartnerDied ();
			thisAnimalObject.GetComponent<CS_Animal> ().ReNumber (i);
		}
	} // end of RemoveFromAnimalList


	// スロット
	public void RemoveFromSlotList ( int theIndex ) {
		// Same compaction as RemoveFromEnemyList, for slots.
		this.slotList.RemoveAt (theIndex);


		// 要素が詰められるのでその後の再ナンバリングが必要
		for (int i = 0; i < this.slotList.Count; i++) {
			GameObject thisSlotObject	= this.slotList [i];
			thisSlotObject.GetComponent<CS_Slot> ().ReNumber (i);
		}
	} // end of RemoveFromSlotList




	// =================================
	// 宇宙人リストクリア
	//
	public void ClearEnemyList() {
		if (this.enemyList != null) {
			if (0 < this.enemyList.Count) {
				// Iterating backwards keeps the unvisited indices valid even if an Erase call
				// removes its own entry from the list.
				for (int i = this.enemyList.Count - 1; 0 <= i; i--) {
					GameObject theEnemyObject	= this.enemyList[i];
					if (theEnemyObject != null) {
						theEnemyObject.GetComponent<CS_Enemy>().Erase ();
					}
				}
			}
			// The list is dropped rather than emptied; Reset creates a new one afterwards.
			this.enemyList	= null;
		}
		// Asks Unity to unload assets that are no longer referenced; it runs after every clear,
		// including when the list was already null.
		Resources.UnloadUnusedAssets ();
	}


	// 赤ん坊リストクリア
	public void ClearAnimalList() {
		if (this.animalList != null) {
			if (0 < this.animalList.Count) {
				// Backwards for the same reason as ClearEnemyList.
				for (int i = this.animalList.Count - 1; 0 <= i; i--) {
					GameObject theAnimalObject	= this.animalList[i];
					if (theAnimalObject != null) {
						theAnimalObject.GetComponent<CS_Animal>().Erase ();
					}
				}
			}
			this.animalList	= null;
		}
		Resources.UnloadUnusedAssets ();
	}


	// スロットリストのクリア
	public void ClearSlotList() {
		// Unlike the other two clears, slotList is never set to null here; a new list is created
		// only when the field was null.
		if (this.slotList != null) {
			if (0 < this.slotList.Count) {
				for (int i = this.slotList.Count - 1; 0 <= i; i--) {
					GameObject theSlotObject	= this.slotList[i];
					if (theSlotObject != null) {
						theSlotObject.GetComponent<CS_Slot>().Erase ();
					}
				}
			}
		} else {
			this.slotList	= new List<GameObject>();
		}
		Resources.UnloadUnusedAssets ();
	}












	// =================================
	// 宇宙人に張り付いている岩を剥がす
	// 地表爆発の時の爆風に対する保険
	//
	public void DetachAllTheRocks () {
		// Only kind 1 enemies that still hold a rock are forced to detach.
		for (int i = 0; i < this.enemyList.Count; i++) {
			CS_Enemy thisEnemyController	= this.enemyList [i].GetComponent<CS_Enemy> ();
			if (thisEnemyController.pKind == 1) {
				if (thisEnemyController.rock != null) {
					thisEnemyController.RockDetachedByForce ();
				}
			}
		}
	} // end of DetachAllTheRocks








	// =================================
	// 外に出た宇宙人を抹消する
	//
	public void ClipAllEnemies () {
		// Runs from the end, so an Erase that removes its own entry does not shift an enemy that
		// has not been visited yet.
		for (int i = this.enemyList.Count - 1; 0 <= i; i--) {
			CS_Enemy thisEnemyController	= this.enemyList [i].GetComponent<CS_Enemy> ();
			if (!thisEnemyController.IsInTheScreen ()) {
				thisEnemyController.Erase ();
			}
		}
	} // end of ClipAllEnemies








	// =================================
	// 指定にマッチする宇宙人の取得
	//
	// theKind:	
	// -1: どれでもよい
	// theReadyForFire:	
	// 大砲にセットできるか否か等を考慮する、falseなら何をしても良い
	// theSlotState:
	// 0: どれでもよい
	// 1: スロットに入っていないもののみ
	// 2: スロットモードのみ
	// 3: 動けるもののみ
	//
	public CS_Enemy GetRandomEnemy ( int theKind, bool theReadyForFire, int theSlotState ) {
		// ------------------------------
		// 作業用
		CS_Enemy theEnemyController	= null;

		// ------------------------------
		// 探し物
		List<int> reservist	= new List<int>();
		// Each enemy starts accepted, and each failed filter marks it rejected, so the filters
		// combine with AND.
		for (int i = 0; i < this.enemyList.Count; i++) {
			theEnemyController	= this.enemyList [i].GetComponent<CS_Enemy> ();

			// ------------------------------
			// 属性をチェック
			bool thisUnitIsOK	= true;

			// 宇宙人の種類を絞り込む
			if (theKind != -1) {
				if (theEnemyController.pKind != theKind) {
					thisUnitIsOK	= false;
				}
			}


			// 大砲に込めることができるかも考慮しておく
			if (theReadyForFire) {
				if (!theEnemyController.IsChargeable ()) {
					thisUnitIsOK	= false;
				}
			}


			// スロットに入っているかを判断
			if (theSlotState != 0) {


				// Mode 1 rejects enemies that have a slot, and mode 2 rejects those without one.
				// Mode 3 passes this test either way.
				if (theEnemyController.slot == null) {
					if (theSlotState == 2) {
						thisUnitIsOK	= false;
					}
				} else {
					if (theSlotState == 1) {
						thisUnitIsOK	= false;
					}
				}
			}


			// いま画面内で動けるなら
			if (theSlotState == 3) {
				// Mode 3 overrides every earlier result, including the kind and chargeable checks.
				// It accepts only anchored enemies that are not DETACH_RESERVED and are on screen.
				thisUnitIsOK	= false;
				if (theEnemyController.state == CS_Enemy.ANCHORED) {
					if (theEnemyController.mode != CS_Enemy.DETACH_RESERVED) {
						if (theEnemyController.IsInTheScreen ()) {
							thisUnitIsOK	= true;
						}
					}
				}
			}


			if (thisUnitIsOK) {
				reservist.Add (i);
			}
		}

		// 取りこぼし防止
		theEnemyController	= null;


		// Uses the same clamped random pick as FixedUpdate. When nothing matches, the null set
		// above is returned.
		if (0 < reservist.Count) {
			// “０”から合致数までのランダム値
			float work	= Random.value * reservist.Count;

			// 少数以下を切り落とす
			int pointer	= (int)Mathf.Floor (work);

			// 先頭マイナス１まで
			if (reservist.Count <= pointer) {
				pointer	= reservist.Count - 1;
			}

			// 通し番号を指し示す
			pointer	= reservist [pointer];

			// 登録から実物へ
			theEnemyController	= this.enemyList [pointer].GetComponent<CS_Enemy> ();
		}

		return theEnemyController;
	} // end of GetRandomEnemy








	// =================================
	// 宇宙人を一体捕まえて発射させる
	//
	public void OptionalFire (int theFireKind ) {
		print ("禁じられたオプショナルファイアを発射");
		if (this.enemyList != null) {
			// Requests only kind 0 enemies that are chargeable, in any slot state; nothing fires
			// when none qualifies.
			CS_Enemy theEnemyController	= this.GetRandomEnemy (0, true, 0);
			if (theEnemyController != null) {
				theEnemyController.Fire (theFireKind);
			}
		}
	}








	// =================================
	// 指定にマッチする宇宙人の総数
	//
	// theKind:	 -1でなんでも
	// theLevel:	 -1でなんでも
	// theSlot:
	// 0: どれでもよい
	// 1: スロットに入っていないもののみ
	// 2: スロットだけ
	// theMindDying:	死にかけをカウントしない
	//
	public int GetEnemyNum ( int theKind, int theLevel, int theSlot, bool theMindDying = false ) {
		int i			= 0;

		// 作業用
		CS_Enemy theEnemyController	= null;

		// Counting only; the loop never changes enemyList.
		foreach ( GameObject thisEnemyObject in this.enemyList ) {
			theEnemyController	= thisEnemyObject.GetComponent<CS_Enemy> ();

			// 属性をチェック
			bool thisUnitIsOK	= true;

			// 種類指定
			if ( theKind == -1 ) {
			} else if ( theEnemyController.pKind != theKind ) {
				thisUnitIsOK	= false;
			}

			// レベル指定
			if ( theLevel == -1 ) {
			} else if ( theEnemyController.pLevel != theLevel ) {
				thisUnitIsOK	= false;
			}

			// 状態
			if ( theSlot != 0 ) {
				// There is no mode 3 here, so any theSlot other than 0, 1 or 2 applies no slot
				// filter.
				if ( theSlot == 1 ) {
					// 通常
					if ( theEnemyController.slot != null ) {
						thisUnitIsOK	= false;
					}
				} else if ( theSlot == 2 ) {
					// スロット
					if ( theEnemyController.slot == null ) {
						thisUnitIsOK	= false;
					}
				}
			}

			// 死にかけを見ない
			if ( theMindDying ) {
				// With the default false, dying enemies are still counted.
				if ( theEnemyController.state == CS_Enemy.DYING ) {
					thisUnitIsOK	= false;
				}
			}

			if ( thisUnitIsOK ) {
				i++;
			}
		}

		return i;
	} // end of GetEnemyNum








	// =================================
	// スロットの展開パターン
	//
	public void RollOutSlots ( int theType, int theInt_0,int theInt_1,int theInt_2, float theFloat_0 , float theFloat_1 , float theFloat_2 ) {
		// Each pattern calls MakeSlot with a slot type and layout values. Only patterns 1, 11 and
		// 12 read the float arguments.
		switch (theType) {
		case 0:
			// ---------------------------------
			// 5列4段
			
			for (int col = 0; col < 5; col++) {
				for (int row = 0; row < 4; row++) {
					// Columns 0 to 4 map to x -340, -170, 0, 170 and 340, and rows 0 to 3 map to y
					// 300, 500, 700 and 900. This gives 20 slots, each given its row and column as
					// its first two ints.
					int xpos	= 170 * (col - 2);
					int ypos	= 300 + (row * 200);
					
					this.MakeSlot (0,xpos,ypos,row,col,0,0,0,0);
				}
			}
			break;
			
			
		case 1:
			// ---------------------------------
			// 1つだけ
			
			this.MakeSlot (0,theFloat_0,theFloat_1,0,0,0,0,0,0);
			
			break;
			
		case 2:
			// ---------------------------------
			// 地球のまわりに10体
			//
			Vector3 earthPos	= GameObject.Find ("Earth").transform.position;
			for (int col = 0; col < 10; col++) {
				this.MakeSlot (1,earthPos.x,earthPos.y,0,0,0,550,36 * col,15);
			}
			
			break;
			
		case 3:
			// ---------------------------------
			// 地球のまわりに16体　逆回転
			earthPos	= GameObject.Find ("Earth").transform.position;
			// Sixteen slots with the middle float stepping by 22.5 from 0 to 337.5, and a last
			// float of -30.
			for (int col = 0; col < 16; col++) {
				this.MakeSlot (1,earthPos.x,earthPos.y,0,0,0,550,22.5f * col,-30);
			}
			break;
			
			
		case 4:
			// ---------------------------------
			// 上空に20体
			for (int col = 0; col < 20; col++) {
				// Twenty slots at (0, 1300) with second int 1 and 700, and the middle float
				// stepping by 18 from 0 to 342.
				this.MakeSlot (1,0,1300,0,1,0,700,18 * col,-15);
			}
			
			break;
			
		case 5:
			// ---------------------------------
			// 地球の上に16体
			earthPos	= GameObject.Find ("Earth").transform.position;
			// Sixteen slots 450 above the Earth's position, with 350, a 22.5 step and 30.
			for (int col = 0; col < 16; col++) {
				this.MakeSlot (3,earthPos.x,earthPos.y + 450,0,0,0,350,22.5f * col,30);
			}
			
			break;
			
		case 10:
			// ---------------------------------
			// 上から3体
			
			for (int col = 0; col < 3; col++) {
				// Three type 2 slots at x -300, 0 and 300, each given its column; their y is
				// appearUeY, which is 0 until SetEnemyZone sets it.
				this.MakeSlot (2,-300 + (300 * col),this.appearUeY,col,0,0,0,0,0);
			}
			
			break;
			
		// Same as pattern 1 but with slot type 4, and theFloat_2 goes into the first float.
		case 11:
			// ---------------------------------
			// 1つだけ
			this.MakeSlot (4,theFloat_0,theFloat_1,0,0,0,theFloat_2,0,0);
			
			break;
			
		// Same as pattern 11 with slot type 5.
		case 12:
			// ---------------------------------
			// 1つだけ
			this.MakeSlot (5,theFloat_0,theFloat_1,0,0,0,theFloat_2,0,0);
			
			break;
			
		default:
			// ---------------------------------
			// その他
			print ("エネミーマネージャ：ありもしないスロットのパターンを指定しようとしているぞ！！！！");
			break;
		} // end of switch
		
	} // end of RollOutSlots








	// =================================
	// 空きスロットのナンバーを取得
	//
	public int GetVacantSlotNum () {
		// Stays -1 when there are no slots or every slot holds an enemy.
		int i							= -1;

		// ------------------------------
		// 作業用
		CS_Slot theSlotController	= null;

		// ------------------------------
		// 探し物
		List<int> reservist	= new List<int>();
		for (int col = 0; col < this.slotList.Count; col++) {
			theSlotController	= this.slotList [col].GetComponent<CS_Slot> ();

			// A slot counts as vacant when its pEnemy is null.
			if (theSlotController.pEnemy == null) {
				reservist.Add (col);
			}
		}


		// 取りこぼし防止
		theSlotController	= null;


		// 合致するスロットからランダムで１つ選ぶ
		if (0 < reservist.Count) {
			// “０”から合致数までのランダム値
			float work	= Random.value * reservist.Count;

			// 少数以下を切り落とす
			i			= (int)Mathf.Floor (work);

			// 先頭マイナス１まで
			if (reservist.Count <= i) {
				// Clamps the Random.value == 1 case, as in GetRandomEnemy.
				i	= reservist.Count - 1;
			}

			// 通し番号を指し示す
			i	= reservist [i];
		}

		return i;
	} // end of GetVacantSlotNum









	// =================================
	// 赤ん坊の一番大きい列を探す
	//
	public void CheckAnimalRaw () {
		// Recomputes the maximum raw over all animals from a floor of 0, so an empty list gives 0.
		this.babyAnimalRaw	= 0;
		for (int i = 0; i < this.animalList.Count; i++) {
			int work					= this.animalList [i].GetComponent<CS_Animal> ().raw;
			if (this.babyAnimalRaw < work) {
				this.babyAnimalRaw		= work;
			}
		}
	} // end of CheckAnimalRaw







	// =================================
	// 新しい列を記録
	//
	public void NewAnimalRaw ( int theRaw ) {
		// Only ever raises babyAnimalRaw; after removals, CheckAnimalRaw is what brings it back
		// down.
		if (this.babyAnimalRaw < theRaw) {
			this.babyAnimalRaw		= theRaw;
		}
	}


	// =================================
	// 宇宙人の出現ゾーンセット
	//
	public void SetEnemyZone ( int theAppearUeY ) {
		// 冒険中の外部リセットを想定して初期化
		this.appearUeY		= theAppearUeY;
		// The z values are fixed: appearOkuZ is 850 and appearTemaeZ is -1138.
		this.appearOkuZ		= 850;
		this.appearTemaeZ	= -(280 + 858);
		// For example, appearUeY 1500 gives a homing upper limit of 1350.
		this.homingUpperLimit	= this.appearUeY - 150;	// ねらいうち地点
		// Unlike the upper limit, the lower limit does not depend on theAppearUeY.
		this.homingLowerLimit	= 400;
	} // end of SetEnemyZone








} // end of EnemyManager
