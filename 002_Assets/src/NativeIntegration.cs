/*
 * Declares native functions bound with DllImport to "__Internal", which resolves them from code
 * linked statically into the built player. The native symbols must be present in the build, or a
 * call fails at runtime. Each EntryPoint is given explicitly, so renaming a C# method keeps its
 * binding.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class NativeIntegration
{
    [DllImport("__Internal", EntryPoint = "checkWeixinInstall")]
    public static extern bool checkWeixinInstall();

    [DllImport("__Internal", EntryPoint = "checkQQInstall")]
    public static extern bool checkQQInstall();

    [DllImport("__Internal", EntryPoint = "getDeviceIdentifier")]
    public static extern string getDeviceIdentifier();

    [DllImport("__Internal", EntryPoint = "startLevel")]
    public static extern void startLevel(string level);

    [DllImport("__Internal", EntryPoint = "finishLevel")]
    public static extern void finishLevel(string level);

    [DllImport("__Internal", EntryPoint = "failLevel")]
    public static extern void failLevel(string level);
}
