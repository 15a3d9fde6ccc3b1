/*
 * Creates explosion effects by kind and keeps them in explosionList, where each effect's stored
 * index equals its list position. MakeExplosion picks a prefab, optionally enlarges its particles,
 * appends the object and passes the index to CS_Explosion.Init. An effect that erases itself calls
 * RemoveFromExplosionList, which compacts the list and renumbers the rest. Reset, called from
 * Start, erases every listed effect and starts a new empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class CS_ExplosionManager : MonoBehaviour {

	public GameObject	Obj_gameManager;
	public GameObject	Pf_Explosion_enemy_Or;
	public GameObject	Pf_Explosion_enemy_Gr;
	public GameObject	Pf_Explosion_enemy_Pu;
	public GameObject	Pf_Explosion_earth;
	public GameObject	Pf_Explosion_animal;
	public GameObject	Pf_Explosion_planet;
	public GameObject	Pf_Explosion_gas;
	public GameObject	Pf_Explosion_crystal;
	public GameObject	Pf_Explosion_planet_die;
	public GameObject	Pf_Explosion_animalDie;

	[HideInInspector]
	public List<GameObject> explosionList;




	void Awake () {
	} // end of Awake






	void Start () {
		this.Reset ();
	} // end of Start






	// =================================
	// クリーンアップ
	//
	public void Reset () {
		this.ClearExplosionList ();
	} // end of Reset






	// =================================
	// 爆発エフェクトの発生
	//
	public void MakeExplosion ( int theKind, Vector3 thePosition, float theScale = 1f ) {
		GameObject effectPrefab;

		// Kind 0 picks Pf_Explosion_enemy_Or with probability 0.5, and the Gr and Pu prefabs with
		// 0.25 each.
		if (theKind == 0) {
			// ---------------------------------
			// 敵：色をランダムで
			float randomNum	= Random.value;
			if (randomNum < 0.5f) {
				effectPrefab	= this.Pf_Explosion_enemy_Or;
			} else if (randomNum < 0.75f) {
				effectPrefab	= this.Pf_Explosion_enemy_Gr;
			} else {
				effectPrefab	= this.Pf_Explosion_enemy_Pu;
			}
		} else if (theKind == 1) {
			// ---------------------------------
			// 地表
			effectPrefab	= this.Pf_Explosion_earth;

		} else if (theKind == 2) {
			// ---------------------------------
			// 赤ん坊
			effectPrefab	= this.Pf_Explosion_animal;

		} else if (theKind == 3) {
			// ---------------------------------
			// 惑星表面
			effectPrefab	= this.Pf_Explosion_planet;

		} else if (theKind == 10) {
			// ---------------------------------
			// フォグ
			effectPrefab	= this.Pf_Explosion_gas;

		} else if (theKind == 11) {
			// ---------------------------------
			// クリスタル
			effectPrefab	= this.Pf_Explosion_crystal;

		} else if (theKind == 20) {
			// ---------------------------------
			// 惑星大爆発
			effectPrefab	= this.Pf_Explosion_planet_die;

		} else if (theKind == 21) {
			// ---------------------------------
			// 赤ん坊大爆発
			effectPrefab	= this.Pf_Explosion_animalDie;

		} else {
			// ---------------------------------
			// 未定義
			effectPrefab	= this.Pf_Explosion_planet;
		}


		// An unlisted kind uses Pf_Explosion_planet, but Init still receives the original kind,
		// which decides its sound, placement and lifetime.
		GameObject theExplosionObject	= Instantiate (
			effectPrefab,
			thePosition,
			Quaternion.identity
		);

		// 拡大
		if (theScale != 1f) {
			// Multiplies the start size of every particle system in the effect and its children.
			// Example: a scale of 2 turns a size of 5 into 10. A scale of exactly 1 skips this
			// pass.
			ParticleSystem[] workParticles	= theExplosionObject.GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < workParticles.Length; i++) {
				workParticles[i].startSize	*= theScale;
			}
		}
		
		
		// リストに追加
		int thisExplosionNum	= this.AddToExplosionList (theExplosionObject);

		// 初期化
		theExplosionObject.GetComponent<CS_Explosion> ().Init (thisExplosionNum, theKind);

	} // end of MakeExplosion






	// =================================
	// リストに追加
	//
	public int AddToExplosionList ( GameObject theExplosionObject ) {
		// The returned index becomes the effect's pIndex.
		this.explosionList.Add (theExplosionObject);
		return this.explosionList.Count - 1;
	} // end of AddToExplosionList






	// =================================
	// リストから削除
	//　IDは返さないんです
	//
	public void RemoveFromExplosionList ( int theIndex ) {
		// Example: removing index 0 from [a, b] leaves b at index 0, and ReNumber(0) tells it so.
		this.explosionList.RemoveAt (theIndex);

		// 要素が詰められるのでその後の再ナンバリングが必要
		for (int i = 0; i < this.explosionList.Count; i++) {
			GameObject thisExplosionObject	= this.explosionList [i];
			thisExplosionObject.GetComponent<CS_Explosion> ().ReNumber (i);
		}
	} // end of RemoveFromExplosionList






	// =================================
	// 爆発リストクリア
	//
	public void ClearExplosionList() {
		if (this.explosionList != null) {
			if (0 < this.explosionList.Count) {
				// Each Erase calls RemoveFromExplosionList, which removes that entry. Going
				// backwards keeps the lower, unvisited indices valid.
				for (int i = this.explosionList.Count - 1; 0 <= i; i--) {
					GameObject theExplosionObject	= this.explosionList[i];
					if (theExplosionObject != null) {
						theExplosionObject.GetComponent<CS_Explosion>().Erase ();
						theExplosionObject				= null;
					}
				}
			}
		}
		// A new list is created whether or not one existed before.
		this.explosionList	= new List<GameObject>();

		Resources.UnloadUnusedAssets ();
	} // end of ClearExplosionList







} // end of ExplosionManager
