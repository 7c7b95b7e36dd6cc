/*
 * Stretches the assigned GUI texture to fill the screen once, at startup.
 */
using UnityEngine;

public class FullScreen : MonoBehaviour {

	public GUITexture Image;
	
	void Start () {
		Image.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	void Update () {
	
	}
}
