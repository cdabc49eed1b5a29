/*
 * Shows the splash and tutorial screen. On first launch, with no "tutorial" key saved, it enters
 * tutorial mode and stores the key; otherwise it closes to the main menu after three seconds. One
 * second in, tutorial mode swaps the loading text for the page dots and bottom bar. In tutorial
 * mode, buttons or horizontal swipes move a strip of 2048-wide pages one at a time with a
 * half-second animation, and moving right from the last page closes the splash. OnEnable resets to
 * page 0, so reopening it from help starts from the first page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreen : IHUD
{
    public static SplashScreen instance;

    public Image[] dots;
    public Sprite onDot;
    public Sprite offDot;

    public GameObject bottomBar;
    public RectTransform tutorialScreens;

    public Canvas canvas;

    public GameObject loadingText;


    /// <summary>
    /// Index of the page on show, from 0 to dots.Length - 1, with one dot per page.
    /// </summary>
    int page = 0;
    /// <summary>
    /// True while MoveAnim runs, so page switches are ignored until the animation finishes.
    /// </summary>
    bool isMoving;
    bool isTutorial;

    bool inited;

    Vector2 fingerStartPos = Vector2.zero;

    float minSwipeDist = 50f;
    float maxSwipeTime = 0.5f;

    float fingerStartTime;
    float distance;

    bool isSwipe;

	void Awake ()
	{
        instance = this;
        CheckPlayerPrefs();
    }

    void Start()
    {
        // Page width in canvas units: pages sit at x = 0, 2048, 4096…, and the strip moves to
        // -2048 × page.
        distance = 2048;
        // This must come after distance is set, because the pages are laid out by it.
        AdjustPanelSize();
    }

    private void AdjustPanelSize()
    {
        for (int i = 0; i < tutorialScreens.childCount; i++)
        {
            RectTransform rt = tutorialScreens.GetChild(i).GetComponent<RectTransform>();
            // Example: with distance 2048, page 2 gets a size of 2048 × 1920 and sits at x = 4096.
            rt.sizeDelta = new Vector2(distance, 1920);
            rt.anchoredPosition = new Vector2(distance*i, 0);
        }
    }

    void CheckPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey("tutorial"))
        {
            isTutorial = true;
            PlayerPrefs.SetInt("tutorial", 1);
        }
        else
        {
            Invoke("CloseSplash", 3);
        }
        // The loading text shows first in both cases, and LoadingSwitch decides a second later
        // what replaces it.
        loadingText.SetActive(true);
        bottomBar.SetActive(false);
        Invoke("LoadingSwitch", 1f);
        
    }

    void LoadingSwitch()
    {
        TurnOnOffDots(isTutorial);
        bottomBar.SetActive(isTutorial);
        loadingText.SetActive(!isTutorial);
    }

    void OnEnable()
    {
        page = 0;
        
        RefreshDots();

        tutorialScreens.anchoredPosition = Vector2.zero;
    }

    public void TutorialMode()
    {
        isTutorial = true;
        bottomBar.SetActive(true);
        loadingText.SetActive(!isTutorial);

        TurnOnOffDots(isTutorial);
    }

    public void SwitchLeft()
    {
        if (page == 0 || isMoving || !isTutorial) return;

        page--;

        RefreshDots();

        // Example: going from page 2 to page 1 animates x from -4096 to -2048.
        StartCoroutine(MoveAnim(tutorialScreens.anchoredPosition, new Vector3(-distance * page, 0)));
    }

    public void SwitchRight()
    {
        if (isMoving || !isTutorial) return;



        // On the last page, a further move to the right closes the splash instead of moving the
        // strip.
        if (page == dots.Length-1)
        {
            CloseSplash();
            return;
        }
        page++;

        RefreshDots();

        StartCoroutine(MoveAnim(tutorialScreens.anchoredPosition, new Vector3(-distance * page, 0)));

    }

    IEnumerator MoveAnim(Vector3 from, Vector3 to)
    {
        isMoving = true;
        var timer = 0.5f;
        var startTime = Time.time;
        while (Time.time < startTime + timer)
        {
            // Eases with Mathfx.Hermite over the elapsed fraction of 0.5 seconds, and the
            // assignment after the loop lands exactly on the target.
            tutorialScreens.anchoredPosition = new Vector3(Mathfx.Hermite(from.x, to.x, (Time.time - startTime) / timer), to.y);
            yield return null;
        }
        tutorialScreens.anchoredPosition = new Vector3(to.x, to.y);
        isMoving = false;
    }


    public void CloseSplash()
    {
        SetActive(false);
        MainMenu.instance.SetActive(true);
    }

    void RefreshDots()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            if (i == page)
                dots[i].sprite = onDot;
            else
                dots[i].sprite = offDot;
        }
    }

    void TurnOnOffDots(bool state)
    {
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].gameObject.SetActive(state);
        }
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        break;

                    case TouchPhase.Canceled:
                        isSwipe = false;
                        break;

                    case TouchPhase.Ended:
                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        // The gesture counts only if it was not cancelled, ended within 0.5
                        // seconds and moved more than 50 pixels.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector2 direction = touch.position - fingerStartPos;
                            // Only the sign of the horizontal movement sets the direction,
                            // although vertical movement still adds to the distance.
                            Vector2 swipeType = Vector2.right * Mathf.Sign(direction.x);

                            // A finger moving right brings back the previous page, as if the strip
                            // follows the finger.
                            if (swipeType.x > 0)
                            {
                                //Right
                                SwitchLeft();
                            }
                            else
                            {
                                //Left
                                SwitchRight();
                            }
                        }


                        break;
                }
            }
        }
    }
}
