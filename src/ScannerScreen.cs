/*
 * Tracks which target is in view and switches the controls to match. With a target, the language
 * buttons (bound to the target's InteractiveAnimal) and the photo button show and the aim hint
 * hides, and the reverse happens without one. Taking a photo hides every child, shows a watermark,
 * starts ScreenshotManager.Save and copies the frame into photo. When ScreenshotManager reports
 * the save, the children return, the controls are reset and the photo is shared.
 */
using UnityEngine;
using System.Collections;


public class ScannerScreen : IHUD
{
    public static ScannerScreen instance;
    public LanguageButtons soundBtns;
    public MessagePopup msgPopup;

    public GameObject photoButton;
    public GameObject aimText;
    public GameObject watermark;

    TrackableEventHandler currentTrackable;
    Texture2D photo;

    bool makingPhoto;

    void Awake()
    {
        instance = this;
        // Sized to the screen in Awake so ReadPixels can copy the full frame.
        photo = new Texture2D(Screen.width, Screen.height);
    }

    public void Start()
    {
        ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBack();
        }
    }

    public void OnBack()
    {
        if (currentTrackable != null)
        {
            currentTrackable.OnTrackingLost();
        }
        SetActive(false);
        MainMenu.instance.SetActive(true);
    }

    public void SetCurrentTrackable(TrackableEventHandler trackable)
    {
        currentTrackable = trackable;
        // The trackable is still stored while a photo is being made, so AdjustTextsAfterPhoto can
        // show the right controls afterwards.
        if (makingPhoto)
            return;
        if (trackable != null)
        {
            soundBtns.gameObject.SetActive(true);
            photoButton.SetActive(true);
            aimText.SetActive(false);
            soundBtns.SetButtonsData(currentTrackable.GetComponentInChildren<InteractiveAnimal>());
        }
        else
        {
            soundBtns.gameObject.SetActive(false);
            photoButton.SetActive(false);
            aimText.SetActive(true);
        }
    }

    private void AdjustTextsAfterPhoto()
    {
        if (currentTrackable != null)
        {
            soundBtns.gameObject.SetActive(true);
            photoButton.SetActive(true);
            aimText.SetActive(false);
            soundBtns.SetButtonsData(currentTrackable.GetComponentInChildren<InteractiveAnimal>());
        }
        else
        {
            soundBtns.gameObject.SetActive(false);
            photoButton.SetActive(false);
            aimText.SetActive(true);
        }
    }

    public void TakeAndSharePhoto()
    {
        makingPhoto = true;

        TurnOffChildren();

        StartCoroutine(TurnOnChildren());
    }

    private void ScreenshotSaved(string path)
    {
        foreach (Transform child in transform)
        {
            // This reactivates every child. AdjustTextsAfterPhoto then hides the controls that do
            // not apply, and the next step hides the watermark.
            child.gameObject.SetActive(true);
        }
        AdjustTextsAfterPhoto();

        watermark.SetActive(false);
        makingPhoto = false;

        MobileNative.ShareImage(photo, "FENLANEX best 4D app in the world!!!");
    }

    private IEnumerator TurnOnChildren()
    {
        StartCoroutine(ScreenshotManager.Save("FENLANEX", "FENLANEX Photos", true));
        // ReadPixels needs the finished frame, so the copy waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        photo.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        photo.Apply();
        yield return new WaitForEndOfFrame();
    }

    private void TurnOffChildren()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        watermark.SetActive(true);
    }
}
