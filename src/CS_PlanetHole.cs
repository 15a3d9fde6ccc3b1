/*
 * Runs one planet launch hole whose animation times each shot. Fire stores the shooter's collider,
 * speed and kind, marks the hole busy, plays the fire animation and attaches smoke. The
 * animation's FIRE event later spawns the torpedo, and its READY event frees the hole.
 */
using UnityEngine;

public class CS_PlanetHole : MonoBehaviour
{

	public GameObject hole;
	public GameObject Pf_smoke;

	[HideInInspector]
	public bool ready;

	private Animator pAnimator;
	private Collider pCollider;
	private CS_TorpedoManager gTorpedoManager;

	private int pFireSpeed;
	private int pFireKind;
	private GameObject pSmoke = null;


	void Awake ()
	{
		// Starts free so CS_Planet.Fire can use it at once.
		ready = true;
		pAnimator = GetComponent<Animator>();
		gTorpedoManager = GameObject.Find ("TorpedoManager").GetComponent<CS_TorpedoManager>();

		hole.SetActive (false);
	}


	public void Fire (Collider theCollider, int theSpeed, int theKind)
	{
		pCollider = theCollider;
		pFireSpeed = theSpeed;
		pFireKind = theKind;
		// Stays false until the READY event, so CS_Planet.Fire tries the other hole in the
		// meantime.
		ready = false;
		pAnimator.Play ("PlanetHole_fire");	//アニメーションを再生
		hole.SetActive (true);
		Transform a_tra = this.transform.Find ("hole_xroot/hole");
		pSmoke = Instantiate (Pf_smoke, a_tra.position, Quaternion.identity);	//エフェクトを出す
		pSmoke.transform.SetParent (a_tra);
		pSmoke.transform.localRotation = Quaternion.identity;
	}


	public void AnimationEventHandler (string theString)
	{
		switch (theString) {
			case "SMOKE":
				break;
			case "FIRE":
				// The torpedo starts at the hole, but on the z 0 plane.
				Vector3 thePosition = hole.transform.position;
				thePosition.z = 0.0f;
				gTorpedoManager.MakeTorpedo (pCollider, thePosition, pFireSpeed, pFireKind, true);
				break;
			case "READY":
				// Removes the smoke and hides the hole so the next Fire starts fresh.
				if (pSmoke != null) {
					Destroy (pSmoke);
					pSmoke = null;
				}
				ready = true;
				hole.SetActive (false);
				break;
		}
	}
}
