/*
 * Static settings shared across the app: the API base address, per-platform channel ids, bundle
 * resource version numbers and fixed asset and scene names.
 */
using UnityEngine;

public class AppConst
{
    /// <summary>
    /// Callers append paths like "config/system.html" directly, so this value must keep its
    /// trailing slash.
    /// </summary>
    public static string ApiHost = "https://api.learning-app.example/";

	public static int channel_id_iPhone = 1;
	public static int channel_id_iPad = 1;
	public static int channel_id_Android = 2;

    public static int FirstVisitMain = 0;

    public static float BundleRes_Level1_Version_iOS = 1;
    public static float BundleRes_Level1_Version_Android = 1;

    public static float BundleRes_Level1_Video_Version_iOS = 1;
    public static float BundleRes_Level1_Video_Version_Android = 1;

    public static float BundleRes_Module_Write_Version_iOS = 1;
    public static float BundleRes_Module_Write_Version_Android = 1;

	public static string TrailerMp4 = "trailer.mp4";

	public static string MainScene = "MainScene";

}
