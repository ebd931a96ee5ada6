// Part of the Unity engine stand-in: upload handlers (UploadHandler, UploadHandlerRaw).
using System;

namespace UnityEngine.Networking
{
    public partial class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }

        public virtual void Dispose()
        {
        }
    }

    public partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
