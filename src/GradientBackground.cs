using UnityEngine;

/// <summary>
/// The background's vertical gradient, drawn with the material's colours.
/// </summary>
public class GradientBackground : MonoBehaviour
{
    public Color topColor;
    public Color bottomColor;
    public Material topMaterial;
    public Material bottomMaterial;

    public void UpdateGradient()
    {
        topMaterial.color = topColor;
        bottomMaterial.color = bottomColor;
    }
}
