/*
 * Static helpers that turn loosely typed values into strings, numbers, booleans and dates, plus
 * symmetric AES string encryption and an MD5 hex digest. The numeric converters share one pattern:
 * null input, or ToString text that does not parse, yields the caller's default instead of an
 * exception. Timestamps count seconds from the Unix epoch shifted into local time, and both
 * timestamp directions use that same local base. AesEncrypt and AesDecrypt share one fixed key,
 * ECB mode and PKCS7 padding, so AesDecrypt only restores text that AesEncrypt produced.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

public class DataConverter
{
    public static string TimeStampToString(double time, string format = "yyyy-MM-dd HH:mm:ss")
    {
        // The epoch is converted to local time. In UTC+8, time 0 formats as "1970-01-01 08:00:00",
        // and 3600 formats as "1970-01-01 09:00:00".
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return dateTimeStart.AddSeconds(time).ToString(format);
    }

    public static long TimeToTimeStamp(DateTime dateTime)
    {
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // The inverse of TimeStampToString: in UTC+8, 1970-01-01 08:00:30 local gives 30. The cast
        // truncates fractional seconds.
        TimeSpan toNow = dateTime - dateTimeStart;
        long timeStamp = (long)toNow.TotalSeconds;
        return timeStamp;
    }

    public static DateTime StringToDateTime(string strTime, string format = "yyyy-MM-dd HH:mm:ss")
    {
        DateTime dateTime;
        DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
        // The format is applied through ShortDatePattern. Convert.ToDateTime throws
        // FormatException when strTime cannot be parsed.
        dtFormat.ShortDatePattern = format;
        dateTime = Convert.ToDateTime(strTime, dtFormat);
        return dateTime;
    }

    public static string ToString(object value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        return value.ToString();
    }

    public static int ToInt(object value, int defaultValue = 0)
    {
        if (value == null)
        {
            return defaultValue;
        }
        int result;
        if (int.TryParse(value.ToString(), out result))
        {
            return result;
        }
        return defaultValue;
    }

    public static long ToInt64(object value, long defaultValue = 0)
    {
        if (value == null)
        {
            return defaultValue;
        }
        long result;
        if (long.TryParse(value.ToString(), out result))
        {
            return result;
        }
        return defaultValue;
    }

    public static double ToDouble(object value, double defaultValue = 0)
    {
        if (value == null)
        {
            return defaultValue;
        }
        double result;
        if (double.TryParse(value.ToString(), out result))
        {
            return result;
        }
        return defaultValue;
    }

    public static float ToFloat(object value, float defaultValue = 0)
    {
        if (value == null)
        {
            return defaultValue;
        }
        // Parses as double and then narrows, so text beyond float range, such as "1e300", returns
        // infinity rather than the default.
        double result;
        if (double.TryParse(value.ToString(), out result))
        {
            return (float)result;
        }
        return defaultValue;
    }

    public static bool ToBool(object value, bool defaultValue = false)
    {
        if (value == null)
        {
            return defaultValue;
        }
        if (value is bool)
        {
            return (bool)value;
        }
        if (value is string)
        {
            // Any casing of "true" and exactly "1" give true. Every other string, such as "yes" or
            // "0", gives false rather than the default.
            if (value.ToString().ToLower() == "true" || value.ToString() == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // Remaining types go through Convert.ToBoolean, so an int 0 gives false and any other int
        // gives true.
        return Convert.ToBoolean(value);
    }

    public static string AesEncrypt(string data)
    {
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(data);

        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = UTF8Encoding.UTF8.GetBytes("YOUR_AES_KEY_32_BYTES_LONG______");
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;

        ICryptoTransform ict = rijndaelManaged.CreateEncryptor();
        byte[] resultArray = ict.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string AesDecrypt(string data)
    {
        byte[] toDecryptArray = Convert.FromBase64String(data);

        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = UTF8Encoding.UTF8.GetBytes("YOUR_AES_KEY_32_BYTES_LONG______"); ;
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;

        ICryptoTransform ict = rijndaelManaged.CreateDecryptor();
        byte[] resultArray = ict.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    public static string StringToMd5(string value)
    {
        MD5 md5 = MD5.Create(); 
        byte[] bytes = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(value.ToString()));
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            // The "x" format drops leading zeros, so a single digit is padded: byte 0x0A gives
            // "0a". The 16 hash bytes give 32 hex characters.
            string temp = bytes[i].ToString("x");
            if (temp.Length == 1)
            {
                stringBuilder.Append("0");
            }
            stringBuilder.Append(temp);
        }
        return stringBuilder.ToString();
    }
}
