using UnityEngine;



public class CS_Fire : MonoBehaviour {

	public float	lifeTime;

	private CS_Enemy	pEnemy;
	private float	pTimer;



	void Start () {

	} // end of Start








	// =================================
	// 初期化
	//
	public void Init ( CS_Enemy theEnemy ) {
		this.pEnemy		= theEnemy;
		this.pTimer		= 0;
	}




	// =================================
	// 更新
	//
	void Update () {


		// 寿命が来たら消える
		this.pTimer		+= Time.deltaTime;
		if (this.lifeTime <= this.pTimer) {
			// Uses Update and Time.deltaTime, unlike the explosions, so the lifetime here is
			// measured in real frame time.
			this.Erase ();
		}

	} // end of Update








	// =================================
	// おわる
	//
	public void Erase () {
		// 炎が消えたら宇宙人もポインタを手放さないといけない
		if (pEnemy != null) {
			// The enemy's pFire is cleared so the enemy does not keep a reference to a destroyed
			// fire object.
			pEnemy.pFire = null;
		}

		Destroy (this.gameObject);

	} // end of Erase







} // end of Fire
