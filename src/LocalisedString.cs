using UnityEngine.UI;

[System.Serializable]
public class LocalisedString
{
    // The text to fill.
    public Text keyStr;
    // One word per language, indexed by Constants.CurrentLanguageIndex.
    public string[] valueStr;
}
