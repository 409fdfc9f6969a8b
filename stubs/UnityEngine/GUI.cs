// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): GUI, the immediate
// mode controls. Nothing is drawn, no control is ever pressed, and the frame loop does not call OnGUI.
namespace UnityEngine
{
	public class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}
