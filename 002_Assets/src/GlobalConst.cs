/// <summary>
/// Shared static strings: the API host and file URL prefixes.
/// </summary>
public class GlobalConst
{
    public static string ApiHost = string.Empty;
    public static string FileProtocol = "file:///";
    public static string FileProtocolAndroid= "file://";
}
