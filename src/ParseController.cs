/*
 * The cross-promotion client. GetCrossMarketingObjects reads the list of games (games.json) from the
 * server named by the environment variable CROSSPROMO_URL (http://…, file://… or a local folder),
 * then each game's icon, and reports the icons and the games that have one, paired by index, through
 * OnDownloadedIcons (AddToLayoutExample builds its strip from them). A game whose icon does not load
 * is left out. Without the setting, or when the list cannot be read, the report is two empty lists.
 * ClearForReload drops a fetch in progress and what was read. The list is fetched once at start.
 *
 * games.json: {"games":[{"game_id":1,"name":"…","icon":"icons/game1.png","store_url":"…"}, …]}
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Zalmera
{
	public class ParseController : MonoBehaviour
	{
		public const string UrlSetting = "CROSSPROMO_URL";
		public const string ListFile = "games.json";

		public System.Action<List<Sprite>, List<games_id>> OnDownloadedIcons;

		[System.Serializable]
		public class GamesList
		{
			public games_id[] games;
		}

		List<Sprite> icons = new List<Sprite> ();
		List<games_id> gameIDs = new List<games_id> ();
		bool fetchedOnce;

		void Start ()
		{
			if (!fetchedOnce)
				GetCrossMarketingObjects ();
		}

		public void ClearForReload ()
		{
			StopAllCoroutines ();
			icons = new List<Sprite> ();
			gameIDs = new List<games_id> ();
		}

		public void GetCrossMarketingObjects ()
		{
			fetchedOnce = true;
			StopAllCoroutines ();
			StartCoroutine (Download ());
		}

		IEnumerator Download ()
		{
			List<Sprite> newIcons = new List<Sprite> ();
			List<games_id> newGames = new List<games_id> ();

			string baseUrl = BaseUrl ();
			if (string.IsNullOrEmpty (baseUrl)) {
				Finish (newIcons, newGames);
				yield break;
			}

			WWW listRequest = new WWW (Combine (baseUrl, ListFile));
			yield return listRequest;
			if (!string.IsNullOrEmpty (listRequest.error)) {
				Debug.Log ("### ParseController: list not read: " + listRequest.error);
				Finish (newIcons, newGames);
				yield break;
			}

			GamesList list = null;
			try {
				list = JsonUtility.FromJson<GamesList> (listRequest.text);
			} catch (System.Exception e) {
				Debug.Log ("### ParseController: list not understood: " + e.Message);
			}
			if (list == null || list.games == null) {
				Finish (newIcons, newGames);
				yield break;
			}

			foreach (games_id game in list.games) {
				if (game == null || string.IsNullOrEmpty (game.icon))
					continue;
				WWW iconRequest = new WWW (Combine (baseUrl, game.icon));
				yield return iconRequest;
				Texture2D texture = string.IsNullOrEmpty (iconRequest.error) ? iconRequest.texture : null;
				if (texture == null) {
					Debug.Log ("### ParseController: icon of game " + game.game_id + " not read: " + iconRequest.error);
					continue;
				}
				Sprite icon = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
				icon.name = "crosspromo_" + game.game_id;
				newIcons.Add (icon);
				newGames.Add (game);
			}

			Finish (newIcons, newGames);
		}

		void Finish (List<Sprite> newIcons, List<games_id> newGames)
		{
			icons = newIcons;
			gameIDs = newGames;
			TriggerDownloadedIcons ();
		}

		void TriggerDownloadedIcons ()
		{
			if (OnDownloadedIcons != null)
				OnDownloadedIcons (icons, gameIDs);
		}

		static string BaseUrl ()
		{
			string setting = System.Environment.GetEnvironmentVariable (UrlSetting);
			if (string.IsNullOrEmpty (setting))
				return null;
			setting = setting.Trim ();
			// A plain folder is read as a file:// address.
			if (!setting.Contains ("://"))
				setting = new System.Uri (System.IO.Path.GetFullPath (setting)).AbsoluteUri;
			return setting;
		}

		static string Combine (string baseUrl, string file)
		{
			if (file.Contains ("://"))
				return file;
			return baseUrl.TrimEnd ('/') + "/" + file.TrimStart ('/');
		}
	}
}
