using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's packs, whether each is bought, and the purchase through the app store.
/// </summary>
public static class Purchaser
{
    public static Dictionary<string, bool> purchaseItems = new Dictionary<string, bool>
    {
        { "com.lemon.alphabet.pack1", false },
        { "com.lemon.alphabet.pack2", false },
        { "com.lemon.alphabet.pack3", false },
        { "com.lemon.alphabet.pack4", false },
        { "com.lemon.alphabet.pack5", false },
    };

    static List<Action> callbacks = new List<Action>();

    /// <summary>
    /// Keeps the callback for the next purchase; it is not called yet, as ShopItem registers before
    /// it has its CanvasGroup.
    /// </summary>
    public static void RegisterCb(Action callback)
    {
        callbacks.Add(callback);
    }

    public static void BuyItem(string productId)
    {
        if (!AppStore.Purchase(productId))
        {
            Debug.Log("Store: payment not taken for " + productId);
            return;
        }
        purchaseItems[productId] = true;
        foreach (Action callback in callbacks)
        {
            callback();
        }
    }
}
