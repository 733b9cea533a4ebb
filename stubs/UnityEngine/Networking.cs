// Stand-in for UnityEngine.Networking.UnityWebRequest, standing in for the game's stats server:
// it opens no connection, logs the URL it was given and completes at once without an error.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public string url;
        public int timeout;
        public string error => null;
        public bool isHttpError => false;
        public bool isNetworkError => false;

        public UnityWebRequest(string url) { this.url = url; }

        public AsyncOperation SendWebRequest()
        {
            Debug.Log("UnityWebRequest " + url);
            return new AsyncOperation { isDone = true, progress = 1 };
        }
    }
}
