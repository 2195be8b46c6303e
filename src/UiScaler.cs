using UnityEngine;

public static class UiScaler
{
    // Height over width: 2436 x 1125 for the iPhone X, 16:9 for the phones before it.
    public const float ASPECT_RATIO_IPHONE_X = 2436f / 1125f + 0.01f;
    public const float ASPECT_RATIO_IPHONE = 16f / 9f + 0.01f;

    public static float AspectRatio
    {
        get
        {
            return (float)Screen.height / Screen.width;
        }
    }
}
