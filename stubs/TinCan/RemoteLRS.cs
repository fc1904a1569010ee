// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using TinCan.Documents;
using TinCan.LRSResponses;

namespace TinCan
{
    /// <summary>A Learning Record Store reached over HTTP with basic authentication.</summary>
    public class RemoteLRS
    {
        public const string XApiVersion = "1.0.3";

        private static readonly HttpClient client = new HttpClient();

        public string endpoint { get; }
        private readonly string username;
        private readonly string password;

        public RemoteLRS(string endpoint, string username, string password)
        {
            // Resources are named relative to the endpoint, so it must end with '/'.
            this.endpoint = endpoint != null && !endpoint.EndsWith("/") ? endpoint + "/" : endpoint;
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// Posts the statement to endpoint + "statements" and waits for the answer. A statement without
        /// an id is given a new one first. Never throws: failures come back in the response.
        /// </summary>
        public StatementLRSResponse SaveStatement(Statement statement)
        {
            var response = new StatementLRSResponse();
            try
            {
                if (statement == null)
                {
                    throw new ArgumentNullException(nameof(statement));
                }
                if (statement.id == null)
                {
                    statement.id = Guid.NewGuid();
                }
                var document = new StatementDocument(statement);
                using (var request = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(endpoint), "statements")))
                {
                    if (username != null || password != null)
                    {
                        var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
                        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentials);
                    }
                    request.Headers.Add("X-Experience-API-Version", XApiVersion);
                    request.Content = new ByteArrayContent(document.content);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue(document.contentType);

                    using (var answer = client.Send(request))
                    {
                        if (answer.IsSuccessStatusCode)
                        {
                            response.success = true;
                            response.content = statement;
                        }
                        else
                        {
                            var body = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                            response.errMsg = (int)answer.StatusCode + " " + answer.ReasonPhrase
                                + (string.IsNullOrEmpty(body) ? "" : ": " + body);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                response.success = false;
                response.errMsg = e.Message;
            }
            return response;
        }
    }
}
