/*
 * Loads the forced localization CSV once per run and picks the game language, keeping the player's
 * choice under the "language" PlayerPrefs key. The static _loaded flag lets only the first Awake
 * across all instances and scenes do this work. gameLanguage falls back to the first known
 * language and saves it as the default. Its setter reassigns Localization.language only when the
 * value differs.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour
{
    private static bool _loaded = false;
    public string language = string.Empty;

    [SerializeField]
    public bool forcedLoad = false;
    [SerializeField]
    public TextAsset forcedLoc = null;

    public bool forceLanguage = false;

    void Awake()
    {
        if(_loaded)
        {
            return;
        }

        // Set before loading, so any later instance returns early, even one in a newly loaded
        // scene.
        _loaded = true;
        if(forcedLoad)
        {
            Localization.LoadCSV(forcedLoc);
            if(forceLanguage)
                Localization.language = language;
            else
                Localization.language = gameLanguage;
        }
    }


    // Update is called once per frame
    protected void Update ()
    {
    }

    /// <summary>
    /// Gets or sets the language the game is forced in.
    /// </summary>
    public static string gameLanguage
    {
        get
        {
            string result = Localization.knownLanguages[0];
            if(PlayerPrefs.HasKey("language"))
            {
                result = PlayerPrefs.GetString("language");
            }
            else
            {
                // sets default language as first one in trsx
                PlayerPrefs.SetString("language",result);
            }
            return result;
        }
        set
        {
            PlayerPrefs.SetString("language",value);
            if(value != Localization.language)
            {
                Localization.language = value;
            }
        }
    }

    public void setToArabic()
    {
        gameLanguage = "AR";
    }
    public void setToEnglish()
    {
        gameLanguage = "EN";
    }
}
