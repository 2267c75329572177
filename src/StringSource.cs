using UnityEngine;

public static class StringSource
{ // The two-letter code of the device's language, as the Build Battle translations are named (lang/<CODE>.json)
    public static string GetLanguageCode()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French: return "FR";
            case SystemLanguage.German: return "DE";
            case SystemLanguage.Russian: return "RU";
            case SystemLanguage.Spanish: return "ES";
            default: return "EN";
        }
    }
}
