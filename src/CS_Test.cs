using UnityEngine;

public class CS_Test : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Gives this body a one-time spin of 5 around its local Z.
		this.GetComponent<Rigidbody>().AddRelativeTorque (new Vector3 (0,0,5),ForceMode.VelocityChange);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
