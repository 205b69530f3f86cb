/*
 * Extends SmtpClient so a caller can choose the client domain: constructors taking a client string
 * run the base constructor, then write that string by reflection into SmtpClient's private
 * clientDomain field.
 */
using System.Net.Mail;
using System.Reflection;
namespace FenbeNia
{
    public class SmtpClientEx : SmtpClient
    {
        private void SetClient(string client)
        {
            // A null or empty client leaves the base value unchanged.
            if (!string.IsNullOrEmpty(client))
            {
                typeof(SmtpClient).GetField("clientDomain", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, client);
            }
        }

        public SmtpClientEx()
        {
        }
        public SmtpClientEx(string client)
        {
            SetClient(client);
        }
        public SmtpClientEx(string host, string client)
            : base(host)
        {
            SetClient(client);
        }
        public SmtpClientEx(string host, int port, string client)
            : base(host, port)
        {
            SetClient(client);
        }
    }
}
