using System;
using System.IO;
using System.Net;


namespace FenbeNia
{
    /// <summary>
    /// Simple GET helpers built on WebRequest.
    /// </summary>
    public class HttpGet
    {
        /// <summary>
        /// Returns the response body. On a WebException it returns the error body or message rather
        /// than throwing, so error text looks like content to the caller.
        /// </summary>
        public static string DownloadPage(string url)
        {
            string ret = "";
            try
            {
                // Create a request to the file we are downloading
                WebRequest webRequest = WebRequest.Create(url);
                // Set the response object
                using (HttpWebResponse httpResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    // Create a response stream
                    using (Stream responseStream = httpResponse.GetResponseStream())
                    {
                        // Create a stream reader
                        using (StreamReader streamReader = new StreamReader(responseStream))
                        {
                            ret = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                ret = GetWebExceptionResponse(ex);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Transform a <see cref="WebException"/> into a human-readable string.
        /// </summary>
        /// <param name="e">WebException to transform.</param>
        /// <returns>The message string.</returns>
        public static string GetWebExceptionResponse(WebException e)
        {
            // Starts as the exception text. It is replaced by the error response body when there
            // is one. Any failure while reading keeps the exception text.
            string message = e.Message;
            try
            {
                if (e.Response != null)
                {                    
                    // Disposing the error response releases its connection.
                    using (var errorResponse = e.Response)
                    {
                        var httpResponse = (HttpWebResponse)errorResponse;
                        using (var data = errorResponse.GetResponseStream())
                        {
                            using (var reader = new StreamReader(data))
                            {
                                message = reader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return message;
        }



        /// <summary>
        /// Function downloads a page as a stream, do not use to access APIs as it will not send API keys.
        /// </summary>
        /// <returns>The page and cookies.</returns>
        /// <param name="url">URL.</param>
        public static Stream DownloadPageAsStream(string url)
        {
            // On success the caller owns the returned stream and must dispose it to free the
            // response. The response is closed here only on failure.
            HttpWebResponse webPage = null;

            try
            {
                // Create a request to the file we are downloading
                WebRequest webRequest = WebRequest.Create(url);

                // Set the response object
				webPage = (HttpWebResponse)webRequest.GetResponse();

                return webPage.GetResponseStream();
            }
            catch (Exception ex)
            {
                if (webPage != null)
                {
                    webPage.Close();
                }
                throw ex;
            }
        }

		/// <summary>
		/// Gets the JSO ndata using bearer token.
		/// </summary>
		/// <returns>The JSO ndata using bearer token.</returns>
		/// <param name="url">URL.</param>
		public static string GetJSONDataUsingBearerToken(string url, string token, string method = "Get", string data = "")
		{
			// Build HTTP connection request
			var http = (HttpWebRequest)WebRequest.Create(url);
			// The content type is set for GET too. A body is written only when data is not empty.
			http.ContentType = "application/json";
			http.Method = method;

			// Add in the token
			http.Headers.Add("Authorization", "Bearer " + token);

			// Add in post data (if there is some)
			if (!String.IsNullOrEmpty(data))
			{
				using (StreamWriter streamWriter = new StreamWriter(http.GetRequestStream()))
				{
					streamWriter.Write(data);
					streamWriter.Flush();
					streamWriter.Close();
				}
			}

			// A non-success status throws WebException here, unlike DownloadPage.
			var response = (HttpWebResponse)http.GetResponse();

			// Read via a stream
			var respStream = new System.IO.StreamReader(response.GetResponseStream());

			// Return JSON
			return respStream.ReadToEnd().Trim();
		}
    }
}
