/*
 * Shows a floating score label made from a point value and an optional multiplier, and removes
 * itself when its animation signals the end. The effect manager's list index arrives through Init
 * and is updated through ReNumber. Erase hands that index to RemoveFromEffectList before
 * destroying the object.
 */
using UnityEngine;
using UnityEngine.UI;


public class CS_FloatingScore : MonoBehaviour {

	private CS_EffectManager	gEffectManager;



	private int		pIndex;



	void Awake() {
		this.gEffectManager		= GameObject.Find ("EffectManager").GetComponent<CS_EffectManager> ();
	}


	void Start () {

	} // end of Start




	void Update () {

	} // end of Update










	// =================================
	// 初期化
	//
	public void Init ( int theIndex, int thePoint, int theMagnification ) {
		this.pIndex		= theIndex;

		// Example: 200 with magnification 3 gives "200x3", while a magnification of 1 or less
		// gives just "200".
		string pointString	= string.Empty + thePoint;
		if (1 < theMagnification) {
			pointString	+= "x" + theMagnification;
		}

		// テキスト入力
		this.transform.Find ("text").GetComponent<Text>().text	= pointString;
	}






	// =================================
	// アニメーションイベント：アニメーション終了時エフェクトおわる
	//
	public void AnimationEventHandler ( int theNum ) {
		// Only an animation event value of 1 ends the effect.
		if (theNum == 1) {
			this.Erase ();
		}
	}








	// =================================
	// リナンバー
	//
	public void	ReNumber ( int theIndex ) {
		this.pIndex	= theIndex;
	}




	// =================================
	// おわる
	//
	public void Erase () {
		this.gEffectManager.RemoveFromEffectList (this.pIndex);
		// The index is cleared once the list entry is gone.
		this.pIndex	= -1;
		Destroy (this.gameObject);

	} // end of Erase



	void	OnDestroy() {
	}



} // end of FloatingScore
