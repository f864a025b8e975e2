// Stand-in for Unity's UnityWebRequest: a url-encoded form POST over HttpClient; the response is released once read, so Dispose has nothing left to free.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : System.IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        string url;
        WWWForm form;

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Post(string url, WWWForm form)
        {
            return new UnityWebRequest { url = url, form = form };
        }

        public AsyncOperation SendWebRequest()
        {
            // Each call sends the request again; Unity throws if SendWebRequest is called twice on
            // one request.
            return new AsyncOperation(Send());
        }

        async Task Send()
        {
            try
            {
                using HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                responseCode = (long)response.StatusCode;
                downloadHandler = new DownloadHandler(await response.Content.ReadAsStringAsync());
            }
            catch (HttpRequestException)
            {
                isNetworkError = true;
            }
        }

        public void Dispose()
        {
        }
    }
}
