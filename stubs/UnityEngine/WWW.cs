// Part of the Unity engine stand-in: WWW, a yieldable download kept on top of UnityWebRequest.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;
        private Texture2D loadedTexture;
        private AssetBundle loadedBundle;
        private readonly string bundleName;

        public WWW(string url)
        {
            bundleName = url.Substring(url.LastIndexOf('/') + 1);
            request = UnityWebRequest.Get(url);
            request.Send();
        }

        public bool isDone => request.isDone;

        public override bool keepWaiting => !request.isDone;

        public string error => request.isDone ? request.error : null;

        public byte[] bytes => request.isDone ? request.downloadHandler.data : new byte[0];

        public string text => request.isDone ? request.downloadHandler.text : string.Empty;

        /// <summary>
        /// A blank texture of the downloaded picture's size (2x2 when it is not a picture).
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (loadedTexture == null)
                {
                    loadedTexture = new Texture2D(2, 2);
                    loadedTexture.LoadImage(bytes);
                }
                return loadedTexture;
            }
        }

        /// <summary>
        /// A bundle for any file or body that was fetched without error; null otherwise.
        /// </summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (loadedBundle == null && request.isDone && error == null)
                {
                    loadedBundle = new AssetBundle(bundleName);
                }
                return loadedBundle;
            }
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }
}
