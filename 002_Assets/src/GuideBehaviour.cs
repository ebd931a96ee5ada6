/*
 * Disables the scene's found AudioSource components on click, spawns a math guide prefab at the
 * camera's x and y, and then hides its own GameObject.
 */
using UnityEngine;

public class GuideBehaviour : MonoBehaviour
{
    void Start()
    {
    }

    public void ShowGuide()
    {
        gameObject.SetActive(true);
    }

    public void HideGuide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickShowGuide()
    {
        LevelSceneHelper.IsKouJue = false;
        GameManager.Instance.HideBtnBack();
        AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audios)
        {
            audio.enabled = false;
        }
        //Load guide
        {
            var guideIndex = 1;
            if (LevelSceneHelper.GuideType == 0)
                guideIndex = Random.Range(1, 3);
            var guide = Instantiate(Resources.Load<GameObject>(string.Concat("Prefabs/guide/mathguide", guideIndex)));
            // Z is set to 0, not the camera's z.
            guide.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
            gameObject.SetActive(false);
        }


    }
}
