/*
 * Drives a menu bar of sliding item layouts on a UI canvas. Awake sets the canvas to scale from a
 * 1280x960 reference and collects the child MenuLayout and MenuButton components once. Button
 * presses go through SwapToLayout, which opens one layout and hides the rest. When the set of
 * visible layouts moves between none and some, it raises LayoutsStatusChanged and slides the
 * ScreenManager transform by menuHeight, keeping the offset in bonusHeight. Scene loads reported
 * by EventsManager show or hide the menu, and world objects enter a layout as snapshots that
 * ScreenshotCamera renders into a RenderTexture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Zalmera
{

    [RequireComponent(typeof(Canvas))]
    [RequireComponent(typeof(CanvasScaler))]
    public class MenuCanvas : MonoBehaviour
    {
        /// <summary>
        /// Reference resolution for the CanvasScaler; XREZ is also the width handed to every layout
        /// in Start.
        /// </summary>
        const int XREZ = 1280, YREZ = 960;
        /// <summary>
        /// Set in Awake, so other components can reach the canvas from their own Start; the last
        /// instance to wake replaces any earlier one.
        /// </summary>
        public static MenuCanvas Instance;
        /// <summary>
        /// bonusHeight is the current slide offset, running from 0 to menuHeight and written only
        /// by MoveCamera. HideMenu slides back only when bonusHeight equals menuHeight exactly.
        /// </summary>
        public float bonusHeight, menuHeight;
        public Text StarsAmmount;
        public Image StarsImage;
        CanvasScaler scaler;
        MenuLayout[] childLayout;
        MenuButton[] menuButtons;
        EventSystem eventSystem;
        public Camera ScreenshotCamera;
        Texture2D tex;
        public bool MenuIsActive;
        float InitialCameraPos;
        public bool CameraMoving;
        /// <summary>
        /// Incremented once per capture and used only to give each render texture a distinct name.
        /// </summary>
        int countTexture;
        public System.Action StarsAmmountChanged;
        /// <summary>
        /// Progress per second for MoveCamera before the direction factor. With SwapSpeed 1,
        /// opening runs at 1/1.05 ≈ 0.95 per second and takes about 1.05 s, while closing runs at
        /// 1.95 per second and takes about 0.51 s.
        /// </summary>
        public float SwapSpeed;
        EventSystem eventsystem;

        /// <summary>
        /// Reads isHidden, which a layout changes only when its animation finishes. This therefore
        /// reports the last completed state, unlike IsAnyLayoutVisible, whose flag changes the
        /// moment Show or Hide is called. Null entries are skipped.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                foreach (var Layout in childLayout)
                {
                    if (Layout != null)
                    {
                        if (Layout.isHidden == false)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// True while any layout's AnimateRutine is still running.
        /// </summary>
        public bool IsMenuInMotion
        {
            get
            {
                foreach (var Layout in childLayout)
                {
                    if (Layout != null)
                    {
                        if (Layout.IsMoving == true)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The layout and button arrays are filled once here. Children added later are not seen by
        /// most methods, though SetButtonsState queries again each time.
        /// </summary>
        void Awake()
        {
            Instance = this;
            Help.FillComponent<CanvasScaler>(gameObject, ref scaler, Help.Fill.Default);
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(XREZ, YREZ);
            childLayout = gameObject.GetComponentsInChildren<MenuLayout>();
            menuButtons = gameObject.GetComponentsInChildren<MenuButton>();
            eventSystem = EventSystem.current;
            eventsystem = FindObjectOfType<EventSystem>();
        }
        public void UpdateStarsAmmount()
        {
            // Shows the count with an "X" prefix, for example "X12", and then notifies any
            // listeners.
            StarsAmmount.text = "X" + GameManager.Instance.StarsColected;
            if (StarsAmmountChanged != null)
            {
                StarsAmmountChanged();
            }
        }
        /// <summary>
        /// Every layout gets its width before the menu is hidden. Start subscribes to scene loads
        /// and then applies the current scene right away, so the first state matches the scene
        /// already loaded.
        /// </summary>
        void Start()
        {
            foreach (var Layout in childLayout)
            {
                Layout.SetWidth(XREZ);
            }
            if (menuButtons == null || menuButtons.Length == 0)
            {
                InitialCameraPos = ScreenManager.Instance.transform.position.y;
            }
            HideMenu();
            UpdateStarsAmmount();
            EventsManager.Instance.OnLoadScene += SceneChanged;
            SceneChanged(ScreenManager.Instance.SelectedScene);
        }
        /// <summary>
        /// When status is true the menu is opening: the transform moves down by menuHeight while
        /// bonusHeight rises from 0 to menuHeight. When false, both reverse. Start and Stop are
        /// read once when the coroutine begins, and CameraMoving blocks button presses until the
        /// loop ends.
        /// </summary>
        IEnumerator MoveCamera(bool status)
        {
            CameraMoving = true;
            float progress = 0f;
            Vector3 Start = ScreenManager.Instance.transform.position;
            Vector3 Stop = Start;
            if (status)
            {
                Stop.y -= menuHeight;
            }
            else
            {
                Stop.y += menuHeight;
            }
            float Speed = SwapSpeed;
            if (status)
            {
                Speed /= 1.05f;
            }
            else
            {
                Speed *= 1.95f;
            }
            while (progress < 1)
            {
                progress += Speed * Time.deltaTime;
                // Clamping makes the last frame land exactly on Stop and on 0 or menuHeight, which
                // HideMenu's equality test depends on.
                if (progress > 1) progress = 1;
                if (status == true)
                {
                    bonusHeight = Mathf.Lerp(0, menuHeight, progress);
                }
                else
                {
                    bonusHeight = Mathf.Lerp(menuHeight, 0, progress);
                }
                ScreenManager.Instance.transform.position = Vector3.Lerp(Start, Stop, progress);
                yield return null;
            }
            CameraMoving = false;
        }
        /// <summary>
        /// status is true when some layout has just become visible, so the camera slides to make
        /// room for it.
        /// </summary>
        void StatusChanged(bool status)
        {
            StartCoroutine(MoveCamera(status));
        }
        /// <summary>
        /// The main menu hides everything. Any other scene shows the Characters button group unless
        /// the menu is already active.
        /// </summary>
        void SceneChanged(Scene.Type type)
        {
            if (type == Scene.Type.MainMenu)
            {
                HideMenu();
            }
            else
            {
                if (MenuIsActive == false)
                {
                    ShowMenu();
                }
            }
        }
        
        /// <summary>
        /// The hover check uses pointer id 0, then raycasts every UI element under
        /// Input.mousePosition. It returns true on the first hit, in result order, that carries a
        /// T, and writes that component to Obj. If nothing matches, Obj holds the last lookup's
        /// result.
        /// </summary>
        public bool IsOverGameObject<T>(ref T Obj)
        {
            if (eventsystem.IsPointerOverGameObject(0))
            {
                PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> results = new List<RaycastResult>();
                eventsystem.RaycastAll(eventData, results);

                if (results.Count > 0)
                {
                    foreach (RaycastResult i in results)
                    {
                        Obj = i.gameObject.GetComponent<T>();
                        if (Obj != null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Hides every visible layout that is not mid-animation. Visibility is compared before and
        /// after so that the event and the camera slide fire only when the menu goes from some open
        /// layouts to none.
        /// </summary>
        public void HideLayouts()
        {
            var valueBefore = IsAnyLayoutVisible();
            foreach (var Layout in childLayout)
            {
                if (Layout.IsVisible == true && Layout.IsMoving == false)
                {
                    Layout.Hide();
                }
            }
            var valueAfter = IsAnyLayoutVisible();
            if (valueBefore != valueAfter)
            {
                if (LayoutsStatusChanged != null)
                {
                    LayoutsStatusChanged(valueAfter);
                }
                StatusChanged(valueAfter);
            }
        }
        /// <summary>
        /// The transition here is judged on this one layout's IsVisible rather than on
        /// IsAnyLayoutVisible. A GamesLayout child must exist.
        /// </summary>
        public void HideGamesLayout()
        {
            var layout = GetLayout(MenuLayout.LayoutType.GamesLayout);
            var valueBefore = layout.IsVisible;
            layout.Hide();
            var valueAfter = layout.IsVisible;
            if (valueBefore != valueAfter)
            {
                if (LayoutsStatusChanged != null)
                {
                    LayoutsStatusChanged(valueAfter);
                }
                StatusChanged(valueAfter);
            }
        }
        /// <summary>
        /// The object must carry a MenuLockItem. Locked objects, objects already in the layout and
        /// unknown layout types are ignored. The capture itself runs in a coroutine because it has
        /// to wait for the end of a frame.
        /// </summary>
        public void AddItemToLayout(GameObject obj, MenuLayout.LayoutType layoutType, bool wasDropped, float Offset, Transform background)
        {
            var Layout = GetLayout(layoutType);
            if (Layout != null && Layout.ItemExists(obj)==false && obj.GetComponent<MenuLockItem>().IsLocked==false)
            {
                StartCoroutine(waitEndOfFrame(obj, Layout, wasDropped, Offset, background));
            }
        }

        public void RemoveFromLayout(GameObject obj, MenuLayout.LayoutType layoutType)
        {
            var Layout = GetLayout(layoutType);
            if (Layout != null)
            {
                Layout.Remove(obj);
            }
        }

        /// <summary>
        /// Adds only when the pointer is over a MenuLayout of the requested type. The item is then
        /// treated as dropped, so it is placed at the mouse and slides into its slot.
        /// </summary>
        public bool AddIfOverUI(GameObject obj, MenuLayout.LayoutType layoutType, float Offset)
        {
            MenuLayout InLayout = null;
            if (Instance.IsOverGameObject<MenuLayout>(ref InLayout) == true)
            {
                if (InLayout.layoutType == layoutType)
                {
                    AddItemToLayout(obj, layoutType, true, Offset, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Holds the object's position while it is moved away for a capture. Captures run one at a
        /// time because of the camera layer check in waitEndOfFrame.
        /// </summary>
        Vector3 initialPos;
        public Action<GameObject> OnAddToMenu;
        /// <summary>
        /// Scene remembered by WaitForLayoutClose for Restore. The MainMenu value means there is
        /// nothing to return to.
        /// </summary>
        Scene.Type saved;

        /// <summary>
        /// After one frame, it waits while the camera's layer is 4. This coroutine sets that value
        /// for the length of its own capture, so overlapping requests queue up. It then moves the
        /// object, and the optional background, to (-100, -100+Offset), renders them into a new
        /// 256x512 texture, puts everything back and passes the texture to the layout.
        /// </summary>
        private IEnumerator waitEndOfFrame(GameObject obj, MenuLayout Layout, bool wasDropped, float Offset, Transform background)
        {
            yield return null;
            while (ScreenshotCamera.gameObject.layer == 4)
            {
                yield return null;
            }

            ScreenshotCamera.gameObject.SetActive(true);
            ScreenshotCamera.gameObject.layer = 4;
            countTexture++;
            // Making the body kinematic stops physics from moving the object while it is away for
            // the capture.
            obj.GetComponent<Rigidbody2D>().isKinematic = true;
            var atex = new RenderTexture(256 / 1, 512 / 1, 0, RenderTextureFormat.Default);
            atex.name = "Screenshot_" + countTexture;
            initialPos = obj.transform.position;

            obj.transform.position = new Vector3(-100f, -100f+Offset, 0);
            if (background != null)
            {
                background.gameObject.SetActive(true);
                background.position = new Vector3(-100f, -100f + Offset, 0);
            }
            ScreenshotCamera.targetTexture = atex;
            // Waiting for the end of the frame lets the camera render into atex before the object
            // is moved back.
            yield return new WaitForEndOfFrame();
            if(background != null)
            {
                background.gameObject.SetActive(false);
                background = null;
            }
            ScreenshotCamera.gameObject.layer = 0;
            ScreenshotCamera.gameObject.SetActive(false);
            obj.transform.position = initialPos;
            obj.SetActive(false);
            ScreenshotCamera.targetTexture = null;
            // A picked item snaps straight to its slot. A dropped item starts at the mouse, is
            // inserted by its x, and then animates into place.
            if (wasDropped == false)
            {
                Layout.AddPrefab(atex, obj, true, false);
            }
            else
            {
                Layout.AddPrefab(atex, obj, false, true);
            }
                
            if (OnAddToMenu != null) OnAddToMenu(obj);
        }

        /// <summary>
        /// True when any UI element with a RectTransform is under pointer 0.
        /// </summary>
        public bool IsMouseOverUI()
        {
            RectTransform rect = null;
            if (Instance.IsOverGameObject<RectTransform>(ref rect) == true)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Slides the camera back only when the menu is fully open. It disables the parent of the
        /// first Characters button and then closes the layouts, which can also trigger a slide
        /// through StatusChanged.
        /// </summary>
        public void HideMenu()
        {
            if(bonusHeight == menuHeight)
            {
                StartCoroutine(MoveCamera(false));
            }
            MenuIsActive = false;
            foreach (MenuButton b in menuButtons)
            {
                if (b.buttonType == MenuButton.ButtonType.Characters)
                {
                    b.transform.parent.gameObject.SetActive(false);
                    break;
                }
            }
            HideLayouts();
        }
        public void ShowMenu()
        {
            MenuIsActive = true;
            foreach (MenuButton b in menuButtons)
            {
                if (b.buttonType == MenuButton.ButtonType.Characters)
                {
                    b.transform.parent.gameObject.SetActive(true);
                    break;
                }
            }
        }
        /// <summary>
        /// Presses are refused while the camera or any layout is animating, so menu state is never
        /// changed mid-slide.
        /// </summary>
        bool CanPressButton()
        {
            if (CameraMoving == true)
            {
                return false;
            }
            foreach (var Layout in childLayout)
            {
                if (Layout.IsMoving == true)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns to the scene saved by WaitForLayoutClose with a 0.5 transition and clears the
        /// saved value. It returns false when there is nothing to restore.
        /// </summary>
        public bool Restore()
        {
            if(saved!=Scene.Type.MainMenu)
            {
                ScreenManager.Instance.GoToScene(saved, 0.5f);
                saved = Scene.Type.MainMenu;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The open layout is captured before HideLayouts clears its IsVisible flag, so the
        /// coroutine can wait until it has finished sliding out. Only then does it save the current
        /// scene and go to the main menu.
        /// </summary>
        IEnumerator WaitForLayoutClose()
        {
            var layout = getActiveLayout();
            HideLayouts();
            if (layout != null)
            {
                yield return new WaitWhile(() => layout.IsMoving);
            }
            saved = ScreenManager.Instance.SelectedScene;
            ScreenManager.Instance.GoToScene(Scene.Type.MainMenu, 0.5f);
        }
        public void PressedHome()
        {
            if (CanPressButton() == false)
            {
                return;
            }
            var layout = getActiveLayout();
            StartCoroutine(WaitForLayoutClose());
                
        }
        /// <summary>
        /// Returns the first child layout of that type, or null if there is none.
        /// </summary>
        public MenuLayout GetLayout(MenuLayout.LayoutType layoutType)
        {
            foreach (var Layout in childLayout)
            {
                if (Layout.layoutType == layoutType)
                {
                    return Layout;
                }
            }
            return null;
        }
        /// <summary>
        /// Show or Hide is called only when the flag actually changes, so a running animation is
        /// not restarted. This method raises no status event.
        /// </summary>
        public void SetLayoutVisibility(MenuLayout.LayoutType layoutType, bool MakeVisible)
        {
            var Layout = GetLayout(layoutType);
            if (Layout != null)
            {
                if (MakeVisible == true)
                {
                    if (Layout.IsVisible == false)
                    {
                        Layout.Show();
                    }
                }
                else
                {
                    if (Layout.IsVisible)
                    {
                        Layout.Hide();
                    }
                }
            }
        }
        public bool IsAnyLayoutVisible()
        {
            foreach (var Layout in childLayout)
            {
                if (Layout.IsVisible == true)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Toggles the target layout and hides all others. For example, with Clothes open, pressing
        /// Characters shows Characters and hides Clothes; visibility goes from true to true, so the
        /// camera stays put. Pressing Characters again hides it, visibility becomes false, and the
        /// camera slides back. A layout of type "to" must exist.
        /// </summary>
        public void SwapToLayout(MenuLayout.LayoutType to)
        {
            if (CanPressButton() == false)
            {
                return;
            }
            var valBefore = IsAnyLayoutVisible();
            var Layout = GetLayout(to);
            SetLayoutVisibility(to, !Layout.IsVisible);
            foreach (var lyt in childLayout)
            {
                if (lyt.layoutType != to)
                {
                    if (lyt.IsVisible == true)
                    {
                        lyt.Hide();
                    }
                }
            }

            var valueAfter = IsAnyLayoutVisible();
            if (valBefore != valueAfter)
            {
                if (LayoutsStatusChanged != null)
                {
                    LayoutsStatusChanged(valueAfter);
                }
                StatusChanged(valueAfter);
            }
        }
        /// <summary>
        /// Takes only one step per call. If a different layout is open, that layout is closed, and
        /// a second call is needed to open the requested one.
        /// </summary>
        public void SwapToLayout1(MenuLayout.LayoutType to)
        {
            if (CanPressButton() == false)
            {
                return;
            }
            var valBefore = IsAnyLayoutVisible();
            var Layout = GetLayout(to);
            var activeOne = getActiveLayout();
            if(Layout == activeOne)
            {
                Layout.Hide();
            }
            else if(activeOne == null)
            {
                Layout.Show();
            }
            else
            {
                activeOne.Hide();
            }


            var valueAfter = IsAnyLayoutVisible();
            if (valBefore != valueAfter)
            {
                if (LayoutsStatusChanged != null)
                {
                    LayoutsStatusChanged(valueAfter);
                }
                StatusChanged(valueAfter);
            }
        }
        /// <summary>
        /// Returns the first layout whose IsVisible flag is set. The flag changes as soon as Show
        /// or Hide is called, not when the animation ends.
        /// </summary>
        public MenuLayout getActiveLayout()
        {
            foreach (var Layout in childLayout)
            {
                if (Layout.IsVisible == true)
                {
                    return Layout;
                }
            }
            return null;
        }
        public void PressedCharacters()
        {
            SwapToLayout(MenuLayout.LayoutType.CharactersLayout);
        }
        public void PressedClothes()
        {
            SwapToLayout(MenuLayout.LayoutType.ClothesLayout);
        }
        public void PressedGames()
        {
            SwapToLayout(MenuLayout.LayoutType.GamesLayout);
        }

        /// <summary>
        /// Invoked with true when the first layout opens and with false when the last one closes.
        /// </summary>
        public System.Action<bool> LayoutsStatusChanged;

        /// <summary>
        /// Sets the MenuButtons state
        /// </summary>
        /// <param name="state"></param>
        public void SetButtonsState(bool state)
        {
           // Queries the children on every call, so buttons added after Awake are included too.
           foreach(var btn in this.GetComponentsInChildren<MenuButton>())
            {
                btn.disableClick = !state;
            }
        }
    }

}
