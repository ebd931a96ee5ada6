/*
 * Builds a scrollable list of per-level cache rows plus a clear-all button, and wipes downloaded
 * level resources on request. Binding runs once from Start: it creates one CacheItem row per level
 * and wires the button to OnClearAllCache, which asks for confirmation before calling DeleteAll.
 * DeleteAll first marks the level records as needing download and saves that config. It then
 * deletes the game and video folders, rebuilds the resource paths and resets each row's delete
 * button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CacheList : MonoBehaviour
{
    /// <summary>
    /// Parent for the generated rows and button; Binding overwrites the height of its
    /// RectTransform.
    /// </summary>
    public GameObject content;

    // Use this for initialization
    void Start()
    {
        Binding();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClose() {
        Destroy(this.gameObject);
    }

    private void Binding() {
        string prefabPath = "Prefabs/setting/CacheItem";
        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        // Rows stack downward 80 units apart starting at 640: levels 4 to 21 give 18 rows, the
        // last at 640 - 17*80 = -720, leaving itemPosY at -800 after the loop.
        float itemPosY = 640;
        for (int levelId = 4; levelId <= 21; levelId++)
        {
            GameObject item = GameObject.Instantiate<GameObject>(prefab);
            item.transform.parent = content.transform;
            RectTransform itemTransform = item.GetComponent<RectTransform>();
            itemTransform.localPosition = new Vector3(50, itemPosY, 1);
            itemTransform.localScale = new Vector3(1, 1, 1);

            CacheItem cacheItem = item.GetComponent<CacheItem>();
            cacheItem.levelId = levelId;
            cacheItem.Binding();
            itemPosY = itemPosY - 80;
        }

        //全部删除按键
        string btnPath = "Prefabs/setting/ClearAllCache";
        GameObject btnPrefab = Resources.Load<GameObject>(btnPath);

        GameObject btnItem = GameObject.Instantiate<GameObject>(btnPrefab);
        btnItem.transform.parent = content.transform;
        RectTransform btnItemTransform = btnItem.GetComponent<RectTransform>();
        // Placed 45 below the slot after the last row, so at -845 with 18 rows.
        btnItemTransform.localPosition = new Vector3(386, itemPosY - 45, 1);
        btnItemTransform.localScale = new Vector3(1, 1, 1);

        Button btnClearAll = btnItem.GetComponent<Button>();
        btnClearAll.onClick.AddListener(OnClearAllCache);

        //修改滚动区高度
        RectTransform contentRect = content.GetComponent<RectTransform>();
		Vector2 sizeDelta = contentRect.sizeDelta;
        // Fixed height, not derived from the number of rows created above.
        sizeDelta.y = 1600;
        contentRect.sizeDelta = sizeDelta;
    }

    public void OnClearAllCache() {
        GameManager.Instance.ShowConfirmBox("删除所有关卡资源后，下次打开关卡需要重新下载，确定删除？", () =>
        {
            DeleteAll();
        });
    }

    public void DeleteAll() {
        IList<LocalLevelResInfo> list = LevelResService.getInstance().GetList();
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                LocalLevelResInfo info = list[i];
                // Records for level 1 at local version "1.1" keep their status; every other record
                // is reset so that level downloads again.
                if (info.LevelId == 1 && info.LocalVersion == "1.1")
                {
                    //一级资源包含在bundle的版本里，不需要删除
                    continue;
                }
                info.DownloadStatus = DownloadStatus.WaitDownload;
                info.IsUnZiped = false;
                info.IsNoBgDownload = true;//本地没有大背景
            }
        }

        // The config is saved before the folders are removed, so even if a DeleteDir call fails
        // the saved records show the levels as not downloaded.
        LevelResService.getInstance().SaveConfig();
        DeleteDir(LevelResType.Game);
        DeleteDir(LevelResType.Video);
        //重建全localRes对象
        LevelResService.getInstance().InitResPath();

        // Only children that carry a CacheItem are reset, which skips the clear-all button.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject itemObject = content.transform.GetChild(i).gameObject;
            CacheItem cacheItem = itemObject.GetComponent<CacheItem>();
            if (cacheItem != null)
            {
                cacheItem.SetBtnDelStatusOff();
            }
        }
        GameManager.Instance.ShowMsg("删除成功");
    }

    /// <summary>
    /// Recursively removes the folder for the given resource type if it exists; a failed delete is
    /// logged with its path and does not stop the caller.
    /// </summary>
    private void DeleteDir(LevelResType resType = LevelResType.Game)
    {
        string resPath = LevelResService.getInstance().GetLevelResPath(resType);
        if (System.IO.Directory.Exists(resPath))
        {
            try
            {
                System.IO.Directory.Delete(resPath, true);
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("删除资源文件夹失败，文件夹路径=" + resPath, ex);
                Debug.LogException(exception);
            }
        }
    }

}
