/*
 * A shop entry keyed by itemID. It registers UnlockItem with Purchaser, and once
 * Purchaser.purchaseItems marks the ID as bought, it hides the buy button and makes the entry
 * opaque and clickable.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour 
{
	public string itemID;
	public GameObject buyBtn;
	CanvasGroup canvasGroup;

	void Awake()
	{
		Purchaser.RegisterCb(UnlockItem);
		canvasGroup = GetComponent<CanvasGroup>();
	}


	void UnlockItem()
	{
        if (Purchaser.purchaseItems[itemID])
        {
            buyBtn.SetActive(false);

            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;

            // Buying this one ID also enlarges the shop's scroll content.
            if (itemID == "com.lemon.alphabet.pack5")
            {
                EnlargeScrollRect();
            }
        }
	}


    void EnlargeScrollRect()
    {
        ShopScreen.instance.EnlargeScrollRectContent();
    }

	public void BuyItem()
	{
		Purchaser.BuyItem(itemID);
	}

}
