/*
 * Forwards each animation event's string to the CS_Animal on the assigned parent object.
 */
using UnityEngine;
public class CS_AnimationEventHandler : MonoBehaviour
{
    public GameObject Obj_parent;

    public void AnimationEventOccured(string theString)
    {
        Obj_parent.GetComponent<CS_Animal>().AnimationEventHandler(theString);
    }
}
