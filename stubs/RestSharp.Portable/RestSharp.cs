// Stand-in for the RestSharp.Portable packages, which no registry here serves.
// RestClient.Execute makes the real HTTP request with HttpClient and reports the real answer.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace RestSharp.Portable
{
    /// <summary>
    /// Only GET exists here; the Method enum in RestSharp.Portable also has POST, PUT, DELETE and
    /// other verbs.
    /// </summary>
    public enum Method
    {
        GET
    }

    public interface IRestResponse
    {
        bool IsSuccess { get; }
        string Content { get; }
    }

    public class RestRequest
    {
        public RestRequest(Method method)
        {
            Method = method;
        }

        public Method Method { get; }

        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public RestRequest AddHeader(string name, string value)
        {
            Headers[name] = value;
            return this;
        }
    }

    internal class RestResponse : IRestResponse
    {
        public bool IsSuccess { get; set; }
        public string Content { get; set; }
    }
}

namespace RestSharp.Portable.HttpClient
{
    public class RestClient
    {
        private static readonly System.Net.Http.HttpClient Http = new System.Net.Http.HttpClient();
        private readonly string baseUrl;

        public RestClient(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        public async Task<IRestResponse> Execute(RestRequest request)
        {
            // The request always goes to the client's base URL, because this RestRequest has no
            // resource path; RestSharp.Portable's RestRequest carries a resource that is added to
            // the base URL.
            using (var message = new HttpRequestMessage(new HttpMethod(request.Method.ToString()), baseUrl))
            {
                foreach (var header in request.Headers)
                {
                    // Content headers such as content-type have no place on a request without a body.
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using (var response = await Http.SendAsync(message).ConfigureAwait(false))
                {
                    return new RestResponse
                    {
                        IsSuccess = response.IsSuccessStatusCode,
                        Content = await response.Content.ReadAsStringAsync().ConfigureAwait(false)
                    };
                }
            }
        }
    }
}
