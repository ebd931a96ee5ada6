/*
 * Builds the writable save paths: in the editor a Temps folder next to the project's Assets
 * folder, on devices persistentDataPath. InitPath creates the config directory there, and in the
 * editor also the StreamingAssets folder; GameManager calls it at the start of Awake. Each
 * directory path ends with a slash, so file names can be appended directly.
 */
using UnityEngine;
using System.IO;

public class PathHelper
{
    public static string ConfigDirectory = "Config";
    public static string VideoDirectory = "Video";
    public static string LevelGameDirectory = "Levels";
    public static string LevelDll = "Level.dll";
    public static string WriteDirectory = "Write";
    public static string WriteDll = "write.dll";

    public PathHelper()
    {
    }

    public static void InitPath()
    {
        if (Application.isEditor && !Directory.Exists(Application.streamingAssetsPath))
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
        }

        if (!Directory.Exists(GetConfigDirectory()))
        {
            Directory.CreateDirectory(GetConfigDirectory());
        }
    }

    public static string GetConfigDirectory()
    {
        // Example: on a device this returns persistentDataPath followed by "/Config/".
        return GetSaveDirectory() + ConfigDirectory + "/";
    }

    public static string GetSaveDirectory()
    {
        string directory;

        if (UnityEngine.Application.isEditor)
        {
            directory = UnityEngine.Application.dataPath + "/../Temps/";
        }
        else
        {
            directory = UnityEngine.Application.persistentDataPath + "/";
        }

        return directory;
    }
    
    /// <summary>
    /// A path under streamingAssetsPath is returned unchanged; any other path gets
    /// GlobalConst.FileProtocolAndroid added in front.
    /// </summary>
    public static string AddFileProtocol(string path)
    {
        string header = string.Empty;
        if (path.StartsWith(UnityEngine.Application.streamingAssetsPath))
        {
            header = string.Empty;
        }
        else
        {
            header = GlobalConst.FileProtocolAndroid;
        }

        string bundlePath = header + path;
        return bundlePath;
    }
}
