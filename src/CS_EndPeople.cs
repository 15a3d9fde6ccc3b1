/*
 * Runs a timed ending crowd. Thirty-six child nodes play an appear animation when BeginAnimation
 * is called and start cheering about 5 seconds later. Seven seconds after that, the root rotates
 * while a cheer sound loops. Update turns the whole object toward the main camera every frame and
 * drives the states; state 0 waits for BeginAnimation, and state 4 is the end.
 */
using UnityEngine;

public class CS_EndPeople : MonoBehaviour
{
	public AudioClip		SE_banzai;

	public GameObject		gCamera;

	private GameObject[]	pNodes;
	private float			pTimer;
	private int				pState;



	// Use this for initialization
	void Start ()
	{
		gCamera = GameObject.Find("Main Camera");
		// Nodes are named root/node_00 to root/node_35. BeginAnimation uses this array, so it has
		// to be called after Start.
		pNodes = new GameObject[36];
		for(int i = 0; i < 36; i++){
			string	name = "root/node_";
			if(i < 10){ name += "0"; }
			name += i;
			pNodes[i] = transform.Find(name).gameObject;
		}
		
		pTimer = 0.0f;
		pState = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Cameraの方向を向く
		Vector3			direction = gCamera.transform.position - transform.position;
		Quaternion		rotation = Quaternion.LookRotation(direction);
		transform.rotation = rotation;

		pTimer += Time.deltaTime;

		switch(pState){
		case 0:
			break;

		// Together with state 2, cheering starts about 5 seconds after BeginAnimation.
		case 1:		// 3秒経过したら、次へ進む
			if(3.0f < pTimer){
				pTimer = 0.0f;
				pState++;
			}
			break;

		case 2:		// 2秒経过したら、歓声を始める
			if(2.0f <= pTimer){
				for(int i = 0; i < pNodes.Length; i++){
					Animator		animator = pNodes[i].GetComponent<Animator>();
					// Plays on layer 1, which leaves the appear animation on layer 0.
					animator.Play("Endpeople_cheer", 1);
				}
				pTimer = 0.0f;
				pState++;
			}
			break;
		case 3:		// 7秒経过したら、回転开始
			if(7.0f <= pTimer){
				transform.Find("root").GetComponent<Animator>().Play("Endpeople_root_rotate");
				
				GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>().PlayLoop(SE_banzai);
				
				pTimer = 0.0f;
				pState++;
			}
			break;
		case 4:
			break;
		}
	}

	public void BeginAnimation()
	{
		pTimer = 0.0f;
		pState = 1;
		for(int i = 0; i < pNodes.Length; i++){
			Animator		animator = pNodes[i].GetComponent<Animator>();
			animator.Play("Endpeople_appear", 0);
		}
	}
	
	public void Erase()
	{
		Destroy(gameObject);
	}
}
