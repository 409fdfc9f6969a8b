// The base of the menu tests, on the kit: the bottom menu, gift bar, prize tank and daily reward (J29-J33)
// as the Unity scene holds them. The game opens on its main menu; the menu canvas is Screen Space - Camera,
// so its world positions are the camera's (icons spawn at the pointer, hearts and stars fly to UI); the
// camera's view is y 0..15.36, and an open strip (240 of the 720 canvas units) pushes it down by its own
// height, 5.12, so the strip covers the world below y = 0.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalmera;

public abstract class J29Scene : Kit
{
	protected Transform Canvas;
	protected MenuLayout Characters, Games;
	protected MenuButton CharactersButton, HomeButton, ResetButton, GamesButton;
	protected Giftbar Giftbar;
	protected BubbleManager Tank;
	protected Button GiftButton;
	protected Button[] Bubbles = new Button[3];

	static readonly string[] Effects = { "pick up heart", "Get Heart", "collect all hearts", "Win Gift Effect", "selected_prize",
		"reveal_prize1", "reveal_prize2", "Select_Fish_Tank_Prize", "selected_gift_flying_to_place", "gift_selected",
		"daily bonus pop up window", "daily bonus - select gift", "daily bonus - collect button" };

	protected void Menu(params Scene.Type[] rooms)
	{
		Build(rooms);
		s.Screen.SelectedScene = Scene.Type.MainMenu;
		s.Camera.orthographicSize = 7.68f;
		foreach (string e in Effects) Sound(e);
		// The scene holds the strips and buttons before the canvas's MenuCanvas wakes: the one Station woke
		// goes, and one woken after them takes its place.
		Text stars = s.Menu.StarsAmmount;
		float swap = s.Menu.SwapSpeed;
		Object.DestroyImmediate(s.Menu);

		Canvas canvas = stars.GetComponentInParent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		canvas.worldCamera = s.Camera;
		canvas.planeDistance = 10f;
		Canvas = canvas.transform;
		RectTransform starsRect = (RectTransform)stars.transform;
		starsRect.anchorMin = starsRect.anchorMax = starsRect.pivot = new Vector2(0.5f, 0.5f);
		starsRect.anchoredPosition = new Vector2(480f, 300f);
		Image starsImage = Ui("StarsImage", Canvas, 400f, 300f, 60f, 60f).AddComponent<Image>();
		Camera shot = new GameObject("ScreenshotCamera").AddComponent<Camera>();
		shot.gameObject.SetActive(false);

		Transform bar = Ui("Buttons", Canvas, 0f, 0f, 100f, 100f).transform;
		CharactersButton = BarButton("Characters", bar, -560f, MenuButton.ButtonType.Characters);
		GamesButton = BarButton("Games", bar, -440f, MenuButton.ButtonType.Games);
		HomeButton = BarButton("Home", bar, 560f, MenuButton.ButtonType.GoHome);
		ResetButton = BarButton("Reset", Canvas, 560f, MenuButton.ButtonType.Reset);

		GameObject slot = new GameObject("Slot", typeof(RectTransform));
		((RectTransform)slot.transform).anchorMin = ((RectTransform)slot.transform).anchorMax = new Vector2(0.5f, 0f);
		GameObject icon = Ui("Icon", Ui("Frame", slot.transform, 0f, 0f, 150f, 150f).transform, 0f, 0f, 150f, 150f);
		icon.AddComponent<RawImage>();
		icon.AddComponent<MenuLayoutItem>();
		Characters = Strip(MenuLayout.LayoutType.CharactersLayout, CharactersButton, slot);
		Games = Strip(MenuLayout.LayoutType.GamesLayout, GamesButton, slot);
		s.Menu = Add<MenuCanvas>(Canvas);
		s.Menu.StarsAmmount = stars;
		s.Menu.SwapSpeed = swap;
		s.Menu.menuHeight = 5.12f;
		s.Menu.StarsImage = starsImage;
		s.Menu.ScreenshotCamera = shot;
	}

	protected static GameObject Ui(string name, Transform parent, float x, float y, float w, float h)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
		((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
		return go;
	}

	static MenuButton BarButton(string name, Transform parent, float x, MenuButton.ButtonType type)
	{
		GameObject go = Ui(name, parent, x, 300f, 100f, 100f);
		go.AddComponent<Image>();
		return Add<MenuButton>(go.transform, b => b.buttonType = type);
	}

	MenuLayout Strip(MenuLayout.LayoutType type, MenuButton button, GameObject slot)
	{
		GameObject go = Ui(type.ToString(), Canvas, 0f, 0f, 1280f, 240f);
		go.AddComponent<Image>();
		go.AddComponent<ScrollRect>();
		GameObject scroll = Ui("Scroll", go.transform, 0f, 0f, 1280f, 0f);
		scroll.AddComponent<MenuLayoutScroll>();
		MenuLayout l = Add<MenuLayout>(go.transform, x => { x.layoutType = type; x.ButtonRect = (RectTransform)button.transform; x.ItemsTransform = scroll.transform; x.itemPrefab = slot; });
		((RectTransform)go.transform).anchoredPosition = new Vector2(0f, -480f);
		return l;
	}

	// The prize tank: three bubbles (UI buttons that choose), revealed by the tank's opening animation.
	protected BubbleManager AddTank(params BubbleManager.Pair[] prizes)
	{
		GameObject tank = Ui("Tank", Canvas, 0f, 0f, 1280f, 720f);
		GameObject[] anchors = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			int n = i + 1;
			anchors[i] = Ui("Bubble" + n, tank.transform, -300f + 300f * i, 0f, 200f, 200f);
			anchors[i].AddComponent<Image>();
			Bubbles[i] = anchors[i].AddComponent<Button>();
			Bubbles[i].onClick.AddListener(() => Tank.Chose(n));
		}
		GameObject sparkles = new GameObject("Sparkles");
		sparkles.SetActive(false);
		Tank = Add<BubbleManager>(tank.transform, b =>
		{
			b.objects = new List<BubbleManager.Pair>(prizes);
			b.otherGifts = new List<BubbleManager.Pair>();
			b.obj_one = anchors[0]; b.obj_two = anchors[1]; b.obj_three = anchors[2];
			b.Particles = sparkles;
			b.doors = new List<ToggleAnimation>();
			b.onEnable = new UnityEngine.Events.UnityEvent();
		});
		// The opening animation's events reveal a prize in each bubble shown (the stand-in sends no animation events).
		Tank.onEnable.AddListener(() => { for (int n = 1; n <= 3; n++) if (anchors[n - 1].activeSelf) Tank.Click(n); });
		return Tank;
	}

	// The gift box with its seven heart pips; its button opens the prize tank.
	protected Giftbar AddGiftbar()
	{
		GameObject bar = Ui("Giftbar", Canvas, -560f, 180f, 120f, 120f);
		Image img = bar.AddComponent<Image>();
		bar.AddComponent<Animator>();
		Transform pips = Pips(bar.transform);
		Giftbar = Add<Giftbar>(bar.transform, g => { g.img = img; g.Animations = new[] { Station.Art("GiftBox") }; g.bubbles = Tank; g.heartsTransform = pips; });
		GiftButton = Ui("Box", bar.transform, 0f, 0f, 100f, 100f).AddComponent<Button>();
		Add<Image>(GiftButton);
		GiftButton.onClick.AddListener(Giftbar.Pressed);
		return Giftbar;
	}

	protected static Transform Pips(Transform bar)
	{
		Transform pips = Ui("Hearts", bar, 0f, -80f, 140f, 20f).transform;
		for (int i = 0; i < 7; i++)
			Ui("Pip" + i, pips, -60f + 20f * i, 0f, 18f, 18f).AddComponent<Image>().raycastTarget = false;
		return pips;
	}

	protected static int PipsOn(Transform pips)
	{
		int on = 0;
		foreach (Transform p in pips) if (p.GetComponent<Image>().enabled) on++;
		return on;
	}

	// A prize: an object kept out of sight that the tank copies (every tank prize has a GiftItem), a star or not.
	protected static BubbleManager.Pair Prize(string name, int id, bool once, bool star = false, bool gift = true)
	{
		GameObject go = Sprite(null, name).gameObject;
		go.transform.position = new Vector3(-500f, -500f, 0f);
		if (gift) go.AddComponent<GiftItem>();
		if (star) go.AddComponent<StarItem>();
		BubbleManager.Pair p = new BubbleManager.Pair();
		p.obj = go;
		p.id = id;
		p.destroyOnSelect = once;
		return p;
	}

	// The daily reward popup: seven day bubbles, their covers, prizes and ticks, and the collect button.
	protected DayReward AddDayReward(out Button collect)
	{
		GameObject popup = Ui("DayReward", Canvas, 0f, 0f, 900f, 500f);
		Image[] days = new Image[7], today = new Image[7];
		GameObject[] covers = new GameObject[6], prizes = new GameObject[6], ticks = new GameObject[6];
		for (int i = 0; i < 7; i++)
		{
			days[i] = Ui("Day" + i, popup.transform, -360f + 120f * i, 50f, 100f, 100f).AddComponent<Image>();
			today[i] = Ui("Mark" + i, days[i].transform, 0f, -70f, 60f, 20f).AddComponent<Image>();
			if (i == 6) break;
			covers[i] = Ui("Cover" + i, days[i].transform, 0f, 0f, 80f, 80f);
			prizes[i] = Ui("Prize" + i, days[i].transform, 0f, 0f, 80f, 80f);
			ticks[i] = Ui("Tick" + i, days[i].transform, 30f, 30f, 20f, 20f);
			prizes[i].SetActive(false);
			ticks[i].SetActive(false);
		}
		PickController heart = s.Item("RewardHeart", new Vector3(-500f, -500f, 0f));
		heart.gameObject.SetActive(false);
		DayReward reward = Add<DayReward>(popup.transform, d =>
		{
			d.DayImages = days; d.ThisDayImages = today; d.coverToHide = covers; d.prizeToShow = prizes; d.Checked = ticks;
			d.Day = Station.Art("DayBubble"); d.Today = Station.Art("TodayMark"); d.bubbles = Tank; d.Heart = heart.gameObject;
			d.menuLayouts = new[] { Characters };
		});
		collect = Ui("Collect", popup.transform, 0f, -180f, 200f, 80f).AddComponent<Button>();
		Add<Image>(collect);
		collect.onClick.AddListener(reward.GetDayReward);
		return reward;
	}

	protected HeartItem Heart(Scene.Type room, float x)
	{
		return Add<HeartItem>(Button("Heart", s.At(room, x, 6f)), h => h.showAtStart = true);
	}

	protected CharController Character(string name, Scene.Type room, float x, bool locked)
	{
		CharController ch = s.Character(name, s.At(room, x, 4.5f), CharController.CharacterType.DAD);
		Add<MenuLockItem>(ch, l => { l.IsLocked = locked; l.currency = MenuLockItem.CurrencyType.Stars; l.Price = 3; });
		return ch;
	}

	// A tap, UI elements found with the canvas put where the camera is now.
	protected override void Tap(Component c)
	{
		((RectTransform)Canvas).ForceUpdateRectTransforms();
		base.Tap(c);
	}

	protected float CameraY { get { return P(s.Screen).y; } }
}
