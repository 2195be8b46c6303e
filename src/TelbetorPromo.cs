/*
 * Calls a static Java method through AndroidJavaClass to show a promotion, only on the first
 * request while the static counter lives, and disposes the class handle afterwards.
 */
using UnityEngine;

public class TelbetorPromo
{

    static int showCount = 0;

    public static void RequestTelbetorPromo()
    {
        if (showCount != 0)
            return;

        showCount++;

        TelbetorPromotionAndroid.Show();
    }
}

class TelbetorPromotionAndroid
{

    public static void Show()
    {
        using (var pluginClass = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
        {
            pluginClass.CallStatic("showPromotion");
        }
    }

}
