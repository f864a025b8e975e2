// Stand-in for Unity's DownloadHandler: the text of a response.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal DownloadHandler(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
