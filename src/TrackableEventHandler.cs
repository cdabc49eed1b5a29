using UnityEngine;
using Vuforia;

/// <summary>
/// Sits on each card: shows the card's content while the camera tracks it and tells the scanner.
/// </summary>
public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    void Awake()
    {
        GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingFound();
        }
        else if (previousStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingLost();
        }
    }

    void OnTrackingFound()
    {
        SetContentActive(true);
        ScannerScreen.instance.SetCurrentTrackable(this);
    }

    /// <summary>
    /// Resets the animal, hides the content and clears the scanner's card.
    /// </summary>
    public void OnTrackingLost()
    {
        BroadcastMessage("StopAnimalActions");
        SetContentActive(false);
        ScannerScreen.instance.SetCurrentTrackable(null);
    }

    void SetContentActive(bool state)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(state);
        }
    }
}
