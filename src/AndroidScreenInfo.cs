using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads Android DisplayMetrics once, in the static constructor, on first access to any member. The
/// calls go through the Android Java bridge.
/// </summary>
public static class AndroidScreenInfo
{
    static AndroidScreenInfo()
    {
        AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject display = new AndroidJavaObject("android.util.DisplayMetrics");
        AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager");
        AndroidJavaObject defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
        defaultDisplay.Call("getMetrics", display);
        Density = display.Get<float>("density");
        DensityDPI = display.Get<int>("densityDpi");
        HeightPixels = display.Get<int>("heightPixels");
        WidthPixels = display.Get<int>("widthPixels");
        ScaledDensity = display.Get<float>("scaledDensity");
        XDPI = display.Get<float>("xdpi");
        YDPI = display.Get<float>("ydpi");

        // Fall back to the density bucket when the reported physical DPI is implausible
        if (DensityDPI / XDPI > 1.25f || DensityDPI / XDPI < 0.75f)
            XDPI = DensityDPI;

        // Same check for the Y axis. A reading more than 25% off densityDpi, e.g. 160 against 320
        // (ratio 2), is replaced by densityDpi.
        if (DensityDPI / YDPI > 1.25f || DensityDPI / YDPI < 0.75f)
            YDPI = DensityDPI;

        // Size of the device in inches
        var xInches = WidthPixels / XDPI;
        var yInches = HeightPixels / YDPI;
        // Diagonal in inches. For example, 1200x1920 px at 320 dpi gives 3.75 by 6 inches, about
        // 7.07.
        size = Mathf.Sqrt(xInches * xInches + yInches * yInches);

        // A diagonal of 7 inches or more counts as a tablet.
        isTablet = size < 7 ? false : true;

    }

    public static float Density { get; private set; }

    /// <summary>
    /// The absolute height of the available display size in pixels. 
    /// </summary>
    public static int HeightPixels { get; private set; }

    /// <summary>
    /// The absolute width of the available display size in pixels. 
    /// </summary>
    public static int WidthPixels { get; private set; }

    /// <summary>
    /// A scaling factor for fonts displayed on the display. 
    /// </summary>
    public static float ScaledDensity { get; private set; }

    /// <summary>
    /// The exact physical pixels per inch of the screen in the X dimension. 
    /// </summary>
    public static float XDPI { get; private set; }

    /// <summary>
    /// The exact physical pixels per inch of the screen in the Y dimension. 
    /// </summary>
    public static float YDPI { get; private set; }

    public static int DensityDPI { get; private set; }

    public static bool isTablet { get; private set; }

    public static float size { get; private set; }
}
