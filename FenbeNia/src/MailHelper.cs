/*
 * Builds and sends SMTP email for the application and, when asked, records each send in the Emails
 * table. Callers fill an EmailParameters with a MailMessage and address strings. A SendMail
 * overload resolves EmailSettings from a company row or from global Settings rows. GetMailMessage
 * then sets sender, reply-to, HTML flag and attachments, AddAddresses fills To, CC and Bcc,
 * GetSmtpClient builds the client, and Send delivers the message. Synchronous sends are logged and
 * disposed at once. Asynchronous sends go to the thread pool, and SendCompletedCallback logs them
 * from a positional string array and raises DoAsyncEmailSentTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Net;
using System.Configuration;
using Zalronia.DataBase;
using System.Linq.Expressions;
using System.IO;
using System.Threading;
using System.ComponentModel;

using FenbeNia.Modules.RMC;
using Zalronia.Core;

namespace FenbeNia
{
    /// <summary>
    /// Every member is static; apart from the nested types, the only shared state is the static
    /// DoAsyncEmailSentTask event, plus the process-wide ServicePointManager setting that Send may
    /// change.
    /// </summary>
    public class MailHelper
    {
        #region Event Delegation

        /// <summary>
        /// Carries the outcome of an async send to DoAsyncEmailSentTask handlers. JobId is the skip
        /// job id from the send's field array. Sent is true when the send completed without an
        /// error. dc is the data context that the callback opened for its own logging.
        /// </summary>
        public class AsyncEmailSentEventArgs : EventArgs
        {
            public long? JobId { get; set; }
            public bool Sent { get; set; }
            public ZalroniaDataContext dc { get; set; }
        }

        public delegate void AsyncEmailSent(object sender, AsyncEmailSentEventArgs args);
        /// <summary>
        /// Static, so a handler added here stays attached for the life of the process and is called
        /// for every async send whose field array carries a skip job id.
        /// </summary>
        public static event AsyncEmailSent DoAsyncEmailSentTask;

        #endregion
        /// <summary>
        /// Result returned by SendMail and Send; when Sent is false, FailedMessage holds the
        /// reason, either a validation message from SendMail or exception text from Send.
        /// </summary>
        public class EmailAcknowlegment
        {
            // Whether the email was sent.
            public bool Sent
            {
                get { return _sent; }
                set { _sent = value; }
            }
            public bool AsyncSend
            {
                get { return _sent; }
                set { _sent = value; }
            }
            private bool _sent = false;

            // If send fails because of an exception, this is the error.
            public string FailedMessage { get; set; }
        }

        /// <summary>
        /// One file to attach: GetMailMessage wraps DataStream in a System.Net.Mail.Attachment
        /// named Filename and picks its content type from Filename, so the stream must stay open
        /// until the message is sent.
        /// </summary>
        public class EmailAttachment
        {
            public string Filename { get; set; }
            public Stream DataStream { get; set; }
            public long? MailQueId { get; set; }
            public long? LookupId { get; set; }
        }

        /// <summary>
        /// Resolved SMTP and sender configuration from GetEmailSettings. SendMail reads SMTPServer
        /// to decide whether a send is possible, GetSmtpClient turns the server fields into a
        /// client, and GetMailMessage picks From and Reply-To from the address fields.
        /// </summary>
        public class EmailSettings
        {
            //SMTP Settings
            public string SMTPServer
            {
                get { return _SMTPServer; }
                // Accepts "host" or "host:port" and splits it, so "host:587" stores SMTPServerPort
                // 587 and SMTPServer "host", while a bare host resets the port to 25. The port is
                // set on every assignment, so a value written to SMTPServerPort before SMTPServer
                // is overwritten.
                set
                {
                    SMTPServerPort = GetPort(value);
                    _SMTPServer = GetSmtp(value);
                }
            }
            public int SMTPServerPort { get; set; }
            public string SMTPUsername { get; set; }
            public string SMTPPassword { get; set; }
            public string ClientDomain { get; set; }

            public string SMTPFromAddress { get; set; }
            public string InvoiceFromAddress {get; set;}
            public string SMTPFromFDisplayName { get; set; }

            public string NoReplyAddress { get; set; }
            public string BCCDAddress { get; set; }

            public string SupportEmail { get; set; }
            //Address and allow nonreply for duty of care e-mails.
            public string DutyOfCareFromAddress { get; set; }
            /// <summary>
            /// Only affects Reply-To: GetMailMessage uses DutyOfCareFromAddress as From for
            /// DutyOfCare emails whenever that address is set, whatever this flag says.
            /// </summary>
            public bool DutyOfCareIsNoReply { get; set; }

            public bool EmailSupportOnServiceFail { get; set; }

            private string _SMTPServer { get; set; }

            bool _EnableSSL { get; set; }
            public bool EnableSSL {
                // SSL is forced on for smtp.office365.com whatever was set. The comparison sees
                // the host after the setter has stripped any port, so "smtp.office365.com:587"
                // also matches, but the comparison is case-sensitive.
                get
                {
                    if (SMTPServer == "smtp.office365.com")
                    {
                        return true;
                    }

                    return _EnableSSL;
                }
                set
                {
                    _EnableSSL = value;
                }
            }

            /// <summary>
            /// Filled from the emailtimeout setting only when that setting is non-empty; otherwise
            /// it stays null.
            /// </summary>
            public int? TimeOut { get; set; }
            /// <summary>
            /// SendMail copies this onto EmailParameters.SecurityOn, which makes Send enable TLS
            /// 1.0, 1.1 and 1.2 before sending.
            /// </summary>
            public bool SecurityOn { get; set; }
        }

        /// <summary>
        /// Everything one send needs besides the server settings: the message to fill, the raw
        /// address strings that SendMail parses, ids that end up in the log row, and flags that
        /// choose async, plain text and logging. MailMessage must be non-null before SendMail is
        /// called, because GetMailMessage writes into it.
        /// </summary>
        public class EmailParameters
        {
            public MailMessage MailMessage { get; set; }
            public EmailType Type { get; set; }
            public string User { get; set; }
            public string ToAddressString { get; set; }
            public string CCAddressString { get; set; }
            public string BCCAddressString { get; set; }

            /// <summary>
            /// Written to the log row as given, with no parsing.
            /// </summary>
            public string LookupId { get; set; }
            public long? InvoiceId { get; set; }
            public long? SkipJobId { get; set; }
            public long? MaterialJobId { get; set; }
            public long? RMCJobId { get; set; }


            /// <summary>
            /// When true, Send returns right after queueing the work, and the outcome is only known
            /// through SendCompletedCallback.
            /// </summary>
            public bool SendAsync { get; set; } = false;

            /// <summary>
            /// Null means HTML; only an explicit true makes the body plain text.
            /// </summary>
            public bool? SendPlainText { get; set; }
            /// <summary>
            /// When true, LogMailSend writes the attempt to the Emails table, whether it succeeded
            /// or failed.
            /// </summary>
            public bool LogMailSend { get; set; } = false;
            /// <summary>
            /// When set, Send uses it in place of the client's 180000 ms default.
            /// </summary>
            public int? TimeOut { get; set; }
            public bool SecurityOn { get; set; }

        }

        /// <summary>
        /// A snapshot of one send for LogMailSend; the addresses, subject, body and sender are read
        /// from Email.MailMessage.
        /// </summary>
        public class EmailLogParameters
        {
            public EmailParameters Email { get; set; }
            public bool Sent { get; set; }
            public string FailedMessage { get; set; }
            /// <summary>
            /// Filled from DateTime.Now, so it is local time at logging, not the time the server
            /// accepted the message.
            /// </summary>
            public DateTime SentTime { get; set; }
        }

        /// <summary>
        /// A projection of the email columns of a Companies row, read by GetEmailSettings; its
        /// values are used only when EmailOptionsEnabled is true.
        /// </summary>
        public class CompanyEmailFields
        {
            public bool EmailOptionsEnabled { get; set; }
            public string EmailServer { get; set; }
            public string EmailUsername { get; set; }
            public string EmailPassword { get; set; }
            public string EmailFromAddress { get; set; }
            public string EmailFromDisplayName { get; set; }
            public bool EmailEnableSSL { get; set; }
            public string EmailNoReplyAddress { get; set; }
            public string EmailInvoiceBCCAddress { get; set; }
            public string EmailInvoiceFromAddress { get; set; }
            public string EmailClientDomain { get; set; }
        }

        #region SendMail ...

        /// <summary>
        /// Email Send wrapper with default company info
        /// </summary>
        /// <param name="email"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static EmailAcknowlegment SendMail(EmailParameters email, ZalroniaDataContext dc)
        {
            // Passes no company code, so the global Settings rows are used, and goes through the
            // overload that adds an empty attachment list.
            return SendMail(email, GetEmailSettings(dc), dc);
        }

        public static EmailAcknowlegment SendMail(EmailParameters email, EmailSettings settings, ZalroniaDataContext dc)
        {
            return SendMail(email, settings, new List<EmailAttachment>(), dc);

        }

        public static EmailAcknowlegment SendMail(EmailParameters email, Stream ms, string filename, ZalroniaDataContext dc)
        {
            // Wraps the stream as the only attachment; it is read when the message is sent, and
            // Send disposes it afterwards on the synchronous path.
            List<EmailAttachment> attachments = new List<EmailAttachment>() { new EmailAttachment() { Filename = filename, DataStream = ms } };
            return SendMail(email, GetEmailSettings(dc), attachments, dc);
        }

        public static EmailAcknowlegment SendMail(EmailParameters email, EmailSettings settings, Stream ms, string filename, ZalroniaDataContext dc)
        {
            List<EmailAttachment> attachments = new List<EmailAttachment>() { new EmailAttachment() { Filename = filename, DataStream = ms } };
            return SendMail(email, settings, attachments, dc);
        }

        /// <summary>
        /// Email send with company code wraper, if passed allows for multiple smtp server per database.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="companyCode"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static EmailAcknowlegment SendMail(EmailParameters email, string companyCode, ZalroniaDataContext dc)
        {
            // An empty or unknown company code, or a company without EmailOptionsEnabled, falls
            // back to the global Settings rows.
            return SendMail(email, GetEmailSettings(companyCode, dc), new List<EmailAttachment>(), dc);
        }

        /// <summary>
        /// Email Send wrapper with default company info
        /// </summary>
        /// <param name="email"></param>
        /// <param name="attachments"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static EmailAcknowlegment SendMail(EmailParameters email, List<EmailAttachment> attachments, ZalroniaDataContext dc)
        {
            return SendMail(email, GetEmailSettings(dc), attachments, dc);
        }

        public static EmailAcknowlegment SendMail(EmailParameters email, EmailSettings settings,  List<EmailAttachment> attachments, ZalroniaDataContext dc)
        {
            // A blank SMTPServer returns a failure at once without touching the message. Otherwise
            // GetMailMessage sets sender, reply-to and attachments. To is parsed first, so a send
            // with no valid recipient stops before CC and Bcc are read. SecurityOn is copied onto
            // email because Send only sees the parameters and the client.
            if (!String.IsNullOrWhiteSpace(settings.SMTPServer))
            {
                email.MailMessage = GetMailMessage(email, settings, attachments);
                AddAddresses(email.MailMessage.To, email.ToAddressString);

                // AddAddresses drops invalid addresses silently, so a To string holding only
                // "bad-address" ends here. This return skips Send, so no log row is written for
                // it.
                if (!email.MailMessage.To.Any())
                    return new EmailAcknowlegment() { Sent = false, FailedMessage = $"No To address or the address was invalid '{email.ToAddressString}'" };

                AddAddresses(email.MailMessage.CC, email.CCAddressString);
                AddAddresses(email.MailMessage.Bcc, email.BCCAddressString);

                email.SecurityOn = settings.SecurityOn;

                SmtpClientEx client = GetSmtpClient(settings);

                return Send(email, client, dc);
            }
            else
                return new EmailAcknowlegment() { Sent = false, FailedMessage = "No SMTP Server setup" };
        }

        /// <summary>
        /// Applies per-send options to the client, puts html tags around an HTML body, and then
        /// either delivers at once or queues an async send. On the synchronous path, Sent shows
        /// whether client.Send threw.
        /// </summary>
        private static EmailAcknowlegment Send(EmailParameters email, SmtpClientEx client, ZalroniaDataContext dc)
        {
            EmailAcknowlegment response = new EmailAcknowlegment();


            // Replaces the 180000 ms default set by GetSmtpClient.
            if (email.TimeOut.HasValue)
                client.Timeout = email.TimeOut.Value;

            // ServicePointManager.SecurityProtocol is process-wide, so once any send runs with
            // SecurityOn, later connections in the process also use this protocol set, even those
            // with SecurityOn false.
            if (email.SecurityOn)
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |
                                                       SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Runs before the body is wrapped below, so it sees the message as the caller built
            // it.
            EmailValidationHelper.LogPotentialMailIssues(EmailValidationHelper.ValidationLevel.High,
                email.MailMessage);

            // Wraps HTML bodies in html tags when they are missing: "<p>Hi</p>" becomes
            // "<html><p>Hi</p></html>". Each tag is checked separately and without regard to case,
            // so a body that already holds both tags is left as it is.
            if (email.MailMessage.IsBodyHtml && !String.IsNullOrEmpty(email.MailMessage.Body))
            {
                if (!email.MailMessage.Body.ToLower().Contains("<html>"))
                    email.MailMessage.Body = $"{"<html>"}{email.MailMessage.Body}";
                if (!email.MailMessage.Body.ToLower().Contains("</html>"))
                    email.MailMessage.Body = $"{email.MailMessage.Body}{"</html>"}";
            }

            try
            {
                if (email.SendAsync)
                {
                    // The work item captures email, client and dc and may run after Send has
                    // returned. The message must stay undisposed until the send completes, which
                    // is why the finally block below skips disposal for async sends.
                    ThreadPool.QueueUserWorkItem(o =>
                    {

                        // SendCompletedCallback receives this client as sender and disposes it
                        // once it has finished logging.
                        client.SendCompleted += SendCompletedCallback;

                        // The fields are passed as an array and read back by position in
                        // SendCompletedCallback (type 0, user 1, lookup 2, invoice 3, skip job 4,
                        // material job 5, log flag 6, To 7, CC 8, Bcc 9, subject 10, body 11, from
                        // 12). Adding, removing or reordering one here means changing the indices
                        // there too.
                        List<string> args = new List<string>() {
                            email.Type.ToString(),
                            email.User ,
                            email.LookupId ,
                            Convert.ToString(email.InvoiceId) ,
                            Convert.ToString(email.SkipJobId) ,
                            Convert.ToString(email.MaterialJobId) ,
                            email.LogMailSend.ToString(),
                            string.Join(";", email.MailMessage.To),
                            string.Join(";", email.MailMessage.CC),
                            string.Join(";", email.MailMessage.Bcc),
                            email.MailMessage.Subject,
                            email.MailMessage.Body,
                            string.Join(";", new string[] { email.MailMessage.From?.Address })
                        };



                        // Passed as the userToken of SendAsync, which the client hands back as
                        // e.UserState in the callback.
                        string[] callBack_arg = args.ToArray();


                        if (email.MailMessage.To.Any())
                        {
                            try
                            {
                                // Exceptions that SendAsync throws before it starts are caught and
                                // logged here; errors during delivery arrive in the callback
                                // through e.Error instead.
                                client.SendAsync(email.MailMessage, callBack_arg);
                            }
                            catch (Exception ex)
                            {
                                response.FailedMessage = ex.Message;
                                response.Sent = false;
                                if (email.LogMailSend)
                                    LogMailSend(new EmailLogParameters()
                                    {
                                        Email = email,
                                        FailedMessage = response.FailedMessage,
                                        Sent = response.Sent,
                                        SentTime = DateTime.Now
                                    }, dc);
                            }
                        }

                    });
                    response.AsyncSend = true;
                }
                else
                {
                    // Blocks until the server accepts the message or an error or the timeout
                    // throws.
                    client.Send(email.MailMessage);
                    response.Sent = true;
                }
            }
            catch (IOException ex)
            {
                // IO errors get a "Failed to send email:" prefix. Other exceptions below keep
                // their own message and append the inner exception's full ToString, stack trace
                // included.
                response.FailedMessage = string.Format("Failed to send email: {0}", ex.Message);
                response.Sent = false;
            }
            catch (Exception ex)
            {
                response.FailedMessage = ex.Message + ex.InnerException?.ToString();
                response.Sent = false;
            }
            finally
            {
                // Only the synchronous path logs and disposes here. For async sends, the callback
                // does the logging, and the queued MailMessage is left for the send to use.
                if (!email.SendAsync)
                {
                    // Update email log in DB.
                    if (email.LogMailSend)
                        LogMailSend(new EmailLogParameters()
                        {
                            Email = email,
                            FailedMessage = response.FailedMessage,
                            Sent = response.Sent,
                            SentTime = DateTime.Now
                        }, dc);

                    // Disposing the message also disposes its attachments and their streams, so a
                    // stream passed to SendMail cannot be reused afterwards.
                    email.MailMessage.Dispose();
                }
            }

            return response;
        }

        #endregion

        /// <summary>
        /// Sets the HTML flag, From, Reply-To and attachments on the caller's existing MailMessage
        /// and returns that same object. From is picked in this order: the invoice address for
        /// Invoice and SelfBill, then the duty-of-care address for DutyOfCare, then
        /// SMTPFromAddress. When none applies, From stays as the caller set it. Every choice uses
        /// SMTPFromFDisplayName.
        /// </summary>
        private static MailMessage GetMailMessage(EmailParameters email, EmailSettings settings, List<EmailAttachment> attachments)
        {
            email.MailMessage.IsBodyHtml = email.SendPlainText != null ? !(bool)email.SendPlainText : true;

            if ((email.Type == EmailType.Invoice || email.Type == EmailType.SelfBill) && !string.IsNullOrEmpty(settings.InvoiceFromAddress))
                email.MailMessage.From = new MailAddress(settings.InvoiceFromAddress, settings.SMTPFromFDisplayName);
            else if (email.Type == EmailType.DutyOfCare && !String.IsNullOrWhiteSpace(settings.DutyOfCareFromAddress))
                email.MailMessage.From = new MailAddress(settings.DutyOfCareFromAddress, settings.SMTPFromFDisplayName);
            else if (!String.IsNullOrWhiteSpace(settings.SMTPFromAddress))
                email.MailMessage.From = new MailAddress(settings.SMTPFromAddress, settings.SMTPFromFDisplayName);

            // Reply-To follows a similar order, but the duty-of-care address is used only when
            // DutyOfCareIsNoReply is set; otherwise a DutyOfCare email falls through to
            // NoReplyAddress. Entries are added to ReplyToList, not put in place of what it
            // already holds.
            if ((email.Type == EmailType.Invoice || email.Type == EmailType.SelfBill) && !string.IsNullOrEmpty(settings.InvoiceFromAddress))
                email.MailMessage.ReplyToList.Add(new MailAddress(settings.InvoiceFromAddress));
            else if (email.Type == EmailType.DutyOfCare && settings.DutyOfCareIsNoReply && !String.IsNullOrWhiteSpace(settings.DutyOfCareFromAddress))
                email.MailMessage.ReplyToList.Add(new MailAddress(settings.DutyOfCareFromAddress));
            else if (!String.IsNullOrEmpty(settings.NoReplyAddress))
                email.MailMessage.ReplyToList.Add(new MailAddress(settings.NoReplyAddress));

            if (attachments != null && attachments.Any())
            {
                // The content type is chosen by a case-sensitive substring test, not by the
                // extension: "report.pdf.zip" counts as PDF and "Report.PDF" does not. A name with
                // neither ".pdf" nor ".xlsx", such as "NightlyJobs.csv", gets the default type of
                // the two-argument Attachment constructor.
                foreach (var attachment in attachments)
                {
                    // The following code allows us to distinguish between files in the email when viewing it on 
                    // email clients.
                    if (attachment.Filename.Contains(".pdf"))
                    {
                        email.MailMessage.Attachments.Add(new System.Net.Mail.Attachment(attachment.DataStream, attachment.Filename, "application/pdf"));
                    }
                    else if (attachment.Filename.Contains(".xlsx"))
                    {
                        email.MailMessage.Attachments.Add(new System.Net.Mail.Attachment(attachment.DataStream, attachment.Filename, "application/ms-excel"));
                    }
                    else
                    {
                        email.MailMessage.Attachments.Add(new System.Net.Mail.Attachment(attachment.DataStream, attachment.Filename));
                    }
                }
            }

            return email.MailMessage;
        }

        /// <summary>
        /// Builds a new client for each send with a 180000 ms (three-minute) timeout. Credentials
        /// are set only when a username is configured; the password may then be null or empty.
        /// </summary>
        private static SmtpClientEx GetSmtpClient(EmailSettings settings)
        {
            SmtpClientEx client = new SmtpClientEx(settings.SMTPServer, settings.SMTPServerPort, settings.ClientDomain);
            client.Timeout = 180000;
            client.EnableSsl = settings.EnableSSL;
            if (!string.IsNullOrWhiteSpace(settings.SMTPUsername))
            {
                client.Credentials = new NetworkCredential() { UserName = settings.SMTPUsername, Password = settings.SMTPPassword };
            }
            return client;
        }

        /// <summary>
        /// Returns the part before the first colon, so "host:587" gives "host"; null, empty or
        /// colon-free input is returned unchanged.
        /// </summary>
        public static string GetSmtp(string smtp)
        {
            if (!string.IsNullOrEmpty(smtp))
            {
                if (smtp.Contains(":"))
                {
                    string[] s = smtp.Split(':');
                    return s[0];
                }
            }
            return smtp;
        }

        /// <summary>
        /// Returns the port after the first colon, or 25: "host:587" gives 587, while "host",
        /// "host:" and "host:0" give 25. A non-numeric port makes Convert.ToInt32 throw, and so
        /// does assigning such a value to EmailSettings.SMTPServer, since its setter calls this
        /// method.
        /// </summary>
        public static int GetPort(string smtp)
        {
            // Create default port.
            int server_port = 25;

            if (!string.IsNullOrEmpty(smtp))
            {
                // Check port was supplied via the smtp server.
                if (smtp.Contains(":"))
                {
                    // Split server and port.
                    string[] s = smtp.Split(':');
                    smtp = s[0];

                    // Parse the port to an int.
                    if (!String.IsNullOrEmpty(s[1]))
                        server_port = Convert.ToInt32(s[1]);
                }
            }

            // Sort any mistake in port placement of settings passing on the default 25.
            if (server_port == 0)
                server_port = 25;

            return server_port;
        }

        /// <summary>
        /// Runs when an async send finishes, with the client as sender and the field array as
        /// UserState. It opens its own data context from the "Zalronia" connection string rather
        /// than using the caller's. It writes a log row only when field 6 parses as true. Any
        /// exception is only written to log4net.
        /// </summary>
        private static void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            // UserState is the string array built in Send, so the indices here must match that
            // array's order.
            var log_callback_id = (string[])e.UserState;
            try
            {
                string[] arr = log_callback_id;
                // The same context is passed to the DoAsyncEmailSentTask handlers below, so they
                // share it with the log write.
                var dc = new ZalroniaDataContext(ConfigurationManager.ConnectionStrings["Zalronia"].ConnectionString);

                bool log_mail_send = false;

                // Field 6 is the text of LogMailSend, "True" or "False"; text that cannot be read
                // falls back to false, and then nothing is logged.
                if (!string.IsNullOrEmpty(arr[6]))
                    log_mail_send = arr[6].ToDefaultedBoolean(false);

                if (log_mail_send)
                {

                    // Rebuilds an EmailParameters from the text fields so that LogMailSend can be
                    // reused. Each field is copied only when it is non-empty; otherwise the
                    // defaults stay, which are the General type and an empty message.
                    EmailLogParameters log = new EmailLogParameters()
                    {
                        SentTime = DateTime.Now,
                        Email = new EmailParameters()
                        {
                            Type = EmailType.General,
                            MailMessage = new MailMessage()
                        }
                    };

                    // Enum.Parse reads back the name that ToString wrote in Send. A name it cannot
                    // parse throws into the catch below, so no log row is written and the event is
                    // not raised.
                    if (!string.IsNullOrEmpty(arr[0]))
                        log.Email.Type = (EmailType)Enum.Parse(typeof(EmailType), arr[0]);
                    if (!string.IsNullOrEmpty(arr[1]))
                        log.Email.User = arr[1];
                    if (!string.IsNullOrEmpty(arr[2]))
                        log.Email.LookupId = arr[2];
                    if (!string.IsNullOrEmpty(arr[3]))
                        log.Email.InvoiceId = arr[3].ToNullInt64();
                    if (!string.IsNullOrEmpty(arr[4]))
                        log.Email.SkipJobId = arr[4].ToNullInt64();
                    if (!string.IsNullOrEmpty(arr[5]))
                        log.Email.MaterialJobId = arr[5].ToNullInt64();
                    // The ';'-joined lists are parsed back by AddAddresses, which accepts ';' as a
                    // separator.
                    if (!string.IsNullOrEmpty(arr[7]))
                        AddAddresses(log.Email.MailMessage.To, arr[7]);
                    if (!string.IsNullOrEmpty(arr[8]))
                        AddAddresses(log.Email.MailMessage.CC, arr[8]);
                    if (!string.IsNullOrEmpty(arr[9]))
                        AddAddresses(log.Email.MailMessage.Bcc, arr[9]);
                    if (!string.IsNullOrEmpty(arr[10]))
                        log.Email.MailMessage.Subject = arr[10];
                    if (!string.IsNullOrEmpty(arr[11]))
                        log.Email.MailMessage.Body = arr[11];
                    // Field 12 is empty when the message had no From, because string.Join writes a
                    // null element as empty text.
                    if (!string.IsNullOrEmpty(arr[12]))
                        log.Email.MailMessage.From = new MailAddress(arr[12]);

                    if (e.Error != null)
                    {
                        log.FailedMessage = e.Error.Message;
                        log.Sent = false;
                    }
                    else
                        log.Sent = true;

                    LogMailSend(log, dc);

                    log.Email.MailMessage.Dispose();
                }

                ((SmtpClient)sender).Dispose();

                // Field 4 is the skip job id. The event fires only when that id parses to a number
                // and a handler is attached, whether or not logging ran. The client has already
                // been disposed by then.
                string jobIdText = arr[4];
                var jobid = jobIdText.ToNullInt64();

                if (jobid.HasValue && DoAsyncEmailSentTask != null)
                {
                    DoAsyncEmailSentTask("SendCompletedCallback", new AsyncEmailSentEventArgs() { JobId = arr[4].ToNullInt64(), Sent = e.Error == null, dc = dc });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net(ex.Message);
            }
        }

        /// <summary>
        /// Writes one Emails row and commits it at once with SubmitChanges, so any other changes
        /// pending on dc are submitted at the same time. Address lists are joined with ';' using
        /// each MailAddress's ToString, which keeps display names. MaterialJob and SkipJob are
        /// looked up by id in dc and attached as entities.
        /// </summary>
        public static void LogMailSend(EmailLogParameters log, ZalroniaDataContext dc)
        {
            Email email = new Email()
            {
                FailedMessage = log.FailedMessage,
                Sent = log.Sent,
                SentTimestamp = log.SentTime,
                EmailTo = log.Email.MailMessage.To != null ? string.Join(";", log.Email.MailMessage.To) : "",
                BCC = log.Email.MailMessage.Bcc != null ? string.Join(";", log.Email.MailMessage.Bcc) : "",
                CC = log.Email.MailMessage.CC != null ? string.Join(";", log.Email.MailMessage.CC) : "",
                Subject = log.Email.MailMessage.Subject,
                Message = log.Email.MailMessage.Body,
                FromAddress = log.Email.MailMessage.From != null ? log.Email.MailMessage.From.Address : "",
                Type = (int)log.Email.Type,
                UserSent = log.Email.User,
                LookupId = log.Email.LookupId,
                InvoiceId = log.Email.InvoiceId,
                MaterialJob = dc.MaterialJobs.SingleOrDefault(mj => mj.Id == log.Email.MaterialJobId),
                SkipJob = dc.SkipJobs.SingleOrDefault(sj => sj.Id == log.Email.SkipJobId),
            };
            dc.Emails.InsertOnSubmit(email);
            dc.SubmitChanges();
        }

        public static string ConvertMailStatus(int? value)
        {
            // Maps a stored status number to a MailStatus name: 0 Processing, 1 Pending, 2
            // Cancelled, 3 Error, 4 Sent, 5 Uploaded. Null becomes 9 and, like any other unlisted
            // value, reads as Sent.
            switch (value ?? 9)
            {
                case 0: return MailStatus.Processing.ToString();
                case 1: return MailStatus.Pending.ToString();
                case 2: return MailStatus.Cancelled.ToString();
                case 3: return MailStatus.Error.ToString();
                case 4: return MailStatus.Sent.ToString();
                case 5: return MailStatus.Uploaded.ToString();
                default: return MailStatus.Sent.ToString();
            }
        }

        /// <summary>
        /// Check if the e-mail address is in list separated by ; or ,
        /// </summary>
        /// <param name="newAddresses"></param>
        public static void AddAddresses(MailAddressCollection collection, string newAddresses)
        {
            if (collection != null && !String.IsNullOrEmpty(newAddresses))
            {
                // Swap any separator semicolons to commas - Mail RFC standard.
                newAddresses = newAddresses.Replace(';', ',');

                string[] emails = newAddresses.Split(',');
                foreach (string address in emails)
                {
                    try
                    {
                        MailAddress email = new MailAddress(address.Trim());

                        // Duplicate e-mail address may already be in collection.
                        if (!collection.Contains(email))
                            collection.Add(email);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static string[] AddAddresses(string newAddresses)
        {
            List<string> addresses = new List<string>();
            if (!String.IsNullOrEmpty(newAddresses))
            {
                // Swap any separator semicolons to commas - Mail RFC standard.
                newAddresses = newAddresses.Replace(';', ',');

                string[] emails = newAddresses.Split(',');
                foreach (string address in emails)
                {
                    try
                    {
                        MailAddress email = new MailAddress(address.Trim());

                        // Duplicate e-mail address may already be in collection.
                        if (!addresses.Contains(address.Trim()))
                            addresses.Add(address.Trim());
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return addresses.ToArray();
        }

        private static string GetEmailAsString(MailMessage email)
        {
            // Renders a message as plain-text header lines followed by the body; a missing From
            // becomes an empty value.
            return GetEmailAsString(email.From != null ? email.From.Address : "", GetMailAddressCollectionAsString(email.To), GetMailAddressCollectionAsString(email.CC), GetMailAddressCollectionAsString(email.Bcc), email.Subject, email.Priority.ToString(), email.Body);
        }

        private static string GetEmailAsString(string from, string to, string cc, string bcc, string subject, string priority, string body)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("From: " + from);
            sb.AppendLine("To: " + to);
            sb.AppendLine("CC: " + cc);
            sb.AppendLine("BCC: " + bcc);
            sb.AppendLine("Subject: " + subject);
            sb.AppendLine("Priority: " + priority);
            sb.AppendLine("Body:");
            sb.AppendLine(body);
            return sb.ToString();
        }


        public static string GetMailAddressCollectionAsString(MailAddressCollection addresses)
        {
            string output = "";
            if (addresses != null)
            {
                foreach (MailAddress a in addresses)
                {
                    output = output + a.Address + ", ";
                }
            }
            return output;
        }

        public static string[] GetMailAddressCollectionAsArray(MailAddressCollection addresses)
        {
            string[] output = new string[addresses.Count];

            if (addresses != null)
            {
                for (var i = 0; i < addresses.Count; i++)
                {
                    output[i] += addresses[i].Address;
                }
            }
            return output;
        }


        /// <summary>
        /// Get Email settings wrapper with no company code
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static EmailSettings GetEmailSettings(ZalroniaDataContext dc)
        {
            // An empty code makes the overload below skip the company lookup and use the global
            // Settings rows.
            return GetEmailSettings(string.Empty, dc);
        }

        /// <summary>
        /// Get Email settings, if company code passed then check company email settings
        /// before returning the email settings.
        /// </summary>
        /// <param name="companyCode"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static EmailSettings GetEmailSettings(string companyCode, ZalroniaDataContext dc)
        {
            // Uses a company's own email columns only when the code matches a non-deleted row that
            // has EmailOptionsEnabled; otherwise the global Settings rows are used. The
            // duty-of-care address and its no-reply flag always come from the global settings, and
            // in the company branch so do the support, security and timeout values.
            CompanyEmailFields companyEmailFields = null;
            if (!string.IsNullOrEmpty(companyCode))
            {
                // FirstOrDefault gives null when no row matches, which sends the code to the
                // global branch.
                companyEmailFields = dc.Companies.Where(a => a.CompanyCode == companyCode && a.Deleted == false).Select(a =>
                new CompanyEmailFields()
                {
                    EmailOptionsEnabled = a.EmailOptionsEnabled,
                    EmailServer = a.EmailServer,
                    EmailUsername = a.EmailUsername,
                    EmailPassword = a.EmailPassword,
                    EmailFromAddress = a.EmailFromAddress,
                    EmailFromDisplayName = a.EmailFromDisplayName,
                    EmailEnableSSL = a.EmailEnableSSL,
                    EmailNoReplyAddress = a.EmailNoReplyAddress,
                    EmailInvoiceBCCAddress = a.EmailInvoiceBCCAddress,
                    EmailInvoiceFromAddress = a.EmailInvoiceFromAddress,
                    EmailClientDomain = a.EmailClientDomain
                }).FirstOrDefault();
            }

            EmailSettings emailSettings = new EmailSettings()
            {
                DutyOfCareFromAddress = SettingsHelper.LoadSetting("tradedocemailfromaddress", dc),
                DutyOfCareIsNoReply = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedocemailfromaddressisnoreply", dc), false)
            };

            if (companyEmailFields != null && companyEmailFields.EmailOptionsEnabled)
            {
                // Assigning SMTPServer also sets SMTPServerPort from any ":port" suffix.
                emailSettings.SMTPServer = companyEmailFields.EmailServer;
                emailSettings.SMTPUsername = companyEmailFields.EmailUsername;
                emailSettings.SMTPPassword = companyEmailFields.EmailPassword;
                emailSettings.SMTPFromAddress = companyEmailFields.EmailFromAddress;
                emailSettings.SMTPFromFDisplayName = companyEmailFields.EmailFromDisplayName;
                // Set straight from the company column; the EnableSSL getter still forces true for
                // smtp.office365.com.
                emailSettings.EnableSSL = companyEmailFields.EmailEnableSSL;
                emailSettings.NoReplyAddress = companyEmailFields.EmailNoReplyAddress;
                emailSettings.BCCDAddress = companyEmailFields.EmailInvoiceBCCAddress;
                emailSettings.InvoiceFromAddress = companyEmailFields.EmailInvoiceFromAddress;
                emailSettings.ClientDomain = companyEmailFields.EmailClientDomain;
                emailSettings.SupportEmail = SettingsHelper.LoadSetting("supportemailaddress", dc);
                emailSettings.EmailSupportOnServiceFail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("supportsendemailsfromappserviceonfail", dc), false);
                emailSettings.SecurityOn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("emailsecurityon", dc), false);
                var timeout = SettingsHelper.LoadSetting("emailtimeout", dc);
                // Convert.ToInt32 throws on a non-numeric timeout, and since GetEmailSettings has
                // no catch, the exception comes out of SendMail too.
                if (!string.IsNullOrEmpty(timeout))
                    emailSettings.TimeOut = Convert.ToInt32(timeout);
            }
            else
            {
                // Loads only the email-related keys in one query and turns them into a
                // key-to-value dictionary; ToDictionary throws if the same key occurs in two rows.
                var settings = dc.Settings.Where(s => s.Key == "smtpserver" ||
                                                      s.Key == "smtpusername" ||
                                                      s.Key == "smtppassword" ||
                                                      s.Key == "fromaddress" ||
                                                      s.Key == "fromdisplayname" ||
                                                      s.Key == "fromnoreply" ||
                                                      s.Key == "smtpclientdomain" ||
                                                      s.Key == "bccdinvoicesendaddress" ||
                                                      s.Key == "invoiceemailfromaddress" ||
                                                      s.Key == "supportsendemailsfromappserviceonfail" ||
                                                      s.Key == "supportemailaddress" ||
                                                      s.Key == "emailenablessl" ||
                                                      s.Key == "emailtimeout" ||
                                                      s.Key == "emailsecurityon"
                                                );
                var settingsKV = settings.Select(s => new { Id = s.Id, Key = s.Key, Value = s.Value }).ToDictionary(s => s.Key, s => s.Value);

                // The global key names differ from the company columns: for example, fromnoreply
                // feeds NoReplyAddress and bccdinvoicesendaddress feeds BCCDAddress.
                emailSettings.SMTPServer = settingsKV.GetValueForKey("smtpserver");
                emailSettings.SMTPUsername = settingsKV.GetValueForKey("smtpusername");
                emailSettings.SMTPPassword = settingsKV.GetValueForKey("smtppassword");
                emailSettings.SMTPFromAddress = settingsKV.GetValueForKey("fromaddress");
                emailSettings.SMTPFromFDisplayName = settingsKV.GetValueForKey("fromdisplayname");
                // Unlike the company branch, SSL here is read from text, with false when the text
                // cannot be read.
                emailSettings.EnableSSL = SettingsHelper.CastAsBool(settingsKV.GetValueForKey("emailenablessl"), false);
                emailSettings.NoReplyAddress = settingsKV.GetValueForKey("fromnoreply");
                emailSettings.BCCDAddress = settingsKV.GetValueForKey("bccdinvoicesendaddress");
                emailSettings.InvoiceFromAddress = settingsKV.GetValueForKey("invoiceemailfromaddress");
                emailSettings.ClientDomain = settingsKV.GetValueForKey("smtpclientdomain");
                emailSettings.SupportEmail = settingsKV.GetValueForKey("supportemailaddress");
                emailSettings.EmailSupportOnServiceFail = SettingsHelper.CastAsBool(settingsKV.GetValueForKey("supportsendemailsfromappserviceonfail"), false);
                emailSettings.SecurityOn = SettingsHelper.CastAsBool(settingsKV.GetValueForKey("emailsecurityon"), false);
                var timeout = settingsKV.GetValueForKey("emailtimeout");
                if (!string.IsNullOrEmpty(timeout))
                    emailSettings.TimeOut = Convert.ToInt32(timeout);
            }

            return emailSettings;
        }


        public static string GetEmailTypeName(EmailType type)
        {
            // Gives spaced display names for the listed types; any other value returns its enum
            // name, or null when the value is not a defined member.
            switch (type)
            {
                case EmailType.WeighbridgeTicket: return "Weighbridge Ticket";
                case EmailType.MailTracker: return "Mail Tracker";
                case EmailType.SkipTicket: return "Skip Ticket";
                case EmailType.SkipOrder: return "Skip Order";
                case EmailType.MaterialTicket: return "Material Ticket";
                case EmailType.MaterialOrder: return "Material Order";
                case EmailType.PurchaseOrder: return "Purchase Order";
                case EmailType.DutyOfCare: return "Duty of Care";
                case EmailType.PasswordReset: return "Password Reset";
                case EmailType.PortalJobAcceptance: return "Portal Job Acceptance";
                case EmailType.PortalJobRequest: return "Portal Job Request";
                case EmailType.ToBeTested: return "To Be Tested";
                case EmailType.SelfBill: return "Self Bill";
                case EmailType.PortalJobReject: return "Portal Job Rejection";
                case EmailType.NoMovementAlert: return "No Movement Alert";
                default: return Enum.GetName(typeof(EmailType), type);
            }
        }

        public static string GetDefaultEmailMessage(string outletCode, ZalroniaDataContext dc)
        {
            // Builds a default body for an emailed ticket: a timestamp line in the current
            // culture's format, followed by the company name and phone.
            string message = "Ticket emailed at " + DateTime.Now.ToString();
            bool multiCompanyEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenabled", dc), false);
            // With multi-company on, the name and phone come from the outlet's company and are
            // separated by "\r"; if that lookup returns null, only the timestamp line is returned.
            // Otherwise the global companyname and companyphone settings are appended with "\n".
            if (multiCompanyEnabled)
            {
                var CompanyProperties = CompanyHelper.GetCompanyInfoFromOutletCode(outletCode, dc);
                if (CompanyProperties != null)
                {
                    message = message + "\r" + "\r" + CompanyProperties.Name + "\r" + CompanyProperties.Telephone;
                }
            }
            else
            {
                message += $"\n\n{SettingsHelper.LoadSetting("companyname", dc)}\n{SettingsHelper.LoadSetting("companyphone", dc)}";
            }
            return message;
        }

        public static string SendNightlyBackupEmail(string emails, ZalroniaDataContext dc, bool? sendPlainText = null)
        {
            // Emails a CSV of uncompleted skip, material, RMC and round jobs to the given
            // addresses, with logging on. It returns a status sentence instead of throwing:
            // exceptions from building the CSV or from SendMail are caught and turned into a
            // failure message.
            string emailMessage = "Attached is nightly backup outputs<br/>Zalronia";
            try
            {
                CsvBuilder csv = new CsvBuilder();
                // DateTime.Today is already midnight, so the short-date round trip keeps the same
                // dates: on a Monday this spans Tuesday 00:00 to Saturday 00:00. The round trip
                // relies on the current culture parsing its own short date format.
                var startDate = Convert.ToDateTime(DateTime.Today.AddDays(1).ToShortDateString());
                var endDate = Convert.ToDateTime(DateTime.Today.AddDays(5).ToShortDateString());

                // Skips
                csv = SkipJobHelper.AppendAllUncompletedSkipJobsToCSV(csv, startDate, endDate, dc);

                // Materials
                csv = MaterialJobHelper.AppendAllUncompletedMaterialJobsToCSV(csv, startDate, endDate, dc);

                // RMC
                csv = FenbeNia.Modules.RMC.RMCJobHelper.AppendAllUncompletedRMCJobsToCSV(csv, startDate, endDate, dc);

                // Rounds
                csv = RoundHelper.AppendAllUncompletedRoundsToCSV(csv, startDate, endDate, dc);


                // ASCII encoding turns any non-ASCII character in the CSV into '?'.
                var ms = new System.IO.MemoryStream(Encoding.ASCII.GetBytes(csv.ToString()));
                // With sendPlainText left null the body is sent as HTML, so its <br/> renders as a
                // line break; passing true sends the tag as literal text.
                var email = new MailHelper.EmailParameters()
                {
                    Type = EmailType.General,
                    ToAddressString = emails,
                    User = "Zalronia AppService",
                    SendPlainText = sendPlainText,
                    LogMailSend = true,
                    MailMessage = new System.Net.Mail.MailMessage()
                    {
                        Subject = "Upcoming Jobs",
                        Body = emailMessage,
                        Priority = System.Net.Mail.MailPriority.Normal
                    }
                };

                // Uses the default settings with one attachment named NightlyJobs.csv, which gets
                // no explicit content type from GetMailMessage. SendAsync is false, so Sent
                // reflects the real send, and the message is logged and disposed before this
                // returns.
                var emailResponse = SendMail(email, ms, "NightlyJobs.csv", dc);
                if (emailResponse.Sent)
                    return $@"Nightly Jobs Sent to {emails}";
                else
                    return $@"Nightly Jobs Failed to {emails}, failure {emailResponse.FailedMessage}";
            }
            catch (Exception ex)
            {
                return $@"Nightly Jobs Failed With Error to {emails}, failure {ex.Message}";
            }
        }
    }
}
