// Stand-in for Unity's WWW: a UnityWebRequest GET; `yield return www` waits until it is done.
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone
        {
            get { return request.isDone; }
        }

        public string error
        {
            get { return isDone ? request.error : null; }
        }

        public string text
        {
            get { return isDone ? request.downloadHandler.text : ""; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }
    }
}
