/*
 * Adds frame time each Update and loads "Menu" once splashtime has passed, drawing a full-screen
 * skinned box until then.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
	
	private float timer = 0.0f;				
	public float splashtime = 2.0f;				
	public GUISkin splashSkin;
	void Update () {
		timer += Time.deltaTime;
		if (splashtime <= timer)
		{
			Application.LoadLevel ("Menu");	
		}
	}
	
	void OnGUI () {
		GUI.skin = splashSkin;
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), string.Empty);
	}
	
}
