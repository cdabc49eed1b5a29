/*
 * Disables the StandaloneInputModule on the same GameObject in Awake and leaves the fetched
 * TouchInputModule as it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemSwitcher : MonoBehaviour
{
    StandaloneInputModule sim;
    TouchInputModule tim;

    void Awake()
    {
        sim = GetComponent<StandaloneInputModule>();
        tim = GetComponent<TouchInputModule>();

        sim.enabled = false;
    }
}
