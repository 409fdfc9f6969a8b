/*
 * A cross-promotion icon in the games strip. AddToLayoutExample gives it its game; a click opens
 * that game's store page.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalmera
{
	public class UIButtonIconCrossPromo : MonoBehaviour, IPointerClickHandler
	{
		public games_id GameID;

		public void OnPointerClick (PointerEventData eventData)
		{
			OpenStorePage ();
		}

		public void OpenStorePage ()
		{
			if (GameID == null || string.IsNullOrEmpty (GameID.store_url))
				return;
			Application.OpenURL (GameID.store_url);
		}
	}
}
