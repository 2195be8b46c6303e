public static class DeviceOptions
{
    /// <summary>
    /// True only on an iPad (a screen near 4:3); never in a build that is not for iOS.
    /// </summary>
    public static bool IsIpad()
    {
#if UNITY_IOS
        return UiScaler.AspectRatio < 1.5f;
#else
        return false;
#endif
    }
}
