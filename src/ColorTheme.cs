using UnityEngine;

[System.Serializable]
public class ColorTheme
{
    public Color branchTopColor;
    public Color branchShadowColor;
    public Color gradientTopColor;
    public Color gradientBottomColor;
}
