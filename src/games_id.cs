/*
 * One game of the cross-promotion list, as the list file describes it: its id (the strip shows the
 * highest first), name, icon (a file under the server address, or a full URL) and store page.
 */
namespace Zalmera
{
	[System.Serializable]
	public class games_id
	{
		public int game_id;
		public string name;
		public string icon;
		public string store_url;
	}
}
