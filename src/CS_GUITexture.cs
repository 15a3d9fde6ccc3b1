/*
 * Clears the GUITexture's texture reference when the object is destroyed.
 */
using UnityEngine;


public class CS_GUITexture : MonoBehaviour {



	void	OnDestroy() {
		GUITexture thisGUITexture	= this.GetComponent<GUITexture> ();
		thisGUITexture.texture	= null;
	}


} // end of GUITexture
