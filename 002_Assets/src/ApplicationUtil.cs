using UnityEngine;

/// <summary>
/// Device, platform and screen facts shared by the screens and the API calls.
/// </summary>
public static class ApplicationUtil
{
    /// <summary>
    /// Width of the design resolution; the canvases are laid out for DesignWidth x DesignHeight.
    /// </summary>
    public static float DesignWidth = 1334f;
    private const float DesignHeight = 768f;

    /// <summary>
    /// Client clock minus server clock, in seconds; subtracted from the local time when requests
    /// are signed.
    /// </summary>
    public static int ServerTimespan = 0;

    private static string[] chineseDigits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    /// <summary>
    /// Platform name the server expects; in Android builds "android", as NetworkService sends.
    /// </summary>
    public static string GetPlatform()
    {
#if UNITY_ANDROID
        return "android";
#else
        return "ios";
#endif
    }

    public static int GetChannelId()
    {
#if UNITY_ANDROID
        return AppConst.channel_id_Android;
#else
        return IsPad() ? AppConst.channel_id_iPad : AppConst.channel_id_iPhone;
#endif
    }

    public static string GetDevice()
    {
        return IsPad() ? "pad" : "mobile";
    }

    public static string GetDeviceUniqueIdentifier()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Tablets are 4:3 to 16:10; phones are 16:9 or wider.
    /// </summary>
    public static bool IsPad()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        return longSide / shortSide < 1.7f;
    }

    /// <summary>
    /// Screen pixels to canvas units: the canvases match the design height.
    /// </summary>
    public static float GetScaleFactor()
    {
        return DesignHeight / Screen.height;
    }

    /// <summary>
    /// Width in world units that the main orthographic camera shows.
    /// </summary>
    public static float GetFrustumWidth()
    {
        Camera camera = Camera.main;
        return camera.orthographicSize * 2f * camera.aspect;
    }

    /// <summary>
    /// Chinese numeral for 1 to 99, e.g. 7 "七", 12 "十二", 21 "二十一"; other numbers stay in digits.
    /// </summary>
    public static string GetChineseNum(int num)
    {
        if (num <= 0 || num >= 100)
        {
            return num.ToString();
        }
        int tens = num / 10;
        int ones = num % 10;
        string text = string.Empty;
        if (tens > 1)
        {
            text += chineseDigits[tens];
        }
        if (tens > 0)
        {
            text += "十";
        }
        if (ones > 0)
        {
            text += chineseDigits[ones];
        }
        return text;
    }
}
