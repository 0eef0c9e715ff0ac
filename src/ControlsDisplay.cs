/*
 * Keeps the control toggles and the on-screen left and right buttons in step with the Buttons and
 * Tilt values in PlayerPrefs. Deneme's setters call SelectControl again after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsDisplay : MonoBehaviour {
	public Button left,right;
	public Toggle btn;
	public Toggle tilt;
	public static ControlsDisplay instance;
	// Use this for initialization
	void Start () 
	{
		instance = this;
		ControlsInit();
		SelectControl();
	
	
	}


	void ControlsInit()
	{
		// On first run both keys are missing, so button controls become the stored default.
		if (!PlayerPrefs.HasKey("Buttons") && !PlayerPrefs.HasKey("Tilt") )
		{
			PlayerPrefs.SetInt("Buttons",1);
			PlayerPrefs.SetInt("Tilt",0);
			btn.isOn = true;
			tilt.isOn = false;
		}
		else if (PlayerPrefs.GetInt("Tilt") == 1)
		{
			btn.isOn = false;
			tilt.isOn = true;
		}
		else if (PlayerPrefs.GetInt("Buttons") == 1)
		{
			btn.isOn = true;
			tilt.isOn = false;
		}
	}

	public void SelectControl()
	{
		// Tilt wins when both are 1; when both are 0 neither branch runs and the buttons keep
		// their current state.
		if (PlayerPrefs.GetInt("Tilt") == 1)
		{
			left.gameObject.SetActive(false);
			right.gameObject.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("Buttons") == 1)
		{
			left.gameObject.SetActive(true);
			right.gameObject.SetActive(true);
		}
	}
	
}
