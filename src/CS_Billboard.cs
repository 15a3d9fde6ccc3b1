/*
 * Turns the object every frame so its forward axis points from the camera through it; if no camera
 * is assigned, it falls back to the object named Main Camera.
 */
using UnityEngine;
public class CS_Billboard : MonoBehaviour
{
    public GameObject gCamera;

    void Awake()
    {
        if(gCamera == null)
        {
            gCamera = GameObject.Find("Main Camera");
            if(gCamera == null)
            {
                print("ビルボードがやっぱカメラをみつけられんぷー");
            }
        }
    }

	void Start ()
    {
    }

    void Update ()
    {
        Vector3 lookDir = transform.position - gCamera.transform.position;
        Quaternion lookRotation = Quaternion.LookRotation(lookDir);

        transform.rotation = lookRotation;
    }
}
