// Part of the Unity engine stand-in: the operation a sent UnityWebRequest gives, yieldable in a coroutine.
namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest webRequest;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public override bool isDone => webRequest.isDone;
    }
}
