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

    /// <summary>
    /// An animal of tier N needs packN bought; until then the popup points to the shop and the
    /// card's content stays hidden.
    /// </summary>
    void OnTrackingFound()
    {
        int tier = GetComponentInChildren<InteractiveAnimal>(true).tier;
        if (tier > 0 && !Purchaser.purchaseItems["com.lemon.alphabet.pack" + tier])
        {
            ScannerScreen.instance.msgPopup.ShowMessagePopup("This animal comes with a pack from the shop.");
            return;
        }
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
