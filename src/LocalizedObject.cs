/*
 * Fills UI Text fields with dictionary words by ID and refreshes them whenever dictionary data or
 * the language changes while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedObject : MonoBehaviour
{
    public LocalizedField[] fields;

    private void OnEnable()
    {
        // Translates at once if entries are already loaded; otherwise the text waits for the first
        // update event.
        if (LocalizationDictionary.isInitialized)
            Translate();

        LocalizationDictionary.OnLanguageDataUpdated += Translate;
    }

    private void OnDisable()
    {
        // Detaching on disable stops events from writing to inactive or destroyed Text fields.
        LocalizationDictionary.OnLanguageDataUpdated -= Translate;
    }

    private void Translate()
    {
        foreach (var field in fields)
        {
            field.localizedTextField.text = LocalizationDictionary.GetWords(field.ID);
        }
    }

    [Serializable]
    public struct LocalizedField
    {
        public string ID;
        public Text localizedTextField;
    }
}
