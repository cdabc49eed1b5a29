/*
 * The shop screen singleton. Escape returns to the main menu, and EnlargeScrollRectContent resizes
 * the scroll content to 700 by 2000.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : IHUD
{
    public static ShopScreen instance;
    public GameObject restoreButton;
    public GameObject zoomedPanel;
    public RectTransform scrollRectContent;

    void Awake()
    {
        instance = this;
        zoomedPanel.SetActive(true);
        restoreButton.SetActive(false);
    }

    void Update()
	{
        // While the animal zoom panel is showing, it handles Escape itself, so the shop ignores
        // the key.
        if (Input.GetKeyUp (KeyCode.Escape) && !AnimalZoomPanel.instance.isActiveAndEnabled) 
		{
			OnBack ();
		}
	}

	public void OnBack()
	{
		SetActive(false);
		MainMenu.instance.SetActive(true);
	}

    public void EnlargeScrollRectContent()
    {
        scrollRectContent.sizeDelta = new Vector2(700f, 2000f);
    }
}
