/*
 * A popup that shows a message, with one action that closes it and another that closes it and
 * moves from the scanner to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : IHUD
{
    public Text popupText;

    public void ShowMessagePopup(string text)
    {
        SetActive(true);
        popupText.text = text;
    }

    public void CloseWindow()
    {
        SetActive(false);
    }

    public void GoToTheShop()
    {
        CloseWindow();
        ScannerScreen.instance.SetActive(false);
        ShopScreen.instance.SetActive(true);
    }
}
