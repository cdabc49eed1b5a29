/*
 * Binds the four language buttons to the given animal's name-playing methods, or hides the whole
 * button group when no animal is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageButtons : MonoBehaviour
{
    public Button enBtn;
    public Button arBtn;
    public Button deBtn;
    public Button frBtn;

    public void SetButtonsData(InteractiveAnimal ia)
    {
        if (!ia) 
        {
            gameObject.SetActive(false);
            return;
        }


        // Clearing the listeners first keeps each button bound to a single animal when this runs
        // again for a different one.
        enBtn.onClick.RemoveAllListeners();
        enBtn.onClick.AddListener(ia.PlayEnglishName);

        deBtn.onClick.RemoveAllListeners();
        deBtn.onClick.AddListener(ia.PlayGermanName);

        arBtn.onClick.RemoveAllListeners();
        arBtn.onClick.AddListener(ia.PlayArabicName);

        frBtn.onClick.RemoveAllListeners();
        frBtn.onClick.AddListener(ia.PlayFrenchName);
    }
}
