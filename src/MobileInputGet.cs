using UnityEngine;

public class MobileInputGet : MonoBehaviour {
	public static MobileInputGet instance;
	public bool isTilt;

	void Start () 
	{
		instance = this;
		SelectControl();
	}

	/// <summary>
	/// Steering comes from tilt when Tilt is 1, from the buttons when only Buttons is 1.
	/// </summary>
	public void SelectControl()
	{
		if (PlayerPrefs.GetInt("Tilt") == 1)
		{
			isTilt = true;
		}
		else if (PlayerPrefs.GetInt("Buttons") == 1)
		{
			isTilt = false;
		}
	}
}
