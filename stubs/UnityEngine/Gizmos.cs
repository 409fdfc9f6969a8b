// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Gizmos, editor drawing that
// draws nothing here (color is only kept).
namespace UnityEngine
{
	public static class Gizmos
	{
		static Color current = Color.white;

		public static Color color
		{
			get { return current; }
			set { current = value; }
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
