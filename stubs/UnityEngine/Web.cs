// Stand-in for the game engine's web requests (UnityEngine.WWW and WWWForm): a real HTTP POST of
// the form's fields, through HttpClient.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>A coroutine that yields this resumes once the answer is in or the request failed.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        string body = "", failure;

        public WWW(string url, WWWForm form)
        {
            task = Post(url, form);
        }

        async Task Post(string url, WWWForm form)
        {
            try
            {
                var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (System.Exception e) { failure = e.Message; }
        }

        public bool isDone => task.IsCompleted;
        public string text => isDone ? body : "";
        public string error => isDone ? failure : null;
    }
}
