/*
 * Loads the LocalizationData table when constructed and gets text by passing the language enum's
 * name and the key to GetProperty.
 */
using UnityEngine;

public class LocalizationData:ICSVData<LocalizationData>
{
    public LocalizationData()
    {
        InitData("LocalizationData");
    }

    public string GetText(string key, LanguageType language)
    {
        return GetProperty(language.ToString(), key);
    }
}
