/*
 * Tints the first child Text light while the pointer is over the button, and back to dark brown on
 * exit or when the button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonTextChange : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Text txt;

    public void OnPointerEnter(PointerEventData eventData)
    {
        txt.color = new Color32(248, 243, 240, 255);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        txt.color = new Color32(127, 88, 79, 255);
    }

    void OnDisable()
    {
        // txt is null when no child Text was found.
        if(txt)
            txt.color = new Color32(127, 88, 79, 255);
    }

	void Awake()
    {
        txt = GetComponentInChildren<Text>();
    }
}
