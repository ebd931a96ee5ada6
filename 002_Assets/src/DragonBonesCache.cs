/*
 * Exposes a shared instance whose LoadData coroutine ends at once without loading anything, so
 * callers yielding on it continue on the next step.
 */
using System.Collections;
using System.Collections.Generic;

public class DragonBonesCache
{
    private static DragonBonesCache _instance = null;
    public DragonBonesCache()
    {
    }

    public static DragonBonesCache getInstance()
    {
        if (_instance == null)
        {
            _instance = new DragonBonesCache();
        }
        return _instance;
    }
    public IEnumerator LoadData()
    {
        yield break;
    }
}
