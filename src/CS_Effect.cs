/*
 * Shows a message effect (stage or wave title, stage clear or game over) under a given parent and
 * builds its digits from prefab instances. CS_EffectManager creates it and calls Init with its
 * list index, kind and parent. Update counts lifeTime down and calls Erase, which removes the
 * entry from the manager's list and then destroys the object. Kinds 10 and 20 get a 6.5 second
 * life at once, kind 11 gets one only when Exit is called, and other kinds stay until erased from
 * outside.
 */
using UnityEngine;

public class CS_Effect : MonoBehaviour
{
	/// <summary>
	/// Seconds left before the effect erases itself. Only positive values count down, so a negative
	/// value means there is no time limit.
	/// </summary>
	public float		lifeTime;

	/// <summary>
	/// Digit prefabs for 0 to 9, looked up by GetNumPrefab; Pf_question is returned for -1.
	/// </summary>
	public GameObject	Pf_num0;
	public GameObject	Pf_num1;
	public GameObject	Pf_num2;
	public GameObject	Pf_num3;
	public GameObject	Pf_num4;
	public GameObject	Pf_num5;
	public GameObject	Pf_num6;
	public GameObject	Pf_num7;
	public GameObject	Pf_num8;
	public GameObject	Pf_num9;
	public GameObject	Pf_question;

	/// <summary>
	/// Anchor objects for each digit: suffix 0 is the ones place, 1 the tens and 2 the hundreds.
	/// </summary>
	public GameObject	keta_stage_0;
	public GameObject	keta_stage_1;
	public GameObject	keta_wave_0;
	public GameObject	keta_wave_1;
	public GameObject	keta_quota_0;
	public GameObject	keta_quota_1;
	public GameObject	keta_quota_2;

	private CS_EffectManager	gEffectManager;
	/// <summary>
	/// Position of this effect in the manager's effectList, which Erase passes back; it is set to
	/// -1 once erased.
	/// </summary>
	private int		pIndex;
	private int		pKind;
	private float	pTimer;



	// Use this for initialization
	void Awake ()
	{
		// Needs an object named EffectManager in the scene when this object awakes.
		gEffectManager = GameObject.Find("EffectManager").GetComponent<CS_EffectManager>();
		lifeTime = -1.0f;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void Init(int theIndex, int theKind, Transform theParent)
	{
		pIndex = theIndex;
		pKind = theKind;
		switch(pKind){
		case 10:	// ステージ名
		case 20:	// ウェーブ名
			lifeTime = 6.5f;
			transform.SetParent(theParent);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			// Kinds 10 and 20 share one prefab, so only the child that fits the kind is shown.
			if(pKind == 10){
				transform.Find("mes_stage").gameObject.SetActive(true);
				transform.Find("mes_wave").gameObject.SetActive(false);
			}else{
				transform.Find("mes_stage").gameObject.SetActive(false);
				transform.Find("mes_wave").gameObject.SetActive(true);
			}
			SetStageNum();
			SetQuotaAndAnimation();
			break;
			
		case 11:	// ステージクリア
		case 12:	// ゲームオーバー
		// Stage clear, game over and unknown kinds keep lifeTime at -1 and are only attached to
		// the parent.
		default:
			transform.SetParent(theParent);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(0 < lifeTime){
			lifeTime -= Time.deltaTime;
			// Erase runs once, in the frame when the countdown crosses zero.
			if(lifeTime <= 0){
				Erase();
			}
		}
	}
	
	public void Exit()
	{
		switch(pKind){
		case 11:	// ステージクリア
			transform.Find("mes_stage_B").GetComponent<Animator>().CrossFade("Mes_stage_B_2", 0.2f, 0);
			transform.Find("mes_clear").GetComponent<Animator>().CrossFade("Mes_clear_2", 0.2f, 0);
			// Gives the fade-out animations 0.7 seconds before Update erases the effect; other
			// kinds ignore Exit.
			lifeTime = 0.7f;
			break;
		default:
			break;
		}
	}
	
	private void SetQuotaAndAnimation()
	{
		// Digits are taken from the ones place upward. For example, 125 plays Mes_quota_3_0 and
		// places 5, 2 and 1 on the ones, tens and hundreds anchors. Only the three lowest digits
		// have an anchor.
		int		quotaNum = GameObject.Find("GameManager").GetComponent<CS_GameManager>().defaultQuota;

		if(quotaNum < 10){
			transform.Find("mes_quota").GetComponent<Animator>().Play("Mes_quota_1_0");
		}else if(quotaNum < 100){
			transform.Find("mes_quota").GetComponent<Animator>().Play("Mes_quota_2_0");
		}else{
			transform.Find("mes_quota").GetComponent<Animator>().Play("Mes_quota_3_0");
		}

		GameObject		num;
		int				n;

		n = quotaNum % 10;
		num = Instantiate(GetNumPrefab(n), keta_quota_0.transform.position, Quaternion.identity);
		num.transform.SetParent(keta_quota_0.transform);
		// Local placement is set after parenting, so it is relative to the anchor and replaces the
		// spawn position.
		num.transform.localPosition = new Vector3(0, -67, 0);
		num.transform.localRotation = Quaternion.Euler(0, 180, 0);
		num.transform.localScale = new Vector3(1800, 1800, 1800);

		if(10 <= quotaNum){
			quotaNum -= n;
			quotaNum = quotaNum / 10;
			n = quotaNum % 10;
			num = Instantiate(GetNumPrefab(n), keta_quota_1.transform.position, Quaternion.identity);
			num.transform.SetParent(keta_quota_1.transform);
			num.transform.localPosition = new Vector3(0, -67, 0);
			num.transform.localRotation = Quaternion.Euler(0, 180, 0);
			num.transform.localScale = new Vector3(1800, 1800, 1800);
			
			if(10 <= quotaNum){
				quotaNum -= n;
				quotaNum = quotaNum / 10;
				n = quotaNum % 10;
				num = Instantiate(GetNumPrefab(n), keta_quota_2.transform.position, Quaternion.identity);
				num.transform.SetParent(keta_quota_2.transform);
				num.transform.localPosition = new Vector3(0, -67, 0);
				num.transform.localRotation = Quaternion.Euler(0, 180, 0);
				num.transform.localScale = new Vector3(1800, 1800, 1800);
			}
		}
	}
	
	private void SetStageNum()
	{
		// Shows stageNum plus one as two digits. For example, 11 becomes 12, giving n = 2 and a
		// tens digit of 1. A tens value of 10 or more is reduced to its last digit.
		int		stageNum = GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>().stageNum + 1;
		int		n;
		
		n = stageNum % 10;
		stageNum -= n;
		stageNum = stageNum / 10;
		if(10 <= stageNum){
			stageNum = stageNum % 10;
		}

		GameObject		num;
		
		num = Instantiate(GetNumPrefab(n), keta_stage_0.transform.position, Quaternion.identity);
		// Wave titles use the wave anchors, while the spawn position still comes from the stage
		// anchors. The local position set below replaces it in either case.
		if(pKind == 10){
			num.transform.SetParent(keta_stage_0.transform);
		}else{
			num.transform.SetParent(keta_wave_0.transform);
		}
		num.transform.localPosition = new Vector3(0, -60, 0);
		num.transform.localRotation = Quaternion.Euler(0, 180, 0);
		num.transform.localScale = new Vector3(1600, 1600, 1600);

		num = Instantiate(GetNumPrefab(stageNum), keta_stage_1.transform.position, Quaternion.identity);
		if(pKind == 10){
			num.transform.SetParent(keta_stage_1.transform);
		}else{
			num.transform.SetParent(keta_wave_1.transform);
		}
		num.transform.localPosition = new Vector3(0, -60, 0);
		num.transform.localRotation = Quaternion.Euler(0, 180, 0);
		num.transform.localScale = new Vector3(1600, 1600, 1600);
	}
	
	private GameObject GetNumPrefab(int theNum)
	{
		// Any value outside -1 to 9 falls back to the zero prefab.
		switch(theNum){
		case -1:	return Pf_question;
		case 0:		return Pf_num0;
		case 1:		return Pf_num1;
		case 2:		return Pf_num2;
		case 3:		return Pf_num3;
		case 4:		return Pf_num4;
		case 5:		return Pf_num5;
		case 6:		return Pf_num6;
		case 7:		return Pf_num7;
		case 8:		return Pf_num8;
		case 9:		return Pf_num9;
		default:	return Pf_num0;
		}
	}
	
	/// <summary>
	/// The manager calls this after an earlier entry is removed, so pIndex keeps matching the list
	/// position.
	/// </summary>
	public void ReNumber(int theIndex)
	{
		pIndex = theIndex;
	}
	
	public void Erase()
	{
		// Removal must happen before pIndex is cleared, because it uses the current index.
		gEffectManager.RemoveFromEffectList(pIndex);
		pIndex = -1;
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
	}
}
