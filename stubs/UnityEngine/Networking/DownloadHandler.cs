// Part of the Unity engine stand-in: download handlers (DownloadHandler, DownloadHandlerBuffer, DownloadHandlerScript).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Receives the body of a UnityWebRequest. The request calls ReceiveContentLength,
    /// ReceiveData and CompleteContent on the thread that polls it (the main thread), in order.
    /// </summary>
    public partial class DownloadHandler : IDisposable
    {
        public byte[] data => GetData();

        public string text => GetText();

        protected virtual byte[] GetData() => null;

        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;

        protected virtual void ReceiveContentLength(int contentLength)
        {
        }

        protected virtual void CompleteContent()
        {
        }

        public virtual void Dispose()
        {
        }

        internal void OnContentLength(long length) => ReceiveContentLength((int)Math.Min(length, int.MaxValue));

        internal virtual bool OnData(byte[] chunk) => ReceiveData(chunk, chunk.Length);

        internal void OnComplete() => CompleteContent();
    }

    public partial class DownloadHandlerBuffer : DownloadHandler
    {
        private readonly MemoryStream buffer = new MemoryStream();

        protected override byte[] GetData() => buffer.ToArray();

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            buffer.Write(data, 0, dataLength);
            return true;
        }
    }

    /// <summary>
    /// Base of the game's own streaming handlers. With a preallocated buffer each chunk is handed
    /// over in that buffer, at most its length at a time, as Unity does.
    /// </summary>
    public partial class DownloadHandlerScript : DownloadHandler
    {
        private readonly byte[] preallocated;

        public DownloadHandlerScript(byte[] preallocatedBuffer)
        {
            preallocated = preallocatedBuffer;
        }

        internal override bool OnData(byte[] chunk)
        {
            if (preallocated == null || preallocated.Length == 0)
            {
                return base.OnData(chunk);
            }
            for (int offset = 0; offset < chunk.Length; offset += preallocated.Length)
            {
                int count = Math.Min(preallocated.Length, chunk.Length - offset);
                Buffer.BlockCopy(chunk, offset, preallocated, 0, count);
                if (!ReceiveData(preallocated, count))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
