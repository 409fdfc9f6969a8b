/*
 * Sorting layer names passed as strings (PickController.SetSortingOrderTo).
 */
namespace Zalmera
{
	public static class kSortingLayer
	{
		public const string S_PICK = "S_PICK";
	}
}
