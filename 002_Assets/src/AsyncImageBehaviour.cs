/*
 * Loads remote images into UI Image components and caches each download on disk as a PNG under a
 * hashed file name. Instance creates on first use a persistent GameObject that carries the
 * component, and calls Init so the cache directory exists before any lookup. SetImage shows a
 * placeholder sprite first. It then starts DownloadImage when no cached file exists, which fetches
 * the image, writes the PNG and assigns the sprite, or LoadLocalImage when the file exists. Both
 * coroutines build the path with GetFileName, so one URL always maps to one cache file.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class AsyncImageBehaviour : MonoBehaviour
{
    static AsyncImageBehaviour _instance = null;
    /// <summary>
    /// Shared across calls: a placeholder name passed to SetImage replaces this sprite for that
    /// call and for every later call that passes no name.
    /// </summary>
    public Sprite placeholder;

    public static AsyncImageBehaviour GetInstance()
    {
        return Instance;
    }

    public static AsyncImageBehaviour Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameobj = new GameObject("AsyncImageBehaviour");
                _instance = gameobj.AddComponent<AsyncImageBehaviour>();
                // Keeps the loader alive across scene loads, so coroutines it runs are not stopped
                // along with a scene.
                DontDestroyOnLoad(gameobj);
                _instance.Init();
            }
            return _instance;
        }
    }

    public bool Init()
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return true;
    }

    public void SetImage(string url, Image image, string placeholderName = null)
    {
        if (string.IsNullOrEmpty(placeholderName))
        {
            
        }
        else
        {
            placeholder = Resources.Load<Sprite>(placeholderName);
        }

        if (placeholder != null && image != null)
        {
            image.sprite = placeholder;
        }

        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        if (!File.Exists(path + GetFileName(url)))
        {
            StartCoroutine(DownloadImage(url, image));
        }
        else
        {
            StartCoroutine(LoadLocalImage(url, image));
        }
    }

    IEnumerator DownloadImage(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            www.Dispose();
            yield break;
        }
        Texture2D tex2d = www.texture;
        www.Dispose();
        // A failed PNG write is swallowed, and the downloaded texture is still shown.
        try
        {
            byte[] bytes = tex2d.EncodeToPNG();
            File.WriteAllBytes(path + GetFileName(url), bytes);
        }
        catch (System.Exception)
        {
            
        }
        Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
        if (sprite != null && image != null)
        {
            image.sprite = sprite;
        }
    }

    IEnumerator LoadLocalImage(string url, Image image)
    {
        string filePath = PathHelper.AddFileProtocol(path + GetFileName(url));
        WWW www = new WWW(filePath);
        yield return www;
        if (image != null)
        {
            Texture2D tex2d = www.texture;
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
            image.sprite = sprite;
        }
        www.Dispose();
    }
    /// <summary>
    /// The MD5 of the full URL keeps cache names filesystem-friendly and one per distinct URL.
    /// </summary>
    public string GetFileName(string url)
    {
        return DataConverter.StringToMd5(url) + ".png";
    }

    public string path
    {
        get
        {
            return PathHelper.GetSaveDirectory() + "ImageCache/";
        }
    }

}
