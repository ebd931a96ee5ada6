/*
 * Drives the basic settings panel: a four-way rest-time choice and the phone-binding entry. Start
 * reads the saved rest minutes from PlayerPrefs and highlights the matching button, then shows
 * either the bind button or the bound number. ClickRest saves a new choice, updates the highlight
 * and passes it to RestService. ClickBindMobile opens the binding popup, whose success path calls
 * RefreshMobile on this panel again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingBasic : MonoBehaviour
{
    /// <summary>
    /// Sprites for the chosen and unchosen rest buttons.
    /// </summary>
    public Sprite restOn;
    public Sprite restOff;

    /// <summary>
    /// rest0 to rest3 are the default choice and the 30, 60 and 120 minute choices, in the order
    /// SetButtonStatus uses.
    /// </summary>
    public GameObject rest0;
    public GameObject rest1;
    public GameObject rest2;
    public GameObject rest3;

    public GameObject btnMobile;
    public GameObject textMobile;

    /// <summary>
    /// Both are set to 100 by 100 in Start, so only the sprite marks the chosen button.
    /// </summary>
    private Vector2 sizeOff;
    private Vector2 sizeOn;

    // Use this for initialization
    void Start()
    {
        sizeOff = new Vector2(100f, 100f);
        sizeOn = new Vector2(100f, 100f);
        // An unset key yields 0, which selects rest0.
        var useTime = PlayerPrefs.GetInt(UserDefaultKey.RestMinute);
        SetButtonStatus(useTime);
        RefreshMobile();
    }

    public void ClickBindMobile()
    {
        string prefabPath = "Prefabs/setting/PanelBindMobile";
        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        GameObject obj = GameObject.Instantiate<GameObject>(prefab);
        GameObject canvas = GameObject.Find("CanvasPopup");
        obj.transform.parent = canvas.transform;
        RectTransform rect = obj.GetComponent<RectTransform>();
        // Zero offsets put the popup's edges on its anchors, so it fills the area they span under
        // CanvasPopup.
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        rect.localScale = new Vector3(1, 1, 1);
    }

    public void RefreshMobile() {
        UserInfo userInfo = Membership.GetInstance().CurLoginUser;
        // With no logged-in user neither object is changed.
        if (userInfo != null)
        {
            if (String.IsNullOrEmpty(userInfo.Mobile))
            {
                btnMobile.SetActive(true);
                textMobile.SetActive(false);
            }
            else {
                textMobile.GetComponent<Text>().text = userInfo.Mobile;
                btnMobile.SetActive(false);
                textMobile.SetActive(true);
            }
        }
    }

    public void ClickRest(int minute)
    {
        // Saved first so the same choice is highlighted the next time Start runs.
        PlayerPrefs.SetInt(UserDefaultKey.RestMinute, minute);
        SetButtonStatus(minute);

        RestService.getInstance().SetRestMinute(minute);
    }

    private void SetButtonStatus(int minute)
    {
        // Only 30, 60 and 120 have their own cases; any other value, such as 0 or 45, highlights
        // rest0.
        switch (minute)
        {
            case 30:
                rest0.GetComponent<Image>().sprite = restOff;
                rest1.GetComponent<Image>().sprite = restOn;
                rest2.GetComponent<Image>().sprite = restOff;
                rest3.GetComponent<Image>().sprite = restOff;

                rest0.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest1.GetComponent<RectTransform>().sizeDelta = sizeOn;
                rest2.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest3.GetComponent<RectTransform>().sizeDelta = sizeOff;
                break;
            case 60:
                rest0.GetComponent<Image>().sprite = restOff;
                rest1.GetComponent<Image>().sprite = restOff;
                rest2.GetComponent<Image>().sprite = restOn;
                rest3.GetComponent<Image>().sprite = restOff;

                rest0.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest1.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest2.GetComponent<RectTransform>().sizeDelta = sizeOn;
                rest3.GetComponent<RectTransform>().sizeDelta = sizeOff;
                break;
            case 120:
                rest0.GetComponent<Image>().sprite = restOff;
                rest1.GetComponent<Image>().sprite = restOff;
                rest2.GetComponent<Image>().sprite = restOff;
                rest3.GetComponent<Image>().sprite = restOn;

                rest0.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest1.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest2.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest3.GetComponent<RectTransform>().sizeDelta = sizeOn;
                break;
            default:
                rest0.GetComponent<Image>().sprite = restOn;
                rest1.GetComponent<Image>().sprite = restOff;
                rest2.GetComponent<Image>().sprite = restOff;
                rest3.GetComponent<Image>().sprite = restOff;

                rest0.GetComponent<RectTransform>().sizeDelta = sizeOn;
                rest1.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest2.GetComponent<RectTransform>().sizeDelta = sizeOff;
                rest3.GetComponent<RectTransform>().sizeDelta = sizeOff;
                break;
        }
    }

}
