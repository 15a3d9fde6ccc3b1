/*
 * Entry scene that makes sure a Canvas and a ValueHolder exist, creating them from prefabs if not
 * tagged in the scene, then in Start stops any sound, unloads unused assets, saves PlayerPrefs and
 * loads the scene named by the ValueHolder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  // // 追加 //

public class CS_LoadManager : MonoBehaviour {
	public  GameObject Pf_ValueHolder;
	public  GameObject Pf_Canvas;

	CS_ValueHolder gValueHolder;
	CS_SoundMachine gSoundMachine;

	void Awake()
	{
		Screen.sleepTimeout=SleepTimeout.NeverSleep;

		GameObject Canvas=GameObject.FindWithTag("Canvas");
		if(Canvas==null){
			Canvas=Instantiate(Pf_Canvas,new Vector3(0,0,0),Quaternion.identity);
		}

		GameObject GO=GameObject.FindWithTag("ValueHolder");
		if(GO==null){
			GO=Instantiate(Pf_ValueHolder,new Vector3(0,0,0),Quaternion.identity);
		}

		gValueHolder=GO.GetComponent<CS_ValueHolder>();

		GO=GameObject.FindWithTag("SoundMachine");
		// Without a SoundMachine the field stays null, which Start checks before stopping sound.
		if(GO==null)return;

		gSoundMachine=GO.GetComponent<CS_SoundMachine>();

	}
	void Start () {
		if(gSoundMachine!=null){
			gSoundMachine.StopBGM();
			gSoundMachine.StopLoop();
		}
		Resources.UnloadUnusedAssets();
		PlayerPrefs.Save();

		SceneManager.LoadScene (gValueHolder.loadingSceneName);
	}

	void Update () {
	
	}
	void OnDestroy()
	{
		Pf_ValueHolder=null;
	}


}
