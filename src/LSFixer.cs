using UnityEngine;

public class LSFixer : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    // This restores the time scale after scenes that left it near zero.
	    Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
