/*
 * Rebuilds a horizontal strip of promotional game buttons each time the Parse controller reports a
 * batch of icons and game ids. When the main menu scene loads, it clears the controller's data and
 * asks it to fetch the objects again. The handler copies both lists to arrays, sorts them together
 * by game_id and then reverses them, so the highest id comes first. It then sizes the scroll area
 * at 150 units per item and creates one button per id. The icon at each index is paired with the
 * id at the same index throughout.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Zalmera
{
    public class AddToLayoutExample: MonoBehaviour
    {
        public GameObject prefab;
        public Transform itemsContainer;

        public MenuLayoutScroll menuScroll;

        float crosspromoDownloadedTime;

        void Start()
        {
            // If either singleton is missing, the exception is swallowed. A subscription made
            // before the failure stays in place.
            try
            {
                Singleton<ParseController>.instance.OnDownloadedIcons += HandleDownloadedIcons;
                
                EventsManager.Instance.OnLoadScene += HandleLoadScene;
            }
            catch (System.Exception)
            {
            }
        }

        private void OnDestroy()
        {
            try
            {
                Singleton<ParseController>.instance.OnDownloadedIcons -= HandleDownloadedIcons;

                EventsManager.Instance.OnLoadScene -= HandleLoadScene;
            }
            catch
            {
            }
        }

        private void DeleteCrossPromoObjects()
        {
            MenuLayout ml = MenuCanvas.Instance.GetLayout(MenuLayout.LayoutType.GamesLayout);
            // The list is emptied before the children are destroyed. Destroy takes effect at the
            // end of the frame, so old children still exist while the new ones are added.
            ml.layoutItems.Clear();

            if (itemsContainer.childCount > 0)
            {
                foreach (Transform item in itemsContainer)
                {
                    Destroy(item.gameObject);
                }
            }
        }

        private void HandleDownloadedIcons(List<Sprite> icons, List<games_id> gameIDs)
        {
            // An empty batch leaves the current strip untouched.
            if (icons.Count == 0 || gameIDs.Count == 0)
            {
                print("#### AddToLayoutExample: 0 icons || 0 IDs");
                return;
            }
            DeleteCrossPromoObjects();
            MenuLayout ml = MenuCanvas.Instance.GetLayout(MenuLayout.LayoutType.GamesLayout);

            games_id tempGID = null;
            Sprite tempGIcon = null;
            // Copying into arrays lets the sort reorder items without changing the caller's lists.
            games_id[] gameIDss = new games_id[gameIDs.Count];
            for(int i = 0; i < gameIDs.Count; i++)
            {
                gameIDss[i] = gameIDs[i];
            }
            Sprite[] iconss = new Sprite[icons.Count];
            for (int i = 0; i < icons.Count; i++)
            {
                iconss[i] = icons[i];
            }
            // Each swap moves the icon with its id. For ids 3,1,2 the passes give 1,2,3, and the
            // reverse below turns this into 3,2,1.
            for (int write = 0; write < gameIDss.Length; write++)
            {
                for (int sort = 0; sort < gameIDss.Length - 1; sort++)
                {
                    if (gameIDss[sort].game_id > gameIDss[sort + 1].game_id)
                    {
                        tempGID = gameIDss[sort + 1];
                        gameIDss[sort + 1] = gameIDss[sort];
                        gameIDss[sort] = tempGID;

                        tempGIcon = iconss[sort + 1];
                        iconss[sort + 1] = iconss[sort];
                        iconss[sort] = tempGIcon;
                    }
                }
            }

            System.Array.Reverse(gameIDss);
            System.Array.Reverse(iconss);
            int count = gameIDss.Length;
            // Each item takes 150 units, so three games make a strip 450 wide. The scroll position
            // goes back to the start.
            menuScroll.SetWidth(150 * count);
            menuScroll.rect.anchoredPosition = new Vector2(0, menuScroll.rect.anchoredPosition.y);
            itemsContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(150*count,170);
            itemsContainer.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            for (int i = 0; i < count; i++) {

                GameObject go = GameObject.Instantiate<GameObject>(prefab);
                go.name = "game_id_" + gameIDss[i].game_id;
                go.GetComponent<Image>().sprite = iconss[i];
                go.GetComponent<UIButtonIconCrossPromo>().GameID = gameIDss[i];
                // Items are parented after they are created, and their scale is reset to one
                // afterwards.
                go.transform.SetParent(itemsContainer);
                go.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }
        }

        private void HandleLoadScene(Scene.Type type)
        {
            // Only a main menu load triggers a refetch, and only when the controller exists.
            if (type == Scene.Type.MainMenu && Singleton<ParseController>.instance != null)
            {
                Singleton<ParseController>.instance.ClearForReload();
                Singleton<ParseController>.instance.GetCrossMarketingObjects();
            }
            return;
        }


    }
}
