using System.Net;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml;
using System.Net.Http;
using System.Reflection;
using System.Collections;


namespace FenbeNia
{
    /// <summary>
    /// POST helpers. Only the multipart and no-body posts turn error responses into return values.
    /// </summary>
    public class HttpPost
    {

        /// <summary>
        /// Data is sent exactly as given, so it must already be URL-encoded. A non-success status
        /// throws WebException.
        /// </summary>
        public static string PostData(string url, string data)
        {
            using (WebClient wb = new WebClient())
            {
                wb.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                var response = wb.UploadString(url, data);
                return response;
            }
        }

        public static string PostData2(string url
            , string data)
        {
            using (WebClient wb = new WebClient())
            {
                wb.Headers[HttpRequestHeader.ContentType] = "application/json";
                var response = wb.UploadString(url, data);
                return response;
            }
        }

        /// <summary>
        /// WebException from a non-success status reaches the caller. The response text is trimmed.
        /// </summary>
        public static string PostJSONData(string url, string data)
        {
            // Build HTTP connection request
            var http = (HttpWebRequest)WebRequest.Create(url);
            http.ContentType = "application/json";
            http.Method = "POST";

            using (StreamWriter streamWriter = new StreamWriter(http.GetRequestStream()))
            {
                streamWriter.Write(data);   
                streamWriter.Flush();
                streamWriter.Close();
            }

			var response = (HttpWebResponse)http.GetResponse();

            // Read via a stream
			var respStream = new System.IO.StreamReader(response.GetResponseStream());

			// Return JSON
			return respStream.ReadToEnd().Trim();
        }

		/// <summary>
		/// Post data to browser and if needed exception errors within the body.
		/// </summary>
		/// <param name="URI">URI.</param>
		/// <param name="key">Key.</param>
		/// <returns>The data.</returns>
		/// <param name="value">Value.</param>
		/// <param name="File">File.</param>
		/// <param name="Files">Files.</param>
		public static string PostData(string URI, string key, string value, string File, HttpFile[] Files = null)
		{
			// Parts are collected first so the exact ContentLength is known before the request
			// stream is opened.
			var byteArray = new List<byte[]>();

			// Continue with HTTP requests
			var request = (HttpWebRequest)WebRequest.Create(URI);
			request.Method = "POST";

			//MakeBoundary. By appending the form key to and end of the boundary, you can have any number of keys
			string boundary = $"----------{Guid.NewGuid():N}";
			// A boundary built from a Guid is unlikely to appear inside any part.
			String contentType = "multipart/form-data; boundary=" + boundary;
			request.ContentType = contentType;

			//Build the form data. multipart files as well
			String formitem = $"--{boundary}\r\nContent-Disposition: form-data; name=\"{key}\"\r\n\r\n{value}\r\n";
			if (!String.IsNullOrEmpty(File))
			{
				// This part has no trailing CRLF. The next part's header or the closing delimiter
				// begins with CRLF, and that ends it.
				formitem += String.Format("--{0}\r\nContent-Disposition: form-data; name=\"File\"; filename=\"File1.txt\"\r\n\r\n{1}", boundary, File);
			}
			// ASCII encoding turns any non-ASCII character in key, value, text or file names into
			// '?'.
			byteArray.Add(Encoding.ASCII.GetBytes(formitem));


			if (Files != null && (Files).Any())
			{
				// Each file header starts with CRLF, which closes the part before it.
				var itembnd = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
				foreach (var file in Files)
				{
					var header = string.Format(itembnd, file.Name, file.Filename, file.ContentType);
					var headerbytes = Encoding.ASCII.GetBytes(header);
					byteArray.Add(headerbytes);
					byteArray.Add(file.Data);
				}
			}

			// The closing delimiter has a trailing "--" and no CRLF after it.
			byteArray.Add(Encoding.ASCII.GetBytes(String.Format("\r\n--{0}--", boundary)));

			// This must equal the bytes written below, or the request fails.
			request.ContentLength = byteArray.Sum(a => a.Length);

			// Write the post data
			using (Stream reqStream = request.GetRequestStream())
			{
				// Write the frame data
				foreach (var data in byteArray)
				{
					reqStream.Write(data, 0, data.Length);
				}
			}

			// Get data back
			var receivedData = "";

			try
			{
				var webResponse = (HttpWebResponse)request.GetResponse();
				receivedData = new System.IO.StreamReader(webResponse.GetResponseStream()).ReadToEnd();
			}
			catch (WebException e)
			{
				// The body of an error response is returned as if it were a normal result.
				if (e.Response == null)
					throw;
				using (var errorResponse = e.Response)
				{
					var httpResponse = (HttpWebResponse)errorResponse;
					using (var data = errorResponse.GetResponseStream())
					{
						using (var reader = new StreamReader(data))
						{
							receivedData = reader.ReadToEnd();
						}
					}
				}
			}

			return receivedData;
		}

        /// <summary>
        /// Post data to a request
        /// </summary>
        /// <param name="URI">URI</param>
        public static string NoDataPost(string URI)
        {
            // Continue with HTTP requests
            var request = (HttpWebRequest)WebRequest.Create(URI);
            request.Method = "POST";
            // A zero length lets the POST go out without opening a request stream.
            request.ContentLength = 0;

            // Get data back
            var receivedData = "";

            try
            {
                var webResponse = (HttpWebResponse)request.GetResponse();
                receivedData = new System.IO.StreamReader(webResponse.GetResponseStream()).ReadToEnd();
            }
            catch (WebException e)
            {
                if (e.Response == null)
                    throw;
                using (var errorResponse = e.Response)
                {
                    var httpResponse = (HttpWebResponse)errorResponse;
                    using (var data = errorResponse.GetResponseStream())
                    {
                        using (var reader = new StreamReader(data))
                        {
                            receivedData = reader.ReadToEnd();
                        }
                    }
                }
            }

            return receivedData;
        }

		/// <summary>
		/// Post data to browser and if needed exception errors within the body.
		/// </summary>
		/// <param name="URI">URI.</param>
		/// <param name="key">Key.</param>
		/// <returns>The data.</returns>
		/// <param name="value">Value.</param>
		public static string PostData(string URI, string key, string value)
        {
            // Post to block
            return PostData(URI, key, value, (string)null, null);
        }

		/// <summary>
		/// Posts the raw data.
		/// </summary>
		/// <returns>The raw data.</returns>
		/// <param name="url">URL.</param>
		/// <param name="xmlDocument">Xml document.</param>
		public static string PostRawData(string url, XmlDocument xmlDocument)
        {
			// ServicePointManager is process-wide. This adds TLS 1.1 and 1.2 and removes SSL3 for
			// every later request, not just this one.
			System.Net.ServicePointManager.SecurityProtocol = (System.Net.ServicePointManager.SecurityProtocol | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12) & ~SecurityProtocolType.Ssl3;

			// Build HTTP connection request
			var http = (HttpWebRequest)WebRequest.Create(url);
			http.Method = "POST";
			http.ContentType = "raw";
            http.Accept = "text/xml";

            // Write out data
            using (Stream stream = http.GetRequestStream())
            {
                // The document is written straight into the request body.
                xmlDocument.Save(stream);
            }

            // Do the request
            using (var response = (HttpWebResponse)http.GetResponse())
            {
                // Read response
                using (var responseStream = new StreamReader(response.GetResponseStream()))
                {
                    string responseString = responseStream.ReadToEnd();

                    // Create new message to return to caller
                    var messageDocument = new XmlDocument();
                    // With no resolver, external entities or DTDs named in the response are not
                    // fetched.
                    messageDocument.XmlResolver = null;
                    // A response that is not XML throws XmlException out of this method, because
                    // parsing happens before the try.
                    messageDocument.LoadXml(responseString);

                    // Attempt to get exceptions first because that will be the primary reason something sent
                    // back an error.
                    try
                    {
                        var exceptions = messageDocument.GetElementsByTagName("Exception");
                        if (exceptions.Count > 0)
                        {
                            if (exceptions.Count > 1)
                            {
                                // GetElementsByTagName also returns a secondary which is the type of exception and we need the message
                                return exceptions[1].InnerText;
                            }
                            else
                            {
                                return exceptions[0].InnerText;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Do nothing, this is a non-fatal call, some responding services can be a bit dodgy.
                    }
                    
                    // An empty string means no Exception element was found.
                    return "";
                }
            }
        }

		/// <summary>
		/// Objects to query string.
		/// </summary>
		/// <returns>The to query string.</returns>
		/// <param name="request">Request.</param>
		/// <param name="separator">Separator.</param>
		public static string ObjectToQueryString(object request, string separator = ",")
		{
			// Properties with null values are left out. Collections of primitives or strings are
			// joined with the separator. Then every key and value is escaped.
			if (request == null) throw new ArgumentNullException("request");

			// Get all properties on the object
			var properties = request.GetType().GetProperties()
				.Where(x => x.CanRead)
				.Where(x => x.GetValue(request, null) != null)
				.ToDictionary(x => x.Name, x => x.GetValue(request, null));

			// Get names for all IEnumerable properties (excl. string)
			var propertyNames = properties
				.Where(x => !(x.Value is string) && x.Value is IEnumerable)
				.Select(x => x.Key)
				.ToList();

			// Concat all IEnumerable properties into a comma separated string
			foreach (var key in propertyNames)
			{
				var valueType = properties[key].GetType();
				var valueElemType = valueType.IsGenericType
					? valueType.GetGenericArguments()[0]
					: valueType.GetElementType();
				// Decimal is not primitive, so decimal collections are not joined. Those and other
				// element types fall back to ToString().
				if (valueElemType.IsPrimitive || valueElemType == typeof(string))
				{
					var enumerable = properties[key] as IEnumerable;
					// For example, int[] {1, 2} becomes "1,2" and is later escaped to "1%2C2".
					properties[key] = string.Join(separator, enumerable.Cast<object>());
				}
			}

			// Concat all key/value pairs into a string separated by ampersand
			return String.Join("&", properties
				.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value.ToString())));
		}

		/// <summary>
		/// Creates the soap envelope.
		/// </summary>
		/// <returns>The soap envelope.</returns>
		/// <param name="xml">Xml.</param>
		public static XmlDocument CreateSoapEnvelope(string xml)
        {
            XmlDocument soapEnvelopeDocument = new XmlDocument();
            soapEnvelopeDocument.XmlResolver = null;
            // The xml is inserted as raw text inside soap:Body. It must be a well-formed fragment
            // or LoadXml throws.
            soapEnvelopeDocument.LoadXml(
                @"<soap:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body>" + xml + "</soap:Body></soap:Envelope>");

            return soapEnvelopeDocument;
        }

        /// <summary>
        /// One uploaded file. Data is written as-is after a header built from Name, Filename and
        /// ContentType.
        /// </summary>
        public class HttpFile
        {
            public string Name { get; set; }
            public string Filename { get; set; }
            public string ContentType { get; set; }
            public byte[] Data { get; set; }
        }
    }
}
