/*
 * Switches the settings screen between four tabs. Each Click method stores a tab index and calls
 * ShowMenu, which turns on that tab's highlight and panel and turns off the other three. Start
 * only resets the index to 0 without calling ShowMenu, so the first view is whatever the scene
 * already has active.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    public GameObject selectedBasic;
    public GameObject selectedCache;
    public GameObject selectedService;
    public GameObject selectedAbout;
    public GameObject panelBasic;
    public GameObject panelCache;
    public GameObject panelService;
    public GameObject panelAbout;

    /// <summary>
    /// 0 is basic, 1 cache, 2 service and 3 about; any other value makes ShowMenu change nothing.
    /// </summary>
    private int menuIndex = 0;

    // Use this for initialization
    void Start()
    {
        menuIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickClose()
    {
        Destroy(this.gameObject);
    }

    public void ClickBasic()
    {
        menuIndex = 0;
        ShowMenu();
    }

    public void ClickCache()
    {
        menuIndex = 1;
        ShowMenu();
    }

    public void ClickService()
    {
        menuIndex = 2;
        ShowMenu();
    }

    public void ClickAbout()
    {
        menuIndex = 3;
        ShowMenu();
    }

    /// <summary>
    /// Logout is handed to Membership; this object is not destroyed here.
    /// </summary>
    public void ClickLoginout() {
        Membership.Instance.LoginOut();
    }

    private void ShowMenu()
    {
        // Every case sets all eight objects explicitly, so the result does not depend on which tab
        // was shown before; adding a tab means adding its two objects to every case.
        switch (menuIndex)
        {
            case 0://手机账号管理
                selectedBasic.SetActive(true);
                selectedCache.SetActive(false);
                selectedService.SetActive(false);
                selectedAbout.SetActive(false);

                panelBasic.SetActive(true);
                panelCache.SetActive(false);
                panelService.SetActive(false);
                panelAbout.SetActive(false);
                break;
            case 1://流量管理
                selectedBasic.SetActive(false);
                selectedCache.SetActive(true);
                selectedService.SetActive(false);
                selectedAbout.SetActive(false);

                panelBasic.SetActive(false);
                panelCache.SetActive(true);
                panelService.SetActive(false);
                panelAbout.SetActive(false);
                break;
            case 2://联系客服
                selectedBasic.SetActive(false);
                selectedCache.SetActive(false);
                selectedService.SetActive(true);
                selectedAbout.SetActive(false);

                panelBasic.SetActive(false);
                panelCache.SetActive(false);
                panelService.SetActive(true);
                panelAbout.SetActive(false);
                break;
            case 3://关于我们
                selectedBasic.SetActive(false);
                selectedCache.SetActive(false);
                selectedService.SetActive(false);
                selectedAbout.SetActive(true);

                panelBasic.SetActive(false);
                panelCache.SetActive(false);
                panelService.SetActive(false);
                panelAbout.SetActive(true);
                break;
        }
    }
}
