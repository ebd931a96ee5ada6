/*
 * Loads the Video scene synchronously and hides the back button; Begin reads none of the fields.
 */
using UnityEngine.SceneManagement;

public class LoadVideoSceneCtrl : ILoadSceneCtrl
{
	public string VideoPath;
	public string VideoName;

    public bool IsTeaching = false;

	public void Begin()
	{
        SceneManager.LoadScene("Video");
        GameManager.Instance.HideBtnBack();
    }
}
