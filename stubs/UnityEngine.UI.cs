// Stand-in for Unity's UI (UnityEngine.UI): the Button, Toggle and Image that the scripts hold, as
// Behaviours on GameObjects. Unity is the host engine and is not rebuilt.
namespace UnityEngine.UI
{
	public class Button : Behaviour { }

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
