/*
 * Turns on every child screen in Awake so their Awake methods run and set their instances. Start
 * then turns them all off and shows the splash screen.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;


    public void Awake()
    {
        instance = this;
        Screen.fullScreen = true;

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void Start()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        SplashScreen.instance.SetActive(true);
    }

}
