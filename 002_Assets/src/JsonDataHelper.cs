/*
 * Turns response text from a JSON API into typed result objects. A response is read as an object
 * with an integer "code", where 0 means success, a "data" payload and a "msg" error text. Each
 * method takes isOk, which tells whether the request itself succeeded. When isOk is false, the raw
 * text becomes the error message and nothing is parsed. ApiAction looks for the literal "success"
 * payload. GetModel and GetModelList map "data" into IApiModel instances through JsonMap. The
 * typed GetXValue helpers go through GetSingleValue with a converter that fills Data.
 */
using LitJson;
using System.Collections.Generic;

public class ApiActionInfo
{
    /// <summary>
    /// true：操作成功，false：操作失败
    /// </summary>
    public bool Succeed;

    public string ErrMsg;
}
/// <summary>
/// A Code of 0 is success. -1 is set locally for transport failures or unusable data. Any other
/// value is the server's own code.
/// </summary>
public class ApiResultInfo
{
    public int Code;

    public string ErrMsg;
}

public class ApiStringValueInfo : ApiResultInfo
{
    public string Data;
}

public class ApiIntValueInfo : ApiResultInfo
{
    public int Data;
}

public class ApiInt64ValueInfo : ApiResultInfo
{
    public long Data;
}

public class ApiFloatValueInfo : ApiResultInfo
{
    public float Data;
}

public class ApiDoubleValueInfo : ApiResultInfo
{
    public double Data;
}

public class ApiBoolValueInfo : ApiResultInfo
{
    public bool Data;
}
/// <summary>
/// Data is left at its default whenever Code is nonzero.
/// </summary>
public class ApiModelInfo<T>
{
    public int Code;
    public T Data;
    public string ErrMsg;
}

public class ApiModelListInfo<T>
{
    public int Code;
    public IList<T> Data;
    public string ErrMsg;
}

public class JsonDataHelper
{
    public ApiActionInfo ApiAction(bool isOk, string text)
    {
        ApiActionInfo apiAction = new ApiActionInfo();
        if (isOk)
        {
            // JsonMapper.ToObject throws on text that is not valid JSON, and the exception reaches
            // the caller.
            JsonData resultData = JsonMapper.ToObject(text);
            // A missing code reads as -1, so it never counts as success.
            int code = JsonDataConverter.GetInt(resultData, "code", -1);
            apiAction.Succeed = false;
            if (code == 0)
            {
                string success = JsonDataConverter.GetString(resultData, "data");
                if (success == "success")
                {
                    apiAction.Succeed = true;
                }
            }

            // The server's msg is read for any failure, including code 0 with data other than
            // "success". A missing msg gives an empty string.
            if (!apiAction.Succeed)
            {
                apiAction.Succeed = false;
                string errMsg = JsonDataConverter.GetString(resultData, "msg");
                apiAction.ErrMsg = errMsg;
            }
        }
        else
        {
            apiAction.Succeed = false;
            apiAction.ErrMsg = text;
        }
        return apiAction;
    }

    public ApiModelInfo<T> GetModel<T>(bool isOk, string text) where T : IApiModel, new()
    {
        ApiModelInfo<T> model = new ApiModelInfo<T>();
        if (isOk)
        {
            JsonData resultData = JsonMapper.ToObject(text);
            int code = JsonDataConverter.GetInt(resultData, "code", -1);
            if (code == 0)
            {
                // Data must be a JSON object. A missing, array or scalar data becomes Code -1 with
                // the whole response text as ErrMsg.
                JsonData resultValue = resultData.ContainsKey("data") ? resultData["data"] : null;
                if (resultValue != null && resultValue.IsObject)
                {
                    T item = new T();
                    item.JsonMap(resultValue);
                    model.Data = item;
                }
                else
                {
                    model.Code = -1;
                    model.ErrMsg = text;
                }
            }
            else
            {
                model.Code = code;
                string errMsg = JsonDataConverter.GetString(resultData, "msg");
                model.ErrMsg = errMsg;
            }
        }
        else
        {
            model.Code = -1;
            model.ErrMsg = text;
        }
        return model;
    }

    public ApiModelListInfo<T> GetModelList<T>(bool isOk, string text) where T : IApiModel, new()
    {
        ApiModelListInfo<T> modelList = new ApiModelListInfo<T>();
        if (isOk)
        {
            JsonData resultData = JsonMapper.ToObject(text);
            int code = JsonDataConverter.GetInt(resultData, "code", -1);
            if (code == 0)
            {
                JsonData resultValue = resultData.ContainsKey("data") ? resultData["data"] : null;
                IList<T> items = new List<T>();
                // Unlike GetModel, a missing or non-array data still counts as success: {"code":0}
                // gives Code 0 and an empty list.
                if (resultValue != null && resultValue.IsArray)
                {
                    for (int i = 0; i < resultValue.Count; ++i)
                    {
                        T item = new T();
                        item.JsonMap(resultValue[i]);
                        items.Add(item);
                    }
                }
                modelList.Data = items;
            }
            else
            {
                modelList.Code = code;
                string errMsg = JsonDataConverter.GetString(resultData, "msg");
                modelList.ErrMsg = errMsg;
            }
        }
        else
        {
            modelList.Code = -1;
            modelList.ErrMsg = text;
        }
        return modelList;
    }

    /// <summary>
    /// Shared path for single-value responses. convertAction receives the raw data value, or null
    /// when data is absent, and must fill the result's Data.
    /// </summary>
    public T GetSingleValue<T>(bool isOk, string text, System.Action<T, object> convertAction) where T : ApiResultInfo, new()
    {
        T valueInfo = new T();
        if (isOk)
        {
            JsonData resultData = JsonMapper.ToObject(text);
            int code = JsonDataConverter.GetInt(resultData, "code", -1);
            if (code == 0)
            {
                valueInfo.Code = 0;
                // When data is absent, the converters fall back to their defaults: an empty
                // string, false or 0.
                var data = JsonDataConverter.GetValue(resultData, "data");
                convertAction(valueInfo, data);
            }
            else
            {                
                valueInfo.Code = code;
                string errMsg = JsonDataConverter.GetString(resultData, "msg");
                valueInfo.ErrMsg = errMsg;
            }
        }
        else
        {
            valueInfo.Code = -1;
            valueInfo.ErrMsg = text;
        }
        return valueInfo;
    }

    public ApiStringValueInfo GetStringValue(bool isOk, string text)
    {
        return GetSingleValue<ApiStringValueInfo>(isOk, text, (valueInfo, data) => {
            valueInfo.Data = DataConverter.ToString(data);
        });
    }

    public ApiBoolValueInfo GetBoolValue(bool isOk, string text)
    {
        return GetSingleValue<ApiBoolValueInfo>(isOk, text, (valueInfo, data) => {
            valueInfo.Data = DataConverter.ToBool(data);
        });
    }

    public ApiIntValueInfo GetIntValue(bool isOk, string text)
    {
        return GetSingleValue<ApiIntValueInfo>(isOk, text, (valueInfo, data) => {
            valueInfo.Data = DataConverter.ToInt(data);
        });
    }

    public ApiInt64ValueInfo GetInt64Value(bool isOk, string text)
    {
        return GetSingleValue<ApiInt64ValueInfo>(isOk, text, (valueInfo, data) => {
            valueInfo.Data = DataConverter.ToInt64(data);
        });
    }

    public ApiFloatValueInfo GetFloatValue(bool isOk, string text)
    {
        return GetSingleValue<ApiFloatValueInfo>(isOk, text, (valueInfo, data) => {
            valueInfo.Data = DataConverter.ToFloat(data);
        });
    }

    public ApiDoubleValueInfo GetDoubleValue(bool isOk, string text)
    {
        return GetSingleValue<ApiDoubleValueInfo>(isOk, text, (valueInfo, data) => {
            valueInfo.Data = DataConverter.ToDouble(data);
        });
    }
}
