using UnityEngine;
using UnityEngine.UI;

public class SettingAbout : MonoBehaviour
{
    public Text textVersion;

    // Use this for initialization
    void Start()
    {
        // Shows the player build version with a "V" prefix.
        textVersion.text = "当前版本：V" + Application.version;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
