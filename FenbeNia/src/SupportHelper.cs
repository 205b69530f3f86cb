/*
 * Builds an HTML support-request email from the caller's text and details of the current web
 * request, sends it to the given support address, and returns a status string for display. When
 * the session holds an "htmlpage" value, it is attached as UTF-8 bytes named screenData.html.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Net.Mail;
namespace FenbeNia
{
    public class SupportHelper
    {
        /// <summary>
        /// Needs a live HttpContext with session state, since the browser, URL and attachment all
        /// come from it.
        /// </summary>
        public static string SendProblem(string supportType, string description, string supportEmail, string user, string userEmail, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            // An empty support address sends nothing and returns a notice instead.
            if (!string.IsNullOrEmpty(supportEmail))
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("<div style='font-family:arial;font-size:11px;'>");
                // Caller and request values are HTML-encoded before going into the markup; the
                // timestamp, made here from server local time, is not.
                builder.AppendLine("Problem: " + HttpUtility.HtmlEncode(supportType) + "<br/>");
                builder.AppendLine("User: " + HttpUtility.HtmlEncode(user) + "<br/>");
                builder.AppendLine("Email: " + HttpUtility.HtmlEncode(userEmail) + "<br/>");
                builder.AppendLine("Date Time: " + DateTime.Now.ToString() + "<br/>");
                builder.AppendLine("Browser:" + HttpUtility.HtmlEncode(HttpContext.Current.Request.Browser.Browser) + " - " + HttpUtility.HtmlEncode(HttpContext.Current.Request.Browser.Version) + "<br/>");
                builder.AppendLine("Url: " + HttpUtility.HtmlEncode(HttpContext.Current.Request.Url.ToString()) + "<br/><br/>");
                builder.AppendLine("Message: <br/>" + HttpUtility.HtmlEncode(description) + "<br/>");
                builder.AppendLine("</div>");
                MemoryStream ms = null;
                if (HttpContext.Current.Session["htmlpage"] != null)
                {
                    ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(HttpContext.Current.Session["htmlpage"].ToString()));
                }
                
                MailHelper.EmailAcknowlegment acknowlegment;
                // Default settings are loaded first, then may be given the user as sender.
                var settings =MailHelper.GetEmailSettings("", dc);//default email settings
                var toAddress = supportEmail;
                // When userEmail is set and the setting doesn't read as true, the user's address
                // replaces both the From and no-reply addresses.
                if (!string.IsNullOrEmpty(userEmail) && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dontuseuseremailonsupportfromaddress", dc),false))
                {
                    settings.SMTPFromAddress = userEmail;
                    settings.NoReplyAddress = userEmail;
                }            
                var emailParameters = new MailHelper.EmailParameters
                {
                    Type = Zalronia.Core.EmailType.Support,
                    ToAddressString = toAddress,
                    User = user,
                    LogMailSend = true,
                    MailMessage = new MailMessage

                {
                    Subject = "Support Request",
                    Body = builder.ToString(),
                    Priority = MailPriority.Normal
                }

                };
                // With session HTML, the settings object and the stream go to the attachment
                // overload; otherwise the plain overload is called with an empty string.
                if (ms != null)
                {
                    acknowlegment=MailHelper.SendMail(emailParameters, settings, ms, "screenData.html", dc);
                }
                else
                {                   
                    acknowlegment=MailHelper.SendMail(emailParameters, "", dc);
                }
                // The failure text from the mail helper is appended after a bold label, so it
                // reaches the page as HTML.
                if (acknowlegment.Sent)
                {
                    return "Email Sent";
                }
                else
                {
                    return "<b>Email Failed</b>: " + acknowlegment.FailedMessage;
                }
            }
            else 
                return "No mail support email setup";
        }
    }
}
