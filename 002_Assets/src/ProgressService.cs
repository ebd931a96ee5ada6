using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Study progress of the signed-in member: one record per completed level with its best star
/// count, saved under the config directory per member and sent to the server.
/// </summary>
public class ProgressService
{
    /// <summary>
    /// Local progress file name, formatted with the member id.
    /// </summary>
    private const string LOCAL_PROGRESS_CONFIG_NAME = "StudyProgress_{0}.txt";

    /// <summary>
    /// The last level on the map (see LevelService).
    /// </summary>
    private const int MAX_LEVEL = 21;

    private static ProgressService instance = null;

    private IList<StudyProgressInfo> progressList;

    /// <summary>
    /// The file progressList was read from; another member or save directory reloads the list.
    /// </summary>
    private string progressConfigPath;

    public static ProgressService getInstance()
    {
        if (instance == null)
        {
            instance = new ProgressService();
        }
        return instance;
    }

    public IList<StudyProgressInfo> GetList()
    {
        string configPath = PathHelper.GetConfigDirectory() + string.Format(LOCAL_PROGRESS_CONFIG_NAME, Membership.Instance.UserId);
        if (progressList == null || progressConfigPath != configPath)
        {
            progressConfigPath = configPath;
            progressList = new List<StudyProgressInfo>();
            if (File.Exists(configPath))
            {
                string json = FileUtil.LoadFile(configPath);
                if (!string.IsNullOrEmpty(json))
                {
                    StudyProgressInfo[] progressArray = JsonHelper.getArrayForWrapper<StudyProgressInfo>(json);
                    progressList = new List<StudyProgressInfo>(progressArray);
                }
            }
        }
        return progressList;
    }

    /// <summary>
    /// The record of a completed level, or null if the level was never completed.
    /// </summary>
    public StudyProgressInfo GetProgress(int levelId)
    {
        foreach (var item in GetList())
        {
            if (item.LevelId == levelId)
            {
                return item;
            }
        }
        return null;
    }

    public bool CompleteGame(int levelId)
    {
        return GetProgress(levelId) != null;
    }

    /// <summary>
    /// The first level not yet completed; the last level once all are done.
    /// </summary>
    public int StudyingLevel()
    {
        for (int levelId = 1; levelId < MAX_LEVEL; levelId++)
        {
            if (!CompleteGame(levelId))
            {
                return levelId;
            }
        }
        return MAX_LEVEL;
    }

    /// <summary>
    /// Keeps the best star count of the level, saves it and sends it to the server.
    /// </summary>
    public void UpdateProgressForLevel(int levelId, int star)
    {
        StudyProgressInfo progress = GetProgress(levelId);
        if (progress == null)
        {
            progress = new StudyProgressInfo();
            progress.LevelId = levelId;
            progress.Star = star;
            GetList().Add(progress);
        }
        else if (star > progress.Star)
        {
            progress.Star = star;
        }
        else
        {
            return;
        }
        SaveConfig();
        UploadProgress(progress);
    }

    /// <summary>
    /// Merges the server's records into the local ones, keeping the best star per level, and sends
    /// the levels where the local record is missing on the server or better.
    /// </summary>
    public void CompareCloudProgress(IList<StudyProgressInfo> cloudList)
    {
        foreach (var cloud in cloudList)
        {
            StudyProgressInfo progress = GetProgress(cloud.LevelId);
            if (progress == null)
            {
                progress = new StudyProgressInfo();
                progress.LevelId = cloud.LevelId;
                progress.Star = cloud.Star;
                GetList().Add(progress);
            }
            else if (cloud.Star > progress.Star)
            {
                progress.Star = cloud.Star;
            }
        }
        SaveConfig();

        foreach (var progress in GetList())
        {
            bool onServer = false;
            foreach (var cloud in cloudList)
            {
                if (cloud.LevelId == progress.LevelId && cloud.Star >= progress.Star)
                {
                    onServer = true;
                }
            }
            if (!onServer)
            {
                UploadProgress(progress);
            }
        }
    }

    public void ResetList()
    {
        GetList().Clear();
        SaveConfig();
    }

    public void SetList(IList<StudyProgressInfo> list)
    {
        // Loaded first so that the list is saved to the signed-in member's file.
        GetList();
        progressList = new List<StudyProgressInfo>(list);
        SaveConfig();
    }

    private void SaveConfig()
    {
        // Written as a bare JSON array, like LevelRes.txt, and read back through the wrapper helper.
        System.Text.StringBuilder sbBuilder = new System.Text.StringBuilder();
        foreach (var item in GetList())
        {
            if (sbBuilder.Length > 0) sbBuilder.Append(",");
            sbBuilder.Append(JsonUtility.ToJson(item));
        }
        sbBuilder.Insert(0, "[");
        sbBuilder.Append("]");
        FileUtil.WriteToFile(sbBuilder.ToString(), progressConfigPath, true);
    }

    private void UploadProgress(StudyProgressInfo progress)
    {
        // Nobody is signed in, so there is no member to send it for.
        if (Membership.Instance.UserId <= 0)
        {
            return;
        }
        StudyApi api = new StudyApi();
        GameManager.Instance.StartCoroutine(api.UpdateProgress(progress, (isOk, msg) =>
        {
            if (!isOk)
            {
                Debug.Log("UpdateProgress failed level=" + progress.LevelId + " msg=" + msg);
            }
        }));
    }
}
