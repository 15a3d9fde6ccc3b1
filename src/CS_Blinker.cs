/*
 * Pulses the renderer's material color between two preset colors chosen by SetState, until state 0
 * restores white.
 */
using UnityEngine;
public class CS_Blinker : MonoBehaviour
{
    [HideInInspector]
    public int pState;
    private float pDuration;
    private Color pStart;
    private Color pEnd;
    private Color color_off = Color.white;
    /// <summary>
    /// Components above 1 brighten the material beyond its base color.
    /// </summary>
    private Color color_bright_h = new Color(1.5f, 1.5f, 1.5f, 1f);
    private Color color_bright_m = new Color(1.3f, 1.3f, 1.2f, 1f);
    private Color color_dark = new Color(0.8f, 0.8f, 0.8f, 1f);

    void Start()
    {
        pState = 0;
    }

    void Update()
    {
        if (pState != 0)
        {
            // PingPong over Time.time gives a ratio that runs 0 to 1 and back over a period of 2 ×
            // pDuration; for state 1 that is two seconds dark to bright and two seconds back.
            // Because it uses the global clock, the pulse may begin anywhere in its cycle.
            float ratio = Mathf.PingPong(Time.time, pDuration) / pDuration;
            GetComponent<Renderer>().material.color = Color.Lerp(pStart, pEnd, ratio);
        }
    }

    public void SetState(int theState)
    {
        pState = theState;
        switch (pState)
        {
            case 0:
                pDuration = 0;
                GetComponent<Renderer>().material.color = color_off;
                break;
            case 1:
                pStart = color_dark;
                pEnd = color_bright_m;
                pDuration = 2f;
                break;
            case 2:
                pStart = color_dark;
                pEnd = color_bright_h;
                pDuration = 2f;
                break;
            case 3:
                pStart = color_bright_m;
                pEnd = color_bright_h;
                pDuration = 0.3f;
                break;
            case 4:
                pStart = color_dark;
                pEnd = color_bright_h;
                pDuration = 0.7f;
                break;
        }
    }
}
