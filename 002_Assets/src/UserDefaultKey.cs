/*
 * Key names for values stored in PlayerPrefs, each starting with UserDefaultKey_; GameManager uses
 * FirstInstallTime to store the first-launch date.
 */
using UnityEngine;

public class UserDefaultKey
{
    public UserDefaultKey()
    {
    }

    /// <summary>
    /// PlayerPrefs finds values by the exact key string, so changing any value here loses access to
    /// data saved under the old string on existing installs.
    /// </summary>
    public static string TimeSpan = "UserDefaultKey_TimeSpan";
    public static string UserToken = "UserDefaultKey_UserToken";
    public static string UserId = "UserDefaultKey_UserId";
    public static string LoginType = "UserDefaultKey_LoginType";
    public static string Enable4GBgDownload = "UserDefaultKey_Enable4GBgDownload";
    public static string Auditing = "UserDefaultKey_Auditing";
    public static string GPS_Latitude = "UserDefaultKey_GPS_Latitude";
    public static string GPS_Longitude = "UserDefaultKey_GPS_Longitude";
    public static string LaunchTime = "UserDefaultKey_LaunchTime";
    public static string FirstInstallTime = "UserDefaultKey_FirstInstallTime";
    public static string LastPlayDay = "UserDefaultKey_LastPlayDay";
    public static string TotalPlayTime = "UserDefaultKey_TotalPlayTime";
    public static string InRest = "UserDefaultKey_InRest";
    public static string BeginRestTime = "UserDefaultKey_BeginRestTime";
    /// <summary>
    /// This is the only value that ends in an underscore; callers that append to it get a separate
    /// key for each suffix.
    /// </summary>
    public static string PlayNewLevelDay = "UserDefaultKey_PlayNewLevelDay_";
    public static string RestMinute = "UserDefaultKey_RestMinute";

    public static string CheckOrder = "UserDefaultKey_CheckOrder";
    public static string FirstPlayApp = "UserDefaultKey_FirstPlayApp";
    public static string DayOfCheckVip = "UserDefaultKey_DayOfCheckVip";

    /// <summary>
    /// The stored string says PlayTeaching while the field is named PlayedTeaching; keep the string
    /// as it is so saved values can still be read.
    /// </summary>
    public static string PlayedTeaching = "UserDefaultKey_PlayTeaching";
    public static string IsChinaClient = "UserDefaultKey_IsChinaClient";

    public static string PaymentType = "UserDefaultKey_PaymentType";
    public static string VipPrice = "UserDefaultKey_VipPrice";

    public static string AgreePrivacy = "UserDefaultKey_AgreePrivacy";
    public static string AgreeAndroidPrivacy = "UserDefaultKey_AgreeAndroidPrivacy";
}
