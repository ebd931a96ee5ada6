/*
 * A back button that asks for confirmation and then leaves the current level for the main scene
 * through LoadingCtrl; GameManager shows and hides it by toggling its GameObject.
 */
using UnityEngine;

public class GameBackBehaviour : MonoBehaviour
{
    public GameBackBehaviour()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowBtnBack()
    {
        gameObject.SetActive(true);
    }

    public void HideBtnBack()
    {
        gameObject.SetActive(false);
    }

    public void ClickBtnBack()
    {
        GameManager.Instance.ShowConfirmBox("确定要退出吗？", () =>
        {
            HideBtnBack();
            
            // A failed level is recorded only when LevelId is positive.
            if (LevelSceneHelper.LevelId > 0)
            {
                UmengCalculate.FailLevel("Level" + LevelSceneHelper.LevelId);
            }
            // The main-scene controller is set to clear resources and is added after RemoveScene,
            // then GoLoading starts the load.
            var loadMainSceneCtrl = new LoadMainSceneCtrl();
            loadMainSceneCtrl.clearResources = true;
            LoadingCtrl.getInstance().RemoveScene();
            LoadingCtrl.getInstance().AddScene(loadMainSceneCtrl);
            LoadingCtrl.getInstance().GoLoading();
        });
    }
}
