/*
 * Draws a button just left of the pause button that swaps the enabled state of two cameras while
 * play is neither paused nor finished.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour {
	public Camera mainCam;
	public Camera interiorCam;
	public Texture cam;
	public GUISkin gameplaySkin;

	private void OnGUI()
	{
		GUI.skin = gameplaySkin;
		if( !GUIElements.isPaused && !GUIElements.isFinished) 
		{
			if (GUI.Button(new Rect(Screen.width - Screen.height/5 - Screen.height/6,Screen.height/50,
			                        Screen.height/6,Screen.height/6),cam))
			{
				mainCam.enabled = !mainCam.enabled;
				interiorCam.enabled = !interiorCam.enabled;
				
			}
			

		}

	
	}
	
}
