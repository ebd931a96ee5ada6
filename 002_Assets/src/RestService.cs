using System;
using UnityEngine;

/// <summary>
/// Counts the day's play time and, once the minutes set by the parent (RestMinute, 0 = no limit)
/// are used up, puts the game in rest and shows the rest screen until RestBehaviour's parental gate
/// is passed. A new day starts a fresh count.
/// </summary>
public class RestService
{
    private const string REST_PREFAB_PATH = "Prefabs/main/PanelRest";

    private static RestService instance = null;

    private int restMinute;
    private bool isPlaying;
    private float lastCheckTime;
    private GameObject restPanel;

    public RestService()
    {
        restMinute = PlayerPrefs.GetInt(UserDefaultKey.RestMinute, 0);
    }

    public static RestService getInstance()
    {
        if (instance == null)
        {
            instance = new RestService();
        }
        return instance;
    }

    public void BeginPlay()
    {
        isPlaying = true;
        lastCheckTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Stops counting until the next BeginPlay.
    /// </summary>
    public void PausePlay()
    {
        AddPlayTime();
        isPlaying = false;
    }

    public void CheckPlayTime()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString(UserDefaultKey.LastPlayDay) != today)
        {
            PlayerPrefs.SetString(UserDefaultKey.LastPlayDay, today);
            ResetPlayTime();
        }

        // A rest begun earlier today, also before a restart, goes on until the gate is passed.
        if (PlayerPrefs.GetInt(UserDefaultKey.InRest, 0) == 1)
        {
            ShowRest();
            return;
        }

        AddPlayTime();
        if (restMinute > 0 && PlayerPrefs.GetFloat(UserDefaultKey.TotalPlayTime, 0) >= restMinute * 60f)
        {
            PlayerPrefs.SetInt(UserDefaultKey.InRest, 1);
            PlayerPrefs.SetString(UserDefaultKey.BeginRestTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ShowRest();
        }
    }

    /// <summary>
    /// Ends the rest and starts the count again from zero.
    /// </summary>
    public void ResetPlayTime()
    {
        PlayerPrefs.SetFloat(UserDefaultKey.TotalPlayTime, 0);
        PlayerPrefs.SetInt(UserDefaultKey.InRest, 0);
        lastCheckTime = Time.realtimeSinceStartup;
        if (restPanel != null)
        {
            GameObject.Destroy(restPanel);
            restPanel = null;
        }
    }

    public void SetRestMinute(int minute)
    {
        restMinute = minute;
    }

    private void AddPlayTime()
    {
        float now = Time.realtimeSinceStartup;
        if (isPlaying)
        {
            float total = PlayerPrefs.GetFloat(UserDefaultKey.TotalPlayTime, 0) + (now - lastCheckTime);
            PlayerPrefs.SetFloat(UserDefaultKey.TotalPlayTime, total);
        }
        lastCheckTime = now;
    }

    /// <summary>
    /// The panel goes under the persistent GameManager, so it stays over every scene; as its first
    /// child it lies below the parental gate and message box.
    /// </summary>
    private void ShowRest()
    {
        if (restPanel != null)
        {
            return;
        }
        GameObject prefab = Resources.Load<GameObject>(REST_PREFAB_PATH);
        restPanel = GameObject.Instantiate(prefab);
        restPanel.transform.parent = GameManager.Instance.transform;
        restPanel.transform.SetAsFirstSibling();
        RectTransform rect = restPanel.GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        rect.localScale = new Vector3(1, 1, 1);
    }
}
