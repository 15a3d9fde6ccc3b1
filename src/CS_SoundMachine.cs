/*
 * Plays the game's audio through four child AudioSources built from one prefab: a looping music
 * source, a jingle source, a sound-effect source and a looping ambient source. PlayBGM and
 * PlaySubBGM share the music source, and PlayLoop drives the ambient source on its own. PlaySE
 * only queues clips, and LateUpdate plays that queue once per frame after moving to the main
 * camera. The string pState holds the fade that FadeBGM starts and Update advances; several play
 * and resume calls cancel it by setting "NOTHING".
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_SoundMachine : MonoBehaviour {

	public GameObject Pf_AudioSource_box;
	/// <summary>
	/// "FADEOUT" while the music fades; any other value leaves Update idle. It starts as null,
	/// which matches no case.
	/// </summary>
	[HideInInspector]public string pState;
	/// <summary>
	/// The clip PlayBGM last accepted and RetrieveBGM resumes. PlaySubBGM does not change it, so it
	/// survives a sub BGM.
	/// </summary>
	[HideInInspector]public AudioClip pBGM;
	[HideInInspector]public AudioClip pLoop;

	GameObject pAudioSourceBox_BGM;
	GameObject pAudioSourceBox_Jingle;
	GameObject pAudioSourceBox_SE;
	GameObject pAudioSourceBox_Loop;
	/// <summary>
	/// Clips queued during the current frame, without duplicates; LateUpdate drains it.
	/// </summary>
	List<AudioClip> SEList;

	CS_ValueHolder gValueHolder;

	void Awake () {
		// Keeps the machine and its child sources alive across scene loads, so music can carry
		// over a scene change.
		DontDestroyOnLoad (gameObject);
		// Each source starts silent (playOnAwake off, Stop) and has dopplerLevel 0, so following
		// the moving camera never shifts its pitch. Only the loop flags differ between the four
		// sources.
		pAudioSourceBox_BGM = GameObject.Instantiate(Pf_AudioSource_box, new Vector3(0,0,0), Quaternion.identity);
		pAudioSourceBox_BGM.transform.parent = this.transform;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().playOnAwake = false;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().dopplerLevel = 0;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Stop();

		pAudioSourceBox_Jingle = GameObject.Instantiate(Pf_AudioSource_box, new Vector3(0,0,0), Quaternion.identity);
		pAudioSourceBox_Jingle.transform.parent = this.transform;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().playOnAwake = false;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().dopplerLevel = 0;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().loop = false;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
		
		pAudioSourceBox_SE = GameObject.Instantiate(Pf_AudioSource_box, new Vector3(0,0,0), Quaternion.identity);
		pAudioSourceBox_SE.transform.parent = this.transform;
		pAudioSourceBox_SE.GetComponent<AudioSource>().playOnAwake = false;
		pAudioSourceBox_SE.GetComponent<AudioSource>().dopplerLevel = 0;
		pAudioSourceBox_SE.GetComponent<AudioSource>().loop = false;
		pAudioSourceBox_SE.GetComponent<AudioSource>().Stop();

		pAudioSourceBox_Loop = GameObject.Instantiate(Pf_AudioSource_box, new Vector3(0,0,0), Quaternion.identity);
		pAudioSourceBox_Loop.transform.parent = this.transform;
		pAudioSourceBox_Loop.GetComponent<AudioSource>().playOnAwake = false;
		pAudioSourceBox_Loop.GetComponent<AudioSource>().dopplerLevel = 0;
		pAudioSourceBox_Loop.GetComponent<AudioSource>().loop = true;
		pAudioSourceBox_Loop.GetComponent<AudioSource>().Stop();
		
		SEList = new List<AudioClip> ();
	}

	void Start () {
		GameObject valueHolder = GameObject.FindWithTag("ValueHolder");
		if(valueHolder==null){
			print ("SoundMachine:バリューホルダが見つからないよ！");
		}else{
			gValueHolder = valueHolder.GetComponent<CS_ValueHolder>();
		}
		
		// The global listener volume comes from the holder, or is 0 when sound is toggled off.
		if(gValueHolder.toggleSound){
			AudioListener.volume = gValueHolder.soundVolume;
		}else{
			AudioListener.volume = 0;
		}
	}

	// Update is called once per frame
	void Update () {
		switch(pState){
		case "FADEOUT":
			// Drops volume by 0.5 per second: from 1 it reaches 0 after 2 seconds. StopBGM then
			// clears pBGM, so RetrieveBGM cannot bring the faded music back.
			pAudioSourceBox_BGM.GetComponent<AudioSource>().volume -= Time.deltaTime * 0.5f;
			if(pAudioSourceBox_BGM.GetComponent<AudioSource>().volume <= 0){
				StopBGM();
				pState = "NOTHING";
			}
			break;
		}
	}

	void LateUpdate () {
		GameObject mainCamera = GameObject.Find("Main Camera");
		if(mainCamera){
			Transform camTransform = mainCamera.transform;
			// Copying the camera pose keeps the child sources at a fixed offset from the camera.
			transform.position = camTransform.position;
			transform.rotation = camTransform.rotation;
		}else{
			print ("SoundMachine:Main Cameraがいない！");
		}

		//たまったSEを全部出す
		for(int i=0;i<SEList.Count;i++){
			// Each queued clip plays once as a one-shot, so several can overlap on one source.
			pAudioSourceBox_SE.GetComponent<AudioSource>().PlayOneShot(SEList[i]);
			pAudioSourceBox_SE.GetComponent<AudioSource>().loop = false;
		}
		SEList = null;
		// A fresh list starts the next frame's queue.
		SEList = new List<AudioClip>();
	}

//----BGM再生関連----
	//BGM鳴らす
	public void PlayBGM(AudioClip theBGM){

		// The BGM restarts only for a new clip, a stopped source or one playing a sub BGM, or a
		// fade in progress. Asking again for the clip already playing leaves it alone.
		if(theBGM != null){
			bool shouldPlay = false;
			if(pBGM==null){
				pBGM = theBGM;
				shouldPlay = true;
			}
			else if(theBGM!=pBGM){
				pBGM = theBGM;
				shouldPlay = true;
			}
			else if(!pAudioSourceBox_BGM.GetComponent<AudioSource>().isPlaying || pAudioSourceBox_BGM.GetComponent<AudioSource>().clip != pBGM){
				shouldPlay = true;
			}
			else if(pState == "FADEOUT"){
				shouldPlay = true;
			}

			if(shouldPlay){
				//通常のBGMが鳴り出したら、すぐにジングルが終了する。通常のBGM優先。
				pState = "NOTHING";
				pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
				pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = pBGM;
				pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
				// Resetting to 1 undoes any volume a fade left lowered.
				pAudioSourceBox_BGM.GetComponent<AudioSource>().volume = 1;
				pAudioSourceBox_BGM.GetComponent<AudioSource>().Play();
			}
		}else{
			print ("サウンドマシーン：nullのＢＧＭを鳴らそうとしてますよー");
		}
	}
	//BGM止める
	public void StopBGM(){
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Stop();
		pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = null;
		// With pBGM null, the next PlayBGM of the same clip takes the first branch and starts it.
		pBGM = null;
	}
	//BGM一時停止
	public void PauseBGM(){
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Pause ();
	}
	//一時停止したBGM再開
	public void RetrieveBGM(){
		// Resuming cancels any fade and restores full volume. It puts pBGM back even if a sub BGM
		// had replaced it.
		pState = "NOTHING";
		if(pBGM != null){
			pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = pBGM;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().volume = 1;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().Play();
		}else{
			print ("リトリーブできない。pBGMは"+ pBGM);
		}
	}
	//BGMフェードアウト
	public void FadeBGM(){
		// Only sets the state; Update lowers the volume each frame.
		pState = "FADEOUT";
	}

	//ジングル用メソッド
	//ジングル鳴らす
	public void PlaySubBGM(AudioClip theBGM){
		if(theBGM != null){
			//ジングルはそれまで鳴っていたジングルを強制終了することあり
			pState = "NOTHING";
			pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
			//ジングルはBGMの再生有無関係なくすぐにBGMを停止して鳴らし始める
			pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = theBGM;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().volume = 1;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().Play();
		}
	}
	//ジングル止める
	public void StopSubBGM(){
		// Stops whatever the music source holds but keeps pBGM.
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Stop();
		pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = null;
	}

	public void PlayJingle(AudioClip theAudioClip){
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().PlayOneShot(theAudioClip);
	}

	public void StopJingle(){
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
	}

	//SE鳴らす
	public void PlaySE(AudioClip theAudioClip){
		// A clip already queued this frame is skipped. Three torpedoes firing SE_Fire in one frame
		// give one PlayOneShot.
		if(SEList.Contains(theAudioClip)){
		}else{
			SEList.Add(theAudioClip);
		}
	}

	//----ループ再生関連----
	//ループ鳴らす
	public void PlayLoop(AudioClip theLoop){
		
		if(theLoop != null){
			bool shouldPlay = false;
			// Same restart rule as PlayBGM, without the sub-clip and fade cases.
			if(pLoop==null){
				pLoop = theLoop;
				shouldPlay = true;
			}
			else if(theLoop!=pLoop){
				pLoop = theLoop;
				shouldPlay = true;
			}
			else if(!pAudioSourceBox_Loop.GetComponent<AudioSource>().isPlaying){
				shouldPlay = true;
			}
			
			if(shouldPlay){
				//通常のループが鳴り出したら、すぐに他のが終了する。通常のループ優先。
				pState = "NOTHING";
				pAudioSourceBox_Loop.GetComponent<AudioSource>().clip = pLoop;
				pAudioSourceBox_Loop.GetComponent<AudioSource>().loop = true;
				pAudioSourceBox_Loop.GetComponent<AudioSource>().volume = 1;
				pAudioSourceBox_Loop.GetComponent<AudioSource>().Play();
			}
		}else{
			print ("サウンドマシーン：nullのループを鳴らそうとしてますよー");
		}
	}
	//ループ止める
	public void StopLoop(){
		pAudioSourceBox_Loop.GetComponent<AudioSource>().Stop();
		pAudioSourceBox_Loop.GetComponent<AudioSource>().clip = null;
		// Clearing pLoop makes RetrieveLoop print instead of playing.
		pLoop = null;
	}
	//ループ一時停止
	public void PauseLoop(){
		pAudioSourceBox_Loop.GetComponent<AudioSource>().Pause ();
	}
	//一時停止したループ再開
	public void RetrieveLoop(){
		pState = "NOTHING";
		if(pLoop != null){
			pAudioSourceBox_Loop.GetComponent<AudioSource>().clip = pLoop;
			pAudioSourceBox_Loop.GetComponent<AudioSource>().loop = true;
			pAudioSourceBox_Loop.GetComponent<AudioSource>().volume = 1;
			pAudioSourceBox_Loop.GetComponent<AudioSource>().Play();
		}else{
			print ("リトリーブできない。pLoopは"+ pLoop);
		}
	}


	//----オプション関連----
	public void ToggleMute(){
		// Both pause and volume follow the holder's current values. Those values must already be
		// changed when this is called.
		AudioListener.pause = !gValueHolder.toggleSound;
		
		if(gValueHolder.toggleSound){
			AudioListener.volume = gValueHolder.soundVolume;
		}else{
			AudioListener.volume = 0;
		}
	}
}
