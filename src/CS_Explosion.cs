/*
 * Manages a single explosion effect. ExplosionManager instantiates it, lists it and calls Init
 * with its list index and kind. Init plays a sound and, for the Earth and planet kinds, moves the
 * effect onto a sphere around that body and parents it there. FixedUpdate counts fixed time and
 * calls Erase at the end of the lifetime. Erase removes the list entry, which makes the manager
 * renumber the others through ReNumber, and then destroys the object.
 */
using UnityEngine;


public class CS_Explosion : MonoBehaviour {

	public AudioClip		SE_Explode;
	public AudioClip		SE_Shatter;

	private CS_ExplosionManager	gExplosionManager;
	private int				pIndex;
	private int				pKind;
	private float			pTimer;
	private float			pLifeTime;



	void Awake () {
		this.gExplosionManager		= GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ();

	} // end of Awake



	void Start () {
		this.pTimer				= 0;

	} // end of Start








	// =================================
	// 初期化
	//
	public void Init ( int theIndex, int theKind ) {
		this.pIndex		= theIndex;
		this.pKind		= theKind;
		// Every kind lives 3 seconds, except kind 10, which is given 30 below.
		this.pLifeTime	= 3f;

		// Kind 11 plays SE_Shatter and every other kind plays SE_Explode; an unassigned clip plays
		// nothing.
		if (this.pKind == 11) {
			// ---------------------------------
			// crystalDie
			if (this.SE_Shatter != null) {
				GameObject.FindWithTag ("SoundMachine").GetComponent<CS_SoundMachine> ().PlaySE (this.SE_Shatter);
			}

		} else {
			// ---------------------------------
			// その他
			if (this.SE_Explode != null) {
				GameObject.FindWithTag ("SoundMachine").GetComponent<CS_SoundMachine> ().PlaySE (this.SE_Explode);
			}
		}

		// Kind 1 is turned to face away from the Earth's centre and then parented to Earth/Earth,
		// so it moves with that object.
		if (theKind == 1) {
			// ---------------------------------
			// 地表に付けるから
			GameObject theEarthObject	= GameObject.Find ("Earth");

			// 180回り込んで裏側にひっくり返す
			this.transform.rotation	= Quaternion.LookRotation ( ( theEarthObject.transform.position - this.transform.position ) * -1 );


			// 支点から（計算用）球面を覗いたベクトルから登場させる
			Vector3 thisRelativePoint	= ( this.transform.position - theEarthObject.transform.position ).normalized;
			// Projects the effect onto a radius-250 sphere along its original direction. Example:
			// an effect at Earth+(0,300,0) ends up at Earth+(0,250,0).
			thisRelativePoint			*= 250;
			this.transform.position		= theEarthObject.transform.position + thisRelativePoint;


			// チャイルド化
			this.transform.SetParent ( GameObject.Find ("Earth/Earth").transform );

		} else if (theKind == 3) {
			// ---------------------------------
			// 惑星に付けるから
			GameObject theShellObject	= GameObject.Find ("Pf_Planet(Clone)/shell/spinAxis");


			// 180回り込んで裏側にひっくり返す
			this.transform.rotation		= Quaternion.LookRotation ( ( theShellObject.transform.position - this.transform.position ) * -1 );


			// 支点から（計算用）球面を覗いたベクトルから登場させる
			Vector3 thisRelativePoint	= ( this.transform.position - theShellObject.transform.position ).normalized;
			// Same projection as kind 1, onto a radius-600 sphere around the planet's spinAxis,
			// which then becomes the parent.
			thisRelativePoint			*= 600;
			this.transform.position		= theShellObject.transform.position + thisRelativePoint;


			// チャイルド化
			this.transform.SetParent ( theShellObject.transform );

		} else if (theKind == 10) {
			// ---------------------------------
			// フォグの噴出用
			this.pLifeTime	= 30f;
		}

	} // end of Init








	void FixedUpdate () {

		// 寿命が来たら消える
		this.pTimer		+= Time.fixedDeltaTime;
		// Uses the lifetime Init set; Start only zeroes the timer.
		if (this.pLifeTime <= this.pTimer) {
			this.Erase ();
		}

	} // end of FixedUpdate



	public void	ReNumber ( int theIndex ) {
		// Called by the manager after an earlier entry was removed, so that Erase removes the
		// correct element.
		this.pIndex	= theIndex;
	}

	public void Erase () {
		// Removing the entry before destroying keeps the manager's list free of destroyed objects
		// and its indices compact.
		this.gExplosionManager.RemoveFromExplosionList (this.pIndex);
		this.enabled	= false;	// 消えるまでの同じフレームのFixedUpdateで二度消さない
		Destroy (this.gameObject);
	}




	void	OnDestroy() {
		// Drops the clip references when the object is destroyed.
		if (this.SE_Explode != null) {
			this.SE_Explode	= null;
		}

		if (SE_Shatter != null) {
			this.SE_Shatter = null;
		}
	}


} // end of Explosion
