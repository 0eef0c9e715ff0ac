/*
 * Swaps the playing canvas for the finish canvas and nearly stops time once Deneme.isFinished is
 * set, and NextLevel loads the next level or the menu. When the app resumes, it reapplies the
 * audio pause from Sound Settings and writes 0 to AtTheBegin.
 */
using UnityEngine;

public class Finish : MonoBehaviour {
	

	public CanvasGroup finishCanvas;
	public CanvasGroup playingCanvas;

	private void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			// Any value other than 0 or 1 leaves AudioListener.pause unchanged.
			if (PlayerPrefs.GetInt("Sound Settings") == 1)
			{
				
				AudioListener.pause = false;
			}
			
			else if (PlayerPrefs.GetInt("Sound Settings") == 0)
			{
				AudioListener.pause = true;
			}
			PlayerPrefs.SetInt("AtTheBegin",0);
		}
	}


	public void NextLevel()
	{
		if (MadLevelManager.MadLevel.HasNext(MadLevelManager.MadLevel.Type.Level))
		{
			MadLevelManager.MadLevel.LoadNext(MadLevelManager.MadLevel.Type.Level);
		}
		else
		{
			MadLevelManager.MadLevel.LoadLevelByName("Menu");
		}
	}




	
	private void OnGUI()
	{
		
		if (Deneme.isFinished)
		{
			Time.timeScale = 0.00001f;
			playingCanvas.alpha = 0f;
			playingCanvas.blocksRaycasts = false;
			finishCanvas.alpha = 1;
			finishCanvas.blocksRaycasts = true;
			
			
		}
		
	}
	void OnApplicationPause()
	{
		PlayerPrefs.SetInt("AtTheBegin", 1);
	}
	
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("AtTheBegin", 1);
	}
	
}
