/*
 * Plays the shared click sound through SoundManager when this object receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickableBehaviour : MonoBehaviour, IPointerClickHandler
{

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayClickSound();
    }

    #endregion
}
