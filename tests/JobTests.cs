/*
 * Drives the app through the example scene from a fresh engine and emptied preferences. It acts
 * only through Host's taps, swipes, keys, card events and waits, then checks what is active,
 * printed or playing. Parallel runs are off because engine, preference and purchase state are
 * static and shared. Waits count 1/30 s frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the app anew, as on a first launch, through the example's scene.</summary>
public class JobTests
{
    /// <summary>
    /// The caption colour at rest; Color32 divides each channel by 255, so this equals (127/255,
    /// 88/255, 79/255, 1).
    /// </summary>
    static readonly Color normal = new Color32(127, 88, 79, 255);

    public JobTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // The keys are copied first, because writing a dictionary entry while enumerating its keys
        // throws.
        foreach (string id in Purchaser.purchaseItems.Keys.ToList())
            Purchaser.purchaseItems[id] = false;
        Scene.Build();
    }

    static bool On(string name) => GameObject.Find(name) != null;

    static string Output(Action action)
    {
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    static InteractiveAnimal FoundCat()
    {
        // Closes the splash directly, opens the scanner and reports the cat's card found; the cat
        // needs no purchase.
        SplashScreen.instance.CloseSplash();
        Host.Tap("Play");
        Host.Card("cat", true);
        return GameObject.Find("cat").GetComponent<InteractiveAnimal>();
    }

    [Fact]
    public void FirstStartShowsTutorialLaterStartsOpenTheMenu()
    {
        Assert.True(On("SplashScreen") && On("Loading"));
        Assert.False(On("MainMenu") || On("ScannerScreen") || On("ShopScreen") || On("Zoom"));
        // On a first launch, after 30 frames the tutorial shows and the loading label is gone.
        Host.Wait(1f);
        Assert.True(On("Dot1") && On("BottomBar"));
        Assert.False(On("Loading"));

        // Building again without DeleteAll keeps the preferences file, so this start counts as a
        // later one: still loading at 1 s, with the menu by 3 s.
        Engine.Reset();
        Scene.Build();
        Host.Wait(1f);
        Assert.True(On("Loading"));
        Assert.False(On("Dot1"));
        Host.Wait(2f);
        Assert.True(On("MainMenu"));
        Assert.False(On("SplashScreen"));
    }

    [Fact]
    public void SwipesPageThroughTheTutorialAndHelpStartsItAgain()
    {
        string Dot() => SplashScreen.instance.dots.Single(d => d.sprite == SplashScreen.instance.onDot).name;
        Host.Wait(1f);
        // A 600-pixel swipe to the left over 7 frames turns to the next page.
        Host.Swipe(800f, 200f);
        Assert.Equal("Dot2", Dot());
        Host.Wait(0.5f);
        Host.Swipe(200f, 800f);
        Host.Wait(0.5f);
        Assert.Equal("Dot1", Dot());
        // Neither a 40-pixel swipe nor a 600-pixel one spread over 0.6 s (19 frames) leaves the
        // first page.
        Host.Swipe(500f, 460f);
        Host.Swipe(800f, 200f, 0.6f);
        Assert.Equal("Dot1", Dot());
        // From the first page, three swipes end the tutorial and open the menu.
        for (int i = 0; i < 3; i++)
        {
            Host.Swipe(800f, 200f);
            Host.Wait(0.5f);
        }
        Assert.True(On("MainMenu"));
        Host.Tap("Help");
        // Help brings the tutorial back with its bar and dots, reset to the first page.
        Assert.True(On("SplashScreen") && On("BottomBar") && On("Dot3"));
        Assert.Equal("Dot1", Dot());
    }

    [Fact]
    public void MenuOpensScannerAndShopAndBackReturns()
    {
        FoundCat();
        Assert.False(On("MainMenu"));
        // Escape on the scanner returns to the menu and hides both the scanner and its animal.
        Host.Key();
        Assert.True(On("MainMenu"));
        Assert.False(On("ScannerScreen") || On("cat"));
        Host.Tap("Shop");
        Assert.True(On("ShopScreen"));
        Host.Tap("Back");
        Assert.True(On("MainMenu"));
        Assert.False(On("ShopScreen"));
    }

    [Fact]
    public void VideoFadesTurnsPlaysAndComesBack()
    {
        SplashScreen.instance.CloseSplash();
        var fader = GameObject.Find("Fader").GetComponent<CanvasGroup>();
        // After the tap and 15 frames, the movie has started, the fader is opaque and the screen
        // is landscape. After 18 more frames, all of that is undone.
        Assert.Contains("Movie: video.mp4", Output(() => { Host.Tap("Video"); Host.Wait(0.5f); }));
        Assert.Equal(1f, fader.alpha);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Host.Wait(0.6f);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal(0f, fader.alpha);
    }

    [Fact]
    public void FoundCardShowsItsButtonsLostCardResetsTheAnimal()
    {
        var animal = FoundCat();
        Assert.True(On("Languages") && On("Photo") && On("cat"));
        Assert.False(On("Aim"));
        Host.Tap("cat");
        // Losing the card stops the animal's sound and animation and replaces the card's buttons
        // with the aim hint.
        Host.Card("cat", false);
        Assert.True(On("Aim"));
        Assert.False(On("Languages") || On("Photo") || On("cat"));
        Assert.False(animal.animalAudioSource.isPlaying || animal.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void NameButtonsPlayTheNameAndFadeTheAnimalSoundAroundIt()
    {
        var animal = FoundCat();
        Host.Tap("cat");
        Host.Tap("DE");
        Assert.Equal("cat_de", animal.languageBtnAudioSource.clip.name);
        Assert.True(animal.languageBtnAudioSource.isPlaying);
        // After 0.9 s the animal sound has faded below 0.1. By 2.1 s, past the 1 s name clip, it
        // is back at full volume.
        Host.Wait(0.9f);
        Assert.True(animal.animalAudioSource.volume < 0.1f);
        Host.Wait(1.2f);
        Assert.Equal(1f, animal.animalAudioSource.volume);
    }

    [Fact]
    public void TouchingTheAnimalPlaysItsSoundAndAnimation()
    {
        var animal = FoundCat();
        Host.Tap("cat");
        Assert.Equal("cat_sound", animal.animalAudioSource.clip.name);
        Assert.True(animal.animalAudioSource.isPlaying && animal.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void TouchingTheAnimalDuringAFadePlaysItAtFullVolume()
    {
        var animal = FoundCat();
        Host.Tap("cat");
        Host.Tap("EN");
        Host.Wait(0.3f);
        // A second touch 0.3 s into the fade restores full volume at once and stops the name clip,
        // and the volume is still full 1.5 s later.
        Host.Tap("cat");
        Assert.Equal(1f, animal.animalAudioSource.volume);
        Assert.False(animal.languageBtnAudioSource.isPlaying);
        Host.Wait(1.5f);
        Assert.Equal(1f, animal.animalAudioSource.volume);
    }

    [Fact]
    public void PhotoIsSavedInTheAlbumSharedAndTheButtonsComeBack()
    {
        FoundCat();
        string printed = Output(() =>
        {
            Host.Tap("Photo");
            Assert.True(On("Watermark"));
            Assert.False(On("Photo") || On("Languages") || On("Back"));
            Host.Wait(0.1f);
        });
        // The path that follows "saved " in the printed text must name a file that now exists.
        Assert.True(File.Exists(Regex.Match(printed, "saved (.*)").Groups[1].Value.Trim()));
        Assert.Contains("Share sheet", printed);
        Assert.True(On("Photo") && On("Languages") && On("Back"));
        Assert.False(On("Watermark") || On("Aim"));
    }

    [Fact]
    public void CardLostOrFoundDuringAPhotoIsShownAfterIt()
    {
        FoundCat();
        Host.Tap("Photo");
        // The card is lost mid-photo, and once the capture ends the screen shows the lost state
        // rather than the buttons from before it.
        Host.Card("cat", false);
        Host.Wait(0.1f);
        Assert.True(On("Aim") && On("Back"));
        Assert.False(On("Photo") || On("Languages") || On("Watermark"));

        AppStore.paidForTest = "com.lemon.alphabet.pack1";
        // Buys pack1 directly through Purchaser with its payment accepted, so the lion is
        // unlocked.
        Purchaser.BuyItem("com.lemon.alphabet.pack1");
        Host.Card("cat", true);
        Host.Tap("Photo");
        Host.Card("lion", true);
        Host.Wait(0.1f);
        Host.Tap("EN");
        // clip?.name turns a missing clip into a failed comparison rather than an exception.
        Assert.Equal("lion_en", GameObject.Find("lion").GetComponent<InteractiveAnimal>().languageBtnAudioSource.clip?.name);
    }

    [Fact]
    public void LockedCardPointsToTheShopUntilItsPackIsPaid()
    {
        var cat = FoundCat();
        Host.Card("cat", false);
        Host.Card("lion", true);
        // A tier-1 card found while pack1 is unpaid opens the popup instead of the animal.
        Assert.Contains("pack from the shop", ScannerScreen.instance.msgPopup.popupText.text);
        Assert.False(On("Languages") || On("lion"));
        Host.Tap("Close");
        Assert.True(On("ScannerScreen") && On("Aim"));
        Assert.False(On("MessagePopup"));
        Host.Card("lion", true);
        Host.Tap("GoToShop");
        Assert.True(On("ShopScreen"));
        Assert.False(On("MessagePopup") || On("ScannerScreen"));

        // Naming an item in AppStore.paidForTest lets its payment go through; while it is null, a
        // buy prints that payment was not taken.
        AppStore.paidForTest = "com.lemon.alphabet.pack1";
        Host.Tap("Buy pack1");
        Host.Tap("Back");
        Host.Tap("Play");
        Host.Card("lion", true);
        Assert.True(On("Languages") && On("lion"));
        Host.Tap("EN");
        Assert.Equal("lion_en", GameObject.Find("lion").GetComponent<InteractiveAnimal>().languageBtnAudioSource.clip.name);
        Assert.False(cat.languageBtnAudioSource.isPlaying);
    }

    [Fact]
    public void UnpaidPacksStayLockedPaidPacksUnlock()
    {
        SplashScreen.instance.CloseSplash();
        Host.Tap("Shop");
        var pack1 = GameObject.Find("pack1").GetComponent<CanvasGroup>();
        Assert.Contains("payment not taken", Output(() => Host.Tap("Buy pack1")));
        Assert.Equal(0.5f, pack1.alpha);
        Assert.True(On("Buy pack1"));
        AppStore.paidForTest = "com.lemon.alphabet.pack1";
        Host.Tap("Buy pack1");
        Assert.Equal(1f, pack1.alpha);
        Assert.False(On("Buy pack1"));
        // Buying pack1 leaves the content height at 1000, while pack5 doubles it to 2000 and keeps
        // the width.
        Assert.Equal(1000f, ShopScreen.instance.scrollRectContent.sizeDelta.y);
        AppStore.paidForTest = "com.lemon.alphabet.pack5";
        Host.Tap("Buy pack5");
        Assert.Equal(new Vector2(700f, 2000f), ShopScreen.instance.scrollRectContent.sizeDelta);
    }

    [Fact]
    public void ZoomShowsThePictureOpensItsPdfAndBackClosesOnlyIt()
    {
        SplashScreen.instance.CloseSplash();
        Host.Tap("Shop");
        Host.Tap("cat picture");
        Assert.Equal("cat", AnimalZoomPanel.instance.img.sprite.name);
        Assert.Contains("cat.pdf", Output(() => Host.Tap("PDF")));
        // Escape closes only the zoom panel and leaves the shop open.
        Host.Key();
        Assert.False(On("Zoom"));
        Assert.True(On("ShopScreen"));
        AnimalZoomPanel.instance.ShowZoomPanel("zebra");
        // A name with no picture shows the sprite named missing, and PDF then opens nothing.
        Assert.Equal("missing", AnimalZoomPanel.instance.img.sprite.name);
        Assert.DoesNotContain("pdf", Output(() => Host.Tap("PDF")));
        Host.Tap("Exit");
        Assert.False(On("Zoom"));
    }

    [Fact]
    public void LanguageStartsEnglishTogglesAndIsKeptForTheNextStart()
    {
        SplashScreen.instance.CloseSplash();
        Assert.Equal("flag_en", LocalizationManager.instance.languageButton.sprite.name);
        Host.Tap("Language");
        Assert.Equal("flag_ar", LocalizationManager.instance.languageButton.sprite.name);

        // A new start without DeleteAll reads the language saved in the preferences file.
        Engine.Reset();
        Scene.Build();
        Assert.Equal("ar", LocalizationManager.instance.GetCurrentLanguage());
        Assert.Equal("flag_ar", LocalizationManager.instance.languageButton.sprite.name);
    }

    [Fact]
    public void ButtonTextLightensOnHoverAndReturnsOnExitOrWhenHidden()
    {
        SplashScreen.instance.CloseSplash();
        var play = GameObject.Find("Play").GetComponent<ButtonTextChange>();
        var text = play.GetComponentInChildren<Text>();
        play.OnPointerEnter(null);
        // Hovering lightens the caption to (248, 243, 240).
        Assert.Equal((Color)new Color32(248, 243, 240, 255), text.color);
        play.OnPointerExit(null);
        Assert.Equal(normal, text.color);
        play.OnPointerEnter(null);
        // Hiding the menu while the pointer is over Play restores the resting colour.
        MainMenu.instance.SetActive(false);
        Assert.Equal(normal, text.color);
    }

    [Fact]
    public void ClickableObjectsPlayTheClickSound()
    {
        SplashScreen.instance.CloseSplash();
        Assert.Contains("Speaker: click", Output(() => Host.Tap("Play")));
    }

    [Fact]
    public void FixTextShowsArabicJoined()
    {
        // A loose object that is active itself, so its behaviours wake as soon as they are added.
        var title = new GameObject("title");
        var text = title.AddComponent<Text>();
        title.AddComponent<FixText>().FixArText("باب قطة");
        Assert.Equal("\uFE94\uFEC4\uFED7 \uFE8F\uFE8E\uFE91", text.text);
    }

    [Fact]
    public void DraggablePanelSlidesInSnapsBackOnAShortDragAndClosesOnALongOne()
    {
        var panel = new GameObject("panel").AddComponent<DraggablePanel>();
        var rect = panel.GetComponent<RectTransform>();
        // A fast animation speed, so that one second of frames settles the panel at 0.
        panel.animSpeed = 10f;
        panel.ShowThisScreen();
        Host.Wait(1f);
        Assert.Equal(0f, rect.anchoredPosition.x, 0.5f);
        // A 50-pixel drag to the right leaves the panel more than 50 pixels right, and a second
        // later it has snapped back.
        Host.Swipe(100f, 150f);
        Assert.True(rect.anchoredPosition.x > 50f);
        Host.Wait(1f);
        Assert.Equal(0f, rect.anchoredPosition.x, 0.5f);
        Input.touches = new[] { new Touch { position = new Vector2(200f, 960f), phase = TouchPhase.Moved } };
        panel.StartDrag();
        panel.EndDrag();
        // A 300-pixel swipe from x 600 leaves the panel in place, while the same length from x 100
        // closes it and parks it at the screen width, 1080.
        Host.Swipe(600f, 900f);
        Assert.Equal(0f, rect.anchoredPosition.x, 0.5f);
        Host.Swipe(100f, 400f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1080f, rect.anchoredPosition.x);
    }

    [Fact]
    public void OnlyTheTouchInputModuleStaysOn()
    {
        // After the first frame, the standalone module is off and the touch module is on.
        var events = GameObject.Find("EventSystem");
        Assert.False(events.GetComponent<StandaloneInputModule>().enabled);
        Assert.True(events.GetComponent<TouchInputModule>().enabled);
    }
}
