/*
 * One panel with two layouts: a message box with one button and a confirm box with two. Each Show
 * call activates the panel, sets the text and alignment, chooses which buttons are visible and
 * stores the callbacks. It also loads the optional button and title sprites from Resources by
 * path, or uses the serialized defaults. The click handlers hide the panel, clear the shown flag
 * and invoke the matching stored callback. A later Show call overwrites the callbacks, but
 * ShowMsgBox leaves the stored confirm callback in place, although its confirm button is hidden.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MessageBoxBehaviour : MonoBehaviour
{
    public GameObject Title;
    public Text textMsg;
    public GameObject btnCancel;
    public GameObject btnConfirm;
    public GameObject btnCancel2;

    public Sprite sTitle;
    public Sprite sConfirm;
    public Sprite sCancel;

    private bool isShowMsgBox;
    private Action confirmAction;
    private Action cancelAction;

    public MessageBoxBehaviour()
    {
    }

    void Awake()
    {
        isShowMsgBox = false;
    }

    public bool IsShowMsgBox
    {
        get { return isShowMsgBox; }
    }

    public void ShowErr(string msg, string errorMsg)
    {
        ShowMsgBox(msg, null, TextAnchor.MiddleCenter, null, null);
    }

    public void ShowMsgBox(string msg, Action actionCancel = null, 
        TextAnchor textAlign = TextAnchor.MiddleCenter,
        string spriteCancel = null,
        string spriteTitle = null)
    {
        // A null or empty message leaves the panel as it was, including any earlier callbacks.
        if (string.IsNullOrEmpty(msg))
        {
            Debug.Log("ShowMsgBox(string msg):msg is empty");
            return;
        }
        
        gameObject.SetActive(true);
        textMsg.text = msg;
        isShowMsgBox = true;
        btnCancel.SetActive(true);
        btnConfirm.SetActive(false);
        btnCancel2.SetActive(false);
        
        cancelAction = actionCancel;
        textMsg.alignment = textAlign;
        
        // The single button is put at local position (0, -180, 0) on every call.
        var rt = btnCancel.GetComponent<RectTransform>();
        rt.localPosition = new Vector3(0, -180, 0);

        if (!string.IsNullOrEmpty(spriteCancel))
        {
            // A path that is not found in Resources puts a null sprite on the button.
            Sprite spriteButton = Resources.Load<Sprite>(spriteCancel);
            btnCancel.GetComponent<Image>().sprite = spriteButton;
        }
        else
        {
            // The default sprite for the single button is sConfirm, not sCancel.
            btnCancel.GetComponent<Image>().sprite = sConfirm;
        }

        if (!string.IsNullOrEmpty(spriteTitle))
        {
            Sprite titleSprite = Resources.Load<Sprite>(spriteTitle);
            Title.GetComponent<Image>().sprite = titleSprite;
        }
        else
        {
            Title.GetComponent<Image>().sprite = sTitle;
        }
    }

    public void ShowConfirmBox(string msg, Action actionConfirm = null, Action actionCancel = null, 
        TextAnchor textAlign = TextAnchor.MiddleCenter,
        string spriteLeftButton = null, 
        string spriteRightButton = null, 
        string spriteTitle = null)
    {
        if (string.IsNullOrEmpty(msg))
        {
            Debug.Log("ShowConfirmBox(string msg):msg is empty");
            return;
        }
        
        gameObject.SetActive(true);
        textMsg.text = msg;
        isShowMsgBox = true;
        btnCancel.SetActive(false);
        btnConfirm.SetActive(true);
        btnCancel2.SetActive(true);
        
        confirmAction = actionConfirm;
        cancelAction = actionCancel;
        textMsg.alignment = textAlign;

        // The left button is btnConfirm and the right one is btnCancel2; their defaults are
        // sConfirm and sCancel.
        if (!string.IsNullOrEmpty(spriteLeftButton))
        {
            Sprite spriteButton = Resources.Load<Sprite>(spriteLeftButton);
            btnConfirm.GetComponent<Image>().sprite = spriteButton;
        }
        else
        {
            btnConfirm.GetComponent<Image>().sprite = sConfirm;
        }

        if (!string.IsNullOrEmpty(spriteRightButton))
        {
            Sprite spriteButton = Resources.Load<Sprite>(spriteRightButton);
            btnCancel2.GetComponent<Image>().sprite = spriteButton;
        }
        else
        {
            btnCancel2.GetComponent<Image>().sprite = sCancel;
        }

        if (!string.IsNullOrEmpty(spriteTitle))
        {
            Sprite titleSprite = Resources.Load<Sprite>(spriteTitle);
            Title.GetComponent<Image>().sprite = titleSprite;
        }
        else
        {
            Title.GetComponent<Image>().sprite = sTitle;
        }
    }

    /// <summary>
    /// Used by both cancel buttons. The panel is hidden before the callback runs, so a callback
    /// that opens a new box leaves that box visible.
    /// </summary>
    public void OnClickCancel()
    {
        gameObject.SetActive(false);
        isShowMsgBox = false;

        if (cancelAction != null)
        {
            cancelAction.Invoke();
        }
    }

    public void OnClickConfirm()
    {
        gameObject.SetActive(false);
        isShowMsgBox = false;

        if (confirmAction != null)
        {
            confirmAction.Invoke();
        }
    }
}
