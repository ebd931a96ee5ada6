/*
 * Drives a confirmation panel that hides itself and calls Membership.Instance.ZhuXiao on confirm,
 * or only hides on cancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ZhuXiao : MonoBehaviour {


    public Button mConfirm;
    public Text mConfirmText;

    // Use this for initialization
    void Start () {
		
	}



    void OnDestroy()
    {
    }



    /// <summary>
    /// Disables the confirm button and starts the countdown that re-enables it.
    /// </summary>
    void ZhuXiaoCommand()
    {
        mConfirm.interactable = false;
        StartCoroutine(ZhuXiaoBtn());
    }

    IEnumerator ZhuXiaoBtn()
    {
        // Counts from 10 down to 1, one second per step, showing the number in the label. After
        // that, the label is reset and the button becomes clickable again.
        for (int i = 10; i>0; i--) {
            mConfirmText.text = "注销（" + i + "）";
            yield return new WaitForSeconds(1f);
        }
        mConfirmText.text = "注销";
        mConfirm.interactable = true;
    }




    #region Button Method

    public void ClickZhuXiao()
    {
        gameObject.SetActive(false);
        Membership.Instance.ZhuXiao();
    }

    public void ClickCancle()
    {
        gameObject.SetActive(false);
    }

    #endregion


    // Update is called once per frame
    void Update () {
		
	}
}
