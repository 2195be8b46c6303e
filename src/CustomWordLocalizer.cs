/*
 * Returns the string at Constants.CurrentLanguageIndex from localisedString.valueStr, and at Start
 * writes that string into the keyStr text when keyStr is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomWordLocalizer : MonoBehaviour {

    public LocalisedString localisedString;

    public string GetLocalisedValue()
    {
        return localisedString.valueStr[Constants.CurrentLanguageIndex];
    }

    // Use this for initialization
    void Start()
    {
        if (localisedString.keyStr != null)
        {
            localisedString.keyStr.text = localisedString.valueStr[Constants.CurrentLanguageIndex];
        }
    }
}
