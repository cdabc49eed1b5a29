// The host's part: builds the scene's objects and wiring as a scene file would, and turns commands
// into frames, taps, swipes, the back key and cards the camera finds or loses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;

public static class Scene
{
    /// <summary>
    /// Holds every parentless object Build creates, in creation order, and Show walks these. Build
    /// empties this list but not the engine's own object list, so the tests call Engine.Reset
    /// before a second Build.
    /// </summary>
    public static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>Loads the scene: builds each root inactive, wires it, activates them all and runs the first frame.</summary>
    public static void Build()
    {
        roots.Clear();
        // Roots come out of Add inactive, so no Awake or OnEnable runs while their fields are
        // wired. Those calls wait until the roots are switched on at the end of Build.
        var localization = Add("LocalizationManager", null).AddComponent<LocalizationManager>();
        localization.enFlag = new Sprite { name = "flag_en" };
        localization.arFlag = new Sprite { name = "flag_ar" };
        localization.arabicFont = new Font { name = "arabic" };

        var ui = Add("UI", null);
        ui.AddComponent<UIManager>();

        var splash = Add("SplashScreen", ui, false).AddComponent<SplashScreen>();
        splash.canvas = ui.AddComponent<Canvas>();
        splash.tutorialScreens = Add("Pages", splash.gameObject).GetComponent<RectTransform>();
        splash.dots = new Image[3];
        // Three pages and three dots, matched by index; the dots start hidden.
        for (int i = 0; i < 3; i++)
        {
            Add("Page" + (i + 1), splash.tutorialScreens.gameObject);
            splash.dots[i] = Add("Dot" + (i + 1), splash.gameObject, false).AddComponent<Image>();
        }
        splash.onDot = new Sprite { name = "dot_on" };
        splash.offDot = new Sprite { name = "dot_off" };
        splash.bottomBar = Add("BottomBar", splash.gameObject).AddComponent<BottomBar>().gameObject;
        splash.loadingText = Label("Loading", splash.gameObject, "Loading...").gameObject;

        var menu = Add("MainMenu", ui, false).AddComponent<MainMenu>();
        Button("Play", menu, menu.OnPlay);
        Button("Shop", menu, menu.OnShop);
        Button("Help", menu, menu.OnHelp);
        Button("Video", menu, menu.OnPlayVideo);
        // The same object is the button that calls ChangeLanguage and the Image whose sprite shows
        // the current flag.
        localization.languageButton = Button("Language", menu, localization.ChangeLanguage).gameObject.AddComponent<Image>();
        var fader = Add("Fader", menu.gameObject);
        fader.AddComponent<CanvasGroup>().alpha = 0f;
        fader.AddComponent<Fader>();

        var scanner = Add("ScannerScreen", ui, false).AddComponent<ScannerScreen>();
        scanner.soundBtns = Add("Languages", scanner.gameObject, false).AddComponent<LanguageButtons>();
        // A null listener adds nothing to onClick for these four buttons.
        scanner.soundBtns.enBtn = Button("EN", scanner.soundBtns, null);
        scanner.soundBtns.deBtn = Button("DE", scanner.soundBtns, null);
        scanner.soundBtns.arBtn = Button("AR", scanner.soundBtns, null);
        scanner.soundBtns.frBtn = Button("FR", scanner.soundBtns, null);
        scanner.photoButton = Button("Photo", scanner, scanner.TakeAndSharePhoto).gameObject;
        scanner.photoButton.SetActive(false);
        scanner.aimText = Label("Aim", scanner.gameObject, "Aim at a card").gameObject;
        scanner.watermark = Add("Watermark", scanner.gameObject, false);
        Button("Back", scanner, scanner.OnBack);

        var popup = Add("MessagePopup", ui, false).AddComponent<MessagePopup>();
        popup.popupText = Label("Message", popup.gameObject, "");
        Button("Close", popup, popup.CloseWindow);
        Button("GoToShop", popup, popup.GoToTheShop);
        scanner.msgPopup = popup;

        var shop = Add("ShopScreen", ui, false).AddComponent<ShopScreen>();
        var content = Add("Content", shop.gameObject);
        shop.scrollRectContent = content.GetComponent<RectTransform>();
        // Starting size of the scroll content. The tests expect the height to stay 1000 after
        // pack1 is bought and to become 2000 after pack5.
        shop.scrollRectContent.sizeDelta = new Vector2(700f, 1000f);
        var zoom = Add("Zoom", shop.gameObject, false).AddComponent<AnimalZoomPanel>();
        zoom.img = Add("Picture", zoom.gameObject).AddComponent<Image>();
        Button("PDF", zoom, zoom.OpenPDF);
        Button("Exit", zoom, zoom.Exit);
        shop.zoomedPanel = zoom.gameObject;
        shop.restoreButton = Button("Restore", shop, null).gameObject;
        Button("Back", shop, shop.OnBack);
        // The cat's picture button sits directly under Content, outside any pack, so no pack's
        // CanvasGroup blocks it.
        Button("cat picture", content.transform, () => zoom.ShowZoomPanel("cat"));
        for (int i = 1; i <= 5; i++)
        {
            var item = Add("pack" + i, content).AddComponent<ShopItem>();
            item.itemID = "com.lemon.alphabet.pack" + i;
            // Each pack starts at half alpha with raycasts off. Host.Tap refuses anything below
            // such a group, so the pack's picture stays untappable until a purchase changes the
            // group.
            var group = item.gameObject.AddComponent<CanvasGroup>();
            group.alpha = 0.5f;
            group.blocksRaycasts = false;
            // The Buy button sits beside the pack under Content, not inside it, so the pack's own
            // group does not block it.
            item.buyBtn = Button("Buy pack" + i, content.transform, item.BuyItem).gameObject;
            // The pack number picks the animal by index: pack1 gets lion and pack5 gets yak.
            string animal = new[] { "lion", "owl", "bee", "fox", "yak" }[i - 1];
            // animal is declared inside the loop, so each lambda keeps its own name rather than
            // the last one.
            Button(animal + " picture", item, () => zoom.ShowZoomPanel(animal));
        }

        var sound = Add("SoundManager", null);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().clickSound = Clip("click", 0.2f);

        var events = Add("EventSystem", null);
        events.AddComponent<StandaloneInputModule>();
        events.AddComponent<TouchInputModule>();
        // The tests expect this switcher to leave only the TouchInputModule enabled.
        events.AddComponent<EventSystemSwitcher>();

        // Cat is tier 0 and lion tier 1. The tests find the lion locked until pack1 is paid, while
        // the cat shows without a purchase.
        Card("cat", 0);
        Card("lion", 1);

        // Activation follows roots order, so LocalizationManager wakes before the UI tree, and the
        // sound, event system and cards wake after it.
        foreach (var root in roots)
            root.SetActive(true);
        Engine.Step();
    }

    /// <summary>A card the camera can find; its animal, hidden until then, answers to the animal's name.</summary>
    static void Card(string name, int tier)
    {
        var card = Add(name + " card", null);
        card.AddComponent<TrackableBehaviour>();
        card.AddComponent<TrackableEventHandler>();
        var model = Add(name, card, false);
        var animal = model.AddComponent<InteractiveAnimal>();
        // There are two AudioSources on one model; GetComponent<AudioSource> would return the
        // first, the one assigned to languageBtnAudioSource.
        animal.languageBtnAudioSource = model.AddComponent<AudioSource>();
        animal.animalAudioSource = model.AddComponent<AudioSource>();
        model.AddComponent<Animation>();
        model.AddComponent<BoxCollider>();
        animal.tier = tier;
        animal.ENSound = Clip(name + "_en", 1f);
        animal.DESound = Clip(name + "_de", 1f);
        animal.ARSound = Clip(name + "_ar", 1f);
        animal.FRSound = Clip(name + "_fr", 1f);
        animal.animalSound = Clip(name + "_sound", 2f);
    }

    static GameObject Add(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        // A root always starts inactive. A child is switched on only when asked, and even then
        // counts as active only while its parent is active in the hierarchy.
        go.SetActive(active && parent != null);
        go.transform.SetParent(parent?.transform);
        if (parent == null)
            roots.Add(go);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Add(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Component parent, UnityAction onClick)
    {
        var button = Add(name, parent.gameObject).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // Every button carries ClickableBehaviour and ButtonTextChange, so their pointer handlers
        // receive Host.Tap's calls.
        button.gameObject.AddComponent<ClickableBehaviour>();
        button.gameObject.AddComponent<ButtonTextChange>();
        // The caption is a child named Text that holds the button's own name;
        // GetComponentInChildren<Text> finds it from the button.
        Label("Text", button.gameObject, name);
        return button;
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };
}

/// <summary>Input as the phone hands it to the engine, and what the screen shows.</summary>
public static class Host
{
    public static void Wait(float seconds)
    {
        // The frame count is seconds divided by the fixed step, rounded: 1 s at 1/30 s gives 30
        // frames, and 0.1 s gives 3.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            Engine.Step();
    }

    public static void Key()
    {
        // Step clears keyUp at the end of the frame, so GetKeyUp(Escape) is true for exactly this
        // one frame.
        Input.keyUp = KeyCode.Escape;
        Engine.Step();
    }

    /// <summary>Pointer enter, click and exit to the object's handlers, a Button's onClick, then a frame.</summary>
    public static void Tap(string name)
    {
        // Find returns the first active object with this name. The scanner and the shop both have
        // a Back button, and only an active one can be found.
        var target = GameObject.Find(name);
        // Walks from the target up through its ancestors. A single CanvasGroup with blocksRaycasts
        // off anywhere on that path makes the tap miss.
        for (var t = target?.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is { blocksRaycasts: false })
                target = null;
        if (target == null)
        {
            Console.WriteLine("Nothing to tap named " + name);
            return;
        }
        var data = new PointerEventData();
        foreach (var handler in target.GetComponents<IPointerEnterHandler>())
            handler.OnPointerEnter(data);
        foreach (var handler in target.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(data);
        // The Button type has no pointer handler of its own, so onClick is raised here, after the
        // click handlers.
        target.GetComponent<Button>()?.onClick.Invoke();
        foreach (var handler in target.GetComponents<IPointerExitHandler>())
            handler.OnPointerExit(data);
        Engine.Step();
    }

    /// <summary>A finger from x1 to x2 at mid-height; the drag reaches active DraggablePanels as drag events do.</summary>
    public static void Swipe(float x1, float x2, float seconds = 0.2f)
    {
        // With the default 0.2 s this gives 6, so the loop runs 7 frames: Began at 0, Moved at 1
        // to 5, and Ended at 6.
        int frames = (int)Math.Round(seconds / Time.deltaTime);
        for (int i = 0; i <= frames; i++)
        {
            var phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
            // For Swipe(800, 200), frame 3 sits at 800 + (-600) * 3 / 6 = 500. y is Screen.height
            // / 2, which is 960 at the default height.
            Input.touches = new[] { new Touch { position = new Vector2(x1 + (x2 - x1) * i / frames, Screen.height / 2), phase = phase } };
            // Panels are looked up on every frame and only active, enabled ones come back, so a
            // panel that closes mid-swipe gets no further calls.
            foreach (var panel in UnityEngine.Object.FindObjectsOfType<DraggablePanel>())
            {
                if (i == 0)
                    panel.StartDrag();
                else if (i == frames)
                    panel.EndDrag();
                else
                    panel.OnDrag();
            }
            Engine.Step();
        }
    }

    public static void Card(string name, bool found)
    {
        var card = GameObject.Find(name + " card");
        if (card == null)
            Console.WriteLine("No card named " + name);
        else
            card.GetComponent<TrackableBehaviour>().SetStatus(found ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
        // A frame runs even when no card matched.
        Engine.Step();
    }

    public static void Show()
    {
        Console.WriteLine($"time {Time.time:0.00}, {Screen.orientation}");
        foreach (var root in Scene.roots)
            Show(root, "");
    }

    static void Show(GameObject go, string path)
    {
        // An inactive object hides its whole subtree. Only activeSelf is checked, because the
        // parent has already been shown.
        if (!go.activeSelf)
            return;
        path += go.name;
        string line = path;
        if (go.GetComponent<Text>() is Text text)
            line += $" \"{text.text}\" {text.color}";
        if (go.GetComponent<Image>() is Image image)
            line += " sprite " + image.sprite?.name;
        if (go.GetComponent<CanvasGroup>() is CanvasGroup group)
            line += $" alpha {group.alpha:0.##}";
        foreach (var source in go.GetComponents<AudioSource>().Where(s => s.isPlaying))
            line += $" playing {source.clip.name} volume {source.volume:0.##}";
        Console.WriteLine(line);
        foreach (Transform child in go.transform)
            Show(child.gameObject, path + "/");
    }
}
