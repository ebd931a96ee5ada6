using LitJson;

/// <summary>
/// A model filled from the "data" part of a server reply (see JsonDataHelper).
/// </summary>
public interface IApiModel
{
    void JsonMap(JsonData data);
}
