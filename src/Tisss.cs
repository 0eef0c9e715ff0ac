/*
 * Plays tissSound for each touch that begins inside a region near the bottom right. With a width
 * of 1200, the integer 1200/6 gives 200, so x must fall between 860 and 1080.
 */
using UnityEngine;

public class Tisss : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	public AudioClip tissSound;
	// Update is called once per frame
	void Update () {
		foreach(Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && touch.position.x > (Screen.width/6)*4.3f) {
				if (touch.position.x < (Screen.width/6)*5.4f) {
					if (touch.position.y > Screen.height/20) {
						if (touch.position.y < Screen.height/4) {
							AudioSource.PlayClipAtPoint (tissSound,transform.position);
						}
					}
				}
			}
		}
	}
}
