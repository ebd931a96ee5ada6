/*
 * A modal loading panel with a title text and a spinner; IsShowLoading follows whichever of
 * ShowLoading and HideLoading ran last.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBehaviour : MonoBehaviour
{
    public Text textTitle;	
    public GameObject goLoading;

    private bool isShowLoading;

    public LoadingBehaviour()
    {
    }

    void Awake()
    {   
        isShowLoading = false;
    }

    public bool IsShowLoading
    {
        get { return isShowLoading; }
    }

    public void ShowLoading(string title)
    {
        textTitle.text = title;
        gameObject.SetActive(true);
        isShowLoading = true;
    }

    public void HideLoading()
    {
        gameObject.SetActive(false);
        isShowLoading = false;
    }

    void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            // Turns the spinner by -200 degrees per second about z, regardless of frame rate; this
            // is the opposite direction to the progress panel's spinner.
            goLoading.transform.Rotate(0, 0, -200 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Cancel only hides the panel and does not notify the code that started the loading.
    /// </summary>
    public void OnClickCancel()
    {
        HideLoading();
    }
}
