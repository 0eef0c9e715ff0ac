using UnityEngine;

public class Loading : MonoBehaviour
{
	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () 
	{
	    // This runs every frame until a load starts; Continue is tried first, otherwise the next
	    // level is loaded.
	    if (MadLevelManager.MadLevel.hasExtension && MadLevelManager.MadLevel.CanContinue())
	    {
	        MadLevelManager.MadLevel.Continue();
	    }
        else if (MadLevelManager.MadLevel.HasNext(MadLevelManager.MadLevel.Type.Level))
		{
			MadLevelManager.MadLevel.LoadNext(MadLevelManager.MadLevel.Type.Level);
		}
	}
}
