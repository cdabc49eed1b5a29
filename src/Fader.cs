/*
 * Fades the attached CanvasGroup's alpha to 1 or to 0 over half a second with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class Fader : MonoBehaviour
{
    CanvasGroup cg;

    float speed = 0.5f;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    public void ShowFader()
    {
       cg.DOFade(1f, speed);
    }

    public void HideFader()
    {
        cg.DOFade(0f, speed);
    }
}
