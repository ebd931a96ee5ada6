/*
 * One row of the cached-level list. Binding reads the level's name and its game and video resource
 * records, and enables the delete button only if either record is fully downloaded. Pressing
 * delete asks for confirmation. Delete then stops background downloading and passes each marked
 * record to DelRes, which removes the archive, the temp file and the unpacked folder and resets
 * the record. Delete then saves the resource config once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class CacheItem : MonoBehaviour {

    public Text textTitle;
    public Button btnDel;

    /// <summary>
    /// Hidden from the Inspector, so it has to be assigned in code before Binding, which uses it
    /// for every lookup and the title.
    /// </summary>
    [HideInInspector]
    public int levelId;

    private bool haveGameRes = false;
    private bool haveVideoRes = false;
    private bool haveWriteRes = false;

    private LocalLevelResInfo resGame;
    private LocalLevelResInfo resVideo;
    private LocalLevelResInfo resWrite;

    // Use this for initialization
    void Start() {

    }

    public void Binding()
    {
        string levelName = LevelService.getInstance().GetLevelName(levelId);

        resGame = LevelResService.getInstance().GetResInfo(levelId, LevelResType.Game);
        // A record in any status other than DownloadComplete counts as absent, so it cannot enable
        // deletion.
        if (resGame != null && resGame.DownloadStatus == DownloadStatus.DownloadComplete)
        {
            haveGameRes = true;
        }

        resVideo = LevelResService.getInstance().GetResInfo(levelId, LevelResType.Video);
        if (resVideo != null && resVideo.DownloadStatus == DownloadStatus.DownloadComplete)
        {
            haveVideoRes = true;
        }

        if (haveVideoRes || haveGameRes)
        {
            btnDel.GetComponent<Image>().enabled = true;
            btnDel.transform.Find("Text").GetComponent<Text>().text = "删除";
            btnDel.transform.Find("Text").GetComponent<Text>().color = Color.white;
            btnDel.GetComponent<Button>().enabled = true;
        }
        else
        {
            this.SetBtnDelStatusOff();
        }

        // The level number goes through GetChineseNum first, then three spaces and the level name
        // follow.
        textTitle.text = string.Format("第{0}关   {1}", ApplicationUtil.GetChineseNum(levelId), levelName);
    }

    public void OnClckDel()
    {
        // Delete is passed as the callback, so nothing is removed unless the confirm box invokes
        // it.
        GameManager.Instance.ShowConfirmBox("删除关卡资源后，下次打开关卡需要重新下载，确定删除？", this.Delete);
    }

    //设置删除按钮状态为不可点击
    public void SetBtnDelStatusOff()
    {
        btnDel.GetComponent<Image>().enabled = false;
        btnDel.transform.Find("Text").GetComponent<Text>().text = "未下载";
        // Greys the label (103 of 255 on each channel) and disables the button, so a level with
        // nothing downloaded offers no delete.
        btnDel.transform.Find("Text").GetComponent<Text>().color = new Color(103f / 255f, 103f / 255f, 103f / 255f);
        btnDel.GetComponent<Button>().enabled = false;
    }

    private void Delete()
    {
        GameManager.Instance.GetDownloadLevelBehaviour().StopBgDownload();

        if (haveGameRes && resGame != null)
        {
            this.DelRes(resGame);
        }

        if (haveVideoRes && resVideo != null)
        {
            this.DelRes(resVideo);
        }

        if (haveWriteRes && resWrite != null)
        {
            this.DelRes(resWrite);
        }

        // DelRes changes the records only in memory, so SaveConfig is called once after all of
        // them.
        LevelResService.getInstance().SaveConfig();
        GameManager.Instance.ShowMsg("删除成功");
        this.SetBtnDelStatusOff();
    }

    private void DelRes(LocalLevelResInfo resInfo)
    {
        // Each of the three removals below has its own try block, so a failure is logged with the
        // ResId and the next removal still runs.
        string fileName = DownloadLevelService.getInstance().GetFilePath(resInfo);

        //删除已下载的压缩包
        if (File.Exists(fileName))
        {
            try
            {
                File.Delete(fileName);
            }
            catch (System.Exception e)
            {
                Exception ce = new Exception("删除资源压缩文件出现异常，resId=" + resInfo.ResId, e);
                Debug.LogException(ce);
            }

        }

        //删除临时文件
        string tempFileName = fileName + ".temp";
        if (File.Exists(tempFileName))
        {
            try
            {
                File.Delete(tempFileName);
            }
            catch (System.Exception e)
            {
                Exception ce = new Exception("删除资源临时文件出现异常，resId=" + resInfo.ResId, e);
                Debug.LogException(ce);
            }

        }

        //删除已经解压的文件夹
        if (!string.IsNullOrEmpty(resInfo.LevelIdentify))
        {
            // The folder name comes from LevelIdentify: for example, level 7 gives this type's
            // resource path followed by "Level7".
            string levelResPath = LevelResService.getInstance().GetLevelResPath(resInfo.ResType) + resInfo.LevelIdentify;
            if (Directory.Exists(levelResPath))
            {
                try
                {
                    Directory.Delete(levelResPath, true);
                }
                catch (System.Exception e)
                {
                    Exception ce = new Exception("删除资源文件夹失败，resId=" + resInfo.ResId, e);
                    Debug.LogException(ce);
                }

            }
        }

        // Runs even when a removal above failed, leaving the record waiting for a fresh download
        // and marked as not unpacked.
        resInfo.DownloadStatus = DownloadStatus.WaitDownload;
        resInfo.IsNoBgDownload = true;
        resInfo.IsUnZiped = false;
    }
}
