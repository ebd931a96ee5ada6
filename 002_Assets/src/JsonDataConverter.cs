/*
 * Reads typed values out of a LitJson object by key. A default is returned when the object is
 * null, the key is absent or the stored value is null. Each getter views the JsonData as an
 * IDictionary to test for the key before indexing. The value then goes to the matching
 * DataConverter parser, which works on its ToString text. GetBool inspects the JSON type instead,
 * so booleans, strings and integers each follow their own rule.
 */
using LitJson;
using System.Collections;

public class JsonDataConverter
{
    public static object GetValue(JsonData jsonData, string key)
    {
        if (jsonData == null)
        {
            return null;
        }

        // Testing with Contains first avoids the exception that indexing a missing key raises.
        IDictionary temp = jsonData;
        if (temp.Contains(key))
        {
            var tempValue = temp[key];
            if (tempValue != null)
            {
                return tempValue;
            }
        }
        return null;
    }

    public static string GetString(JsonData jsonData, string key)
    {
        if (jsonData == null)
        {
            return string.Empty;
        }

        IDictionary temp = jsonData;
        if (temp.Contains(key))
        {
            var tempValue = temp[key];
            if (tempValue != null)
            {
                return tempValue.ToString();
            }
        }
        return string.Empty;
    }

    public static int GetInt(JsonData jsonData, string key, int defaultValue = 0)
    {
        if (jsonData == null)
        {
            return defaultValue;
        }

        IDictionary temp = jsonData;
        if (temp.Contains(key))
        {
            JsonData data = jsonData[key];
            if (data != null)
            {
                // Parse failures fall back to DataConverter's own default of 0, not to
                // defaultValue: a value of "abc" with defaultValue -1 returns 0.
                return DataConverter.ToInt(data);
            }
        }
        return defaultValue;
    }

    public static long GetInt64(JsonData jsonData, string key, long defaultValue = 0)
    {
        if (jsonData == null)
        {
            return defaultValue;
        }

        IDictionary temp = jsonData;
        if (temp.Contains(key))
        {
            JsonData data = jsonData[key];
            if (data != null)
            {
                return DataConverter.ToInt64(data);
            }
        }
        return defaultValue;
    }

    public static float GetFloat(JsonData jsonData, string key, float defaultValue = 0)
    {
        if (jsonData == null)
        {
            return defaultValue;
        }

        IDictionary temp = jsonData;
        if (temp.Contains(key))
        {
            JsonData data = jsonData[key];
            if (data != null)
            {
                // The JSON number's text is parsed as double and narrowed to float.
                return DataConverter.ToFloat(data);
            }
        }
        return defaultValue;
    }

    public static bool GetBool(JsonData jsonData, string key, bool defaultValue = false)
    {
        if (jsonData == null)
        {
            return defaultValue;
        }

        IDictionary temp = jsonData;
        if (temp.Contains(key))
        {
            JsonData data = jsonData[key];
            if (data != null)
            {
                if (data.IsBoolean)
                {
                    return (bool)data;
                }
                else if (data.IsString)
                {
                    // "1" or any casing of "true" gives true. Any other string gives false, not
                    // defaultValue.
                    if (data.ToString() == "1" || data.ToString().ToLower() == "true")
                    {
                        return true;
                    }
                    return false;
                }
                else if (data.IsInt)
                {
                    // Only int 1 is true and every other int is false. A long or double value,
                    // such as 1.0, falls through to defaultValue.
                    if ((int)data == 1)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
        return defaultValue;
    }

    public static double GetDouble(JsonData jsonData, string key, double defaultValue = 0)
    {
        if (jsonData == null)
        {
            return defaultValue;
        }

        IDictionary temp = jsonData;
        if (temp.Contains(key))
        {
            JsonData data = jsonData[key];
            if (data != null)
            {
                return DataConverter.ToDouble(data);
            }
        }
        return defaultValue;
    }
}
