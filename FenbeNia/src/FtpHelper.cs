/*
 * Uploads a string or a byte array to an FTP URL. The two convenience overloads either encode the
 * text as UTF-8 or pass the bytes through, always using the upload-file method and a
 * username/password credential, and both end in the general overload.
 */
using System.Text;
using System.Net;
using System.IO;

namespace FenbeNia
{
    public class FtpHelper
    {
        public static FtpWebResponse UploadFile(string ftpURL, string invoice3rdPartyUsername, string invoice3rdPartyPassword, string content)
        {
            return UploadFile(
                ftpURL,
                WebRequestMethods.Ftp.UploadFile,
                new NetworkCredential(invoice3rdPartyUsername, invoice3rdPartyPassword),
                Encoding.UTF8.GetBytes(content));
        }

        public static FtpWebResponse UploadFile(string ftpURL, string invoice3rdPartyUsername, string invoice3rdPartyPassword, byte[] image)
        {
            return UploadFile(
                ftpURL,
                WebRequestMethods.Ftp.UploadFile,
                new NetworkCredential(invoice3rdPartyUsername, invoice3rdPartyPassword),
                image);
        }

        public static FtpWebResponse UploadFile(string ftpURL, string Method, ICredentials Credentials, byte[] fileContents)
        {
            var request = (FtpWebRequest)FtpWebRequest.Create(ftpURL);
            request.Method = Method;
            request.Credentials = Credentials;

            request.ContentLength = fileContents.Length;
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(fileContents, 0, fileContents.Length);
            // The stream must be closed before GetResponse, since closing it finishes the
            // transfer. The returned response belongs to the caller to dispose.
            requestStream.Close();

            return (FtpWebResponse)request.GetResponse();
        }
    }
}
