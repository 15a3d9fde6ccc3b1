/*
 * Creates message and floating score effects and keeps them in one list whose positions double as
 * the IDs the effects hold. Each new effect gets its position from AddToEffectList and passes it
 * back when it is removed. RemoveFromEffectList then renumbers the remaining entries so each
 * stored index stays equal to its position. Reset, which runs at Start, erases all entries and
 * starts a fresh list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_EffectManager : MonoBehaviour
{
	public GameObject			Pf_Mes_StageStart;
	public GameObject			Pf_Mes_StageClear;
	public GameObject			Pf_Mes_GameOver;
	public GameObject			Pf_FloatingScore;

	[HideInInspector]
	public List<GameObject>		effectList;



	// Use this for initialization
	void Start()
	{
		Reset();
	}

	public void Reset()
	{
		ClearEffectList();
	}

	public void MakeEffectUnderParent(int theKind, Transform theParent)
	{
		GameObject		thePrefab;

		switch(theKind){
		// Kind 20 (wave) and unknown kinds reuse the stage start prefab; CS_Effect.Init picks what
		// is shown.
		case 10:	thePrefab = Pf_Mes_StageStart; break;
		case 11:	thePrefab = Pf_Mes_StageClear; break;
		case 12:	thePrefab = Pf_Mes_GameOver; break;
		case 20:	thePrefab = Pf_Mes_StageStart; break;
		default:	thePrefab = Pf_Mes_StageStart; break;
		}

		GameObject		eff = Instantiate(thePrefab, theParent.position, Quaternion.identity);
		int				n;
		
		n = AddToEffectList(eff);
		eff.GetComponent<CS_Effect>().Init(n, theKind, theParent);
	}

	public void ExitAll()
	{
		if(0 < effectList.Count){
			for(int i = 0; i < effectList.Count; i++){
				// Floating scores in the same list have no CS_Effect.
				CS_Effect eff = effectList[i].GetComponent<CS_Effect>();
				if(eff != null){
					eff.Exit();
				}
			}
		}
	}

	public void MakeFloatingScore(Vector3 thePosition, int thePoint, int theMagnification)
	{
		GameObject	eff = Instantiate(Pf_FloatingScore, thePosition, Quaternion.identity);
		int			n;
		
		n = AddToEffectList(eff);
		eff.GetComponent<CS_FloatingScore>().Init(n, thePoint, theMagnification);
	}

#region エフェクトリスト
	// エフェクトリストに登録、リストの番号を返す
	public int AddToEffectList(GameObject theEffectObject)
	{
		effectList.Add(theEffectObject);
		// The index stays valid only until an earlier entry is removed; RemoveFromEffectList then
		// sends the new value through ReNumber.
		return (effectList.Count - 1);
	}
	
	public void RemoveFromEffectList(int theIndex)
	{
		effectList.RemoveAt(theIndex);
		
		// Every remaining entry is renumbered, not only those after the removed one, which keeps
		// each stored index equal to its position.
		for(int i = 0; i < effectList.Count; i++){
			GameObject		eff = effectList[i];
			
			if(eff.GetComponent<CS_FloatingScore>() != null){
				eff.GetComponent<CS_FloatingScore>().ReNumber(i);
			}else if(eff.GetComponent<CS_Effect>() != null){
				eff.GetComponent<CS_Effect>().ReNumber(i);
			}
		}
	}
	
	public void ClearEffectList()
	{
		if(effectList != null){
			if(0 < effectList.Count){
				// Walks from the end because erasing a CS_Effect removes its entry, which would
				// shift entries not yet visited in a forward loop.
				for(int i = (effectList.Count-1); 0 <= i; i--){
					GameObject eff = effectList[i];
					if(eff != null){
						if(eff.GetComponent<CS_FloatingScore>() != null){
							eff.GetComponent<CS_FloatingScore>().Erase();
						}else if(eff.GetComponent<CS_Effect>() != null){
							eff.GetComponent<CS_Effect>().Erase();
						}
					}
				}
			}
			effectList = null;
		}
		effectList = new List<GameObject>();
		
		// Frees assets that are no longer referenced once the effects are destroyed.
		Resources.UnloadUnusedAssets();
	}
#endregion
}
