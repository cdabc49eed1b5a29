/*
 * Keeps the SmartLocalization language and a flag icon in step, switching between English and
 * Arabic. Start reads the saved choice from the PlayerPrefs key "language", with "en" as the
 * default, shows the matching flag and applies that language. ChangeLanguage toggles the language
 * and saves it. Each language-change event resets the flag from the loaded culture.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    LanguageManager languageManager;
    public Font arabicFont;

    public Sprite enFlag;
    public Sprite arFlag;

    public Image languageButton;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        languageManager = LanguageManager.Instance;

        languageManager.OnChangeLanguage += OnChangeLanguage;

        if (!PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetString("language", "en");
        }

        if (PlayerPrefs.GetString("language") == "ar")
        {
            languageButton.sprite = arFlag;
        }
        else
        {
            languageButton.sprite = enFlag;
        }

        languageManager.ChangeLanguage(PlayerPrefs.GetString("language"));
    }

    void OnDestroy()
    {
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
        // Any culture code other than "en" shows the Arabic flag.
        if (languageManager.CurrentlyLoadedCulture.languageCode == "en")
        {
            languageButton.sprite = enFlag;
        }
        else
        {
            languageButton.sprite = arFlag;
        }
    }


    public void ChangeLanguage()
    {
        // Any language other than English switches back to English, so the button toggles between
        // the two.
        if (languageManager.CurrentlyLoadedCulture.languageCode == "en")
        {
            languageManager.ChangeLanguage("ar");
            PlayerPrefs.SetString("language", "ar");
        }
        else
        {
            languageManager.ChangeLanguage("en");
            PlayerPrefs.SetString("language", "en");
        }
    }

    public string GetCurrentLanguage()
    {
        return languageManager.CurrentlyLoadedCulture.languageCode;
    }
}
