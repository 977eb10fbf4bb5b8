/*
 * A LocalizedObject with a public SetLanguage that passes the choice on to LocalizationDictionary.
 */
using UnityEngine;

public class LocalizedObjectTester : LocalizedObject
{
    public void SetLanguage(SystemLanguage language)
    {
        LocalizationDictionary.SetLanguage(language);
    }
}
