/*
 * Fits the camera's pixel rectangle to the screen using values from the ValueHolder, then fixes
 * the aspect at 2:3.
 */
using UnityEngine;
public class CS_Camera : MonoBehaviour
{
    
	void Start ()
    {
        CS_ValueHolder gVH = GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>();
        // Mode 1 spans the screen width, with height = width × initialAspect, shifted up by
        // offsetY. Mode 2 spans the screen height, with width = height / initialAspect, shifted by
        // offsetX. For example, a width of 1080 and initialAspect 1.5 give a height of 1620.
        if(gVH.tateyoko == 1)
        {
            float offsetX = 0;
            float offsetY = gVH.offsetY;
            float w = Screen.width;
            float h = Screen.width * gVH.initialAspect;
            GetComponent<Camera>().pixelRect = new Rect(offsetX, offsetY, w, h);
        }
        else if(gVH.tateyoko == 2)
        {
            float offsetX = gVH.offsetX;
            float offsetY = 0;
            float h = Screen.height;
            float w = Screen.height / gVH.initialAspect;
            GetComponent<Camera>().pixelRect = new Rect(offsetX, offsetY, w, h);
        }
        else
        {
            GetComponent<Camera>().pixelRect = new Rect(0, 0, Screen.width, Screen.height);
        }
        GetComponent<Camera>().aspect = 2f / 3f;
    }

    void Update ()
    {
    }
}
