/*
 * Sends single HTTP POST and GET requests and returns the response body as a string. Each call
 * creates and disposes its own HttpClient, and the body is returned whatever the status code.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace FenbeNia
{
    public class HttpClientHelper
    {
        public static async Task<string> Post(string url, string contentType, string data)
        {
            using (var client = new HttpClient())
            {
                // The data is encoded as UTF-8, and the caller's media type is sent as the
                // Content-Type.
                var content = new StringContent(data, Encoding.UTF8, contentType);
                var response = await client.PostAsync(url, content);
                var responseData = await response.Content.ReadAsStringAsync();
                return responseData;
            }
        }

        public static async Task<string> Get(string url, AuthenticationHeaderValue authenticationHeader)
        {
            using (var client = new HttpClient())
            {
                // If the header is null, the request is sent with no Authorization header.
                if (authenticationHeader != null)
                {
                    client.DefaultRequestHeaders.Authorization = authenticationHeader;
                }
                var response = await client.GetAsync(url);
                var responseData = await response.Content.ReadAsStringAsync();
                return responseData;
            }
        }
    }
}
