/*
 * Sends a multipart/form-data PUT request carrying one text field and any number of file parts,
 * then returns the response body as a string. Each part is built as a separate byte array in a
 * list, so the total length is known and set before the request stream is opened and written in
 * order. An HTTP error response that carries a body is read and returned just like a success. Only
 * WebExceptions without a response are rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace FenbeNia
{
    public class HttpPut
    {
        public static string PutData(string URI, string key, string value, HttpPost.HttpFile[] Files)
        {
            // The Guid "N" format gives 32 hex digits with no dashes, so each request gets its own
            // boundary after the ten leading dashes.
            string boundary = string.Format("----------{0:N}", Guid.NewGuid());
            string content = "multipart/form-data; boundary=" + boundary;

            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(URI);
            Request.Method = "PUT";
            Request.ContentType = content;
            
            List<byte[]> requestData = new List<byte[]>();


            // add key/value pair
            string s = String.Format(
                "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n",
                boundary, key, value);
            // Encoding.ASCII replaces any non-ASCII character in key or value with '?'.
            requestData.Add(System.Text.Encoding.ASCII.GetBytes(s));


            if (Files != null && Files.Any())
            {
                // The leading CRLF ends the previous part, because file bytes are added raw with
                // no trailing newline.
                string template = "\r\n--" + boundary +
                         "\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"" +
                         "\r\nContent-Type: {2}\r\n\r\n";


                foreach (HttpPost.HttpFile httpFile in Files)
                {
                    string buffer = String.Format(template, httpFile.Name, httpFile.Filename, httpFile.ContentType);
                    byte[] buf = Encoding.ASCII.GetBytes(buffer);
                    requestData.Add(buf);
                    requestData.Add(httpFile.Data);
                }
            }


            // A boundary followed by "--" marks the end of the multipart body.
            string footer = string.Format("\r\n--{0}--", boundary);
            requestData.Add(System.Text.Encoding.ASCII.GetBytes(footer));

            // This must equal the bytes written below. For example, parts of 100, 40, 500 and 46
            // bytes give a ContentLength of 686.
            Request.ContentLength = requestData.Sum(a => a.Length);

            using(Stream requestStream = Request.GetRequestStream())
            {
                foreach (var buffer in requestData)
                {
                    requestStream.Write(buffer, 0, buffer.Length);
                }
            }


            string result ="";
            try
            {
                // GetResponse throws a WebException for 4xx and 5xx statuses, which the catch
                // below handles.
                HttpWebResponse Response = (HttpWebResponse)Request.GetResponse();
                result = new StreamReader(Response.GetResponseStream()).ReadToEnd();
            }
            catch (WebException webex)
            {
                // With no response (for example, a connection failure) there is no body to return,
                // so the exception propagates with its stack intact.
                if (webex.Response == null)
                    throw;
                using (WebResponse response = webex.Response)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse) response;
                    using (Stream data = response.GetResponseStream())
                    using (var reader = new StreamReader(data))
                    {
                        result = reader.ReadToEnd();
                    }
                }
            }
            
            
            return result;
        }
    }
}
