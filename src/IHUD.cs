using UnityEngine;

/// <summary>
/// Base of every screen and panel: turns its own object on or off.
/// </summary>
public class IHUD : MonoBehaviour
{
    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }
}
