/*
 * Handles the main menu buttons. Play, shop and help each deactivate this screen and activate
 * another screen's singleton, and help also puts the splash screen into tutorial mode. OnPlayVideo
 * fades to black, turns the screen to landscape and plays video.mp4 full screen, then returns to
 * portrait and fades back in.
 */
using UnityEngine;
using System.Collections;



public class MainMenu : IHUD
{
    public static MainMenu instance;
    Fader fader;

    void Awake()
    {
        instance = this;
        fader = GetComponentInChildren<Fader>();
    }

    public void OnPlay()
    {
        SetActive(false);
        ScannerScreen.instance.SetActive(true);
    }


    public void OnShop()
    {
        SetActive(false);
        ShopScreen.instance.SetActive(true);
    }


    public void OnHelp()
    {
        SetActive(false);
        SplashScreen.instance.SetActive(true);
        SplashScreen.instance.TutorialMode();
    }

    public void OnPlayVideo()
    {
        StartCoroutine(VideoPlayCoroutine());
    }



    IEnumerator VideoPlayCoroutine()
    {
        fader.ShowFader();
        // Waits out the 0.5-second fade before the orientation changes.
        yield return new WaitForSeconds(.5f);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Handheld.PlayFullScreenMovie("video.mp4", Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        yield return new WaitForSeconds(.1f);
        Screen.orientation = ScreenOrientation.Portrait;
        fader.HideFader();
    }
}
