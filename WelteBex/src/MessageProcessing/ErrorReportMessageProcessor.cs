/*
 * Turns a mobile error report message into a plain-text block of labelled lines and always writes
 * that block to the warning log. It emails the block when the severity integer reaches the Medium
 * threshold. The support address and customer id come from stored settings read through the data
 * context. The mail priority and the readable severity names come from two switch helpers that
 * work on the same integer. A failed send surfaces as a MessageProcessingException, while a report
 * below the threshold ends with an info log only.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using FenbeNia;
using FenbeNia.Messaging.Shared;
using Zalronia.DataBase;
using Zalronia.Core;
using static FenbeNia.MailHelper;
using FenbeNia.Messaging.ZalroniaLive;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
	class ErrorReportMessageProcessor
	{
		/// <summary>
		/// Compared as an int against the report's SeverityLevel, so any level whose integer value
		/// is at least Medium's is emailed.
		/// </summary>
		private const int ErrorReportEmailSeverityLevelThreshold = (int)ErrorReportSeverityLevel.Medium;

		// Static so it can run independently in unit tests.
        public static void Zalronia_Mobile_ErrorReport(Zalronia_Mobile_ErrorReport errorReportMessage, string user, ZalroniaDataContext dc)
        {
            // Captured once so the Processed line in the body and the subject show the same
            // moment.
            DateTime eDateTimeNow = DateTime.Now;

            // Each field becomes one "Label: value" line ended by CRLF, so the body reads as one
            // labelled line per field, with blank lines separating the free-text sections.
            const string lineFormatString = "{0}: {1}\r\n";
            StringBuilder content = new StringBuilder();
            content.AppendFormat(lineFormatString, "DeviceIdentifier", errorReportMessage.DeviceIdentifier);
            content.AppendFormat(lineFormatString, "Timestamp", errorReportMessage.Timestamp);
            content.AppendFormat(lineFormatString, "Product Name", errorReportMessage.ProductName);
            content.AppendFormat(lineFormatString, "Software Version", errorReportMessage.SoftwareVersion);
            // Shows both the raw number and its name, so a value equal to High appears as that
            // number followed by "(High)"; a value matching no enum member shows "(Unknown)".
            content.AppendFormat(lineFormatString, "Severity Level", errorReportMessage.SeverityLevel + "(" + GetSeverityLevelAsString(errorReportMessage.SeverityLevel) + ")");
            content.AppendFormat(lineFormatString, "Processed", eDateTimeNow);
            content.AppendLine();
            content.AppendFormat(lineFormatString, "Message", errorReportMessage.Message);
            content.AppendLine();
            content.AppendFormat(lineFormatString, "Exception Message", errorReportMessage.ExceptionMessage);
            content.AppendLine();
            content.AppendFormat(lineFormatString, "Exception Stack Trace", errorReportMessage.ExceptionStackTrace);

            // Always log a warn with the error report contents so that the details of the
            // error report can be picked up if logs are gathered.
            WelteBexLogHelper.Log.WarnFormat("Error report received from mobile device.\r\n" + content.ToString());

            // If the severity level is below the threshold, just log info and return.
            string supportEmailAddress = "";
            // Both start empty so the code below still runs if loading fails; an empty address
            // then falls back to the fixed default recipient.
            string customerId = "";

            // Any exception from loading settings is swallowed; if the first load throws, both
            // values stay empty, and if only the second throws, the address is kept.
            try
            {
                supportEmailAddress = SettingsHelper.LoadSetting("supportemailaddress", dc);
                customerId = SettingsHelper.LoadSetting("customerid", dc);
            }
            catch (Exception)
            {
            }

            if (errorReportMessage.SeverityLevel >= ErrorReportEmailSeverityLevelThreshold)
            {
                // Email the error report to support.
                var mailMessage = new MailMessage();
                // see if user settings contan where to send the error report
                // if this is empty then send to Zalronia default     
                if (!string.IsNullOrWhiteSpace(supportEmailAddress))
                {
                    // The whole setting string goes to the helper, which adds its addresses to the
                    // To collection.
                    MailHelper.AddAddresses(mailMessage.To, supportEmailAddress);
                }
                else mailMessage.To.Add("support@helpdesk.example");

                // The customer id fills the device placeholder; the processing time fills index 1
                // twice, once with default formatting and once as yyyy-MM-dd HH:mm:ss.
                mailMessage.Subject = string.Format("Error report from device {0} at '{1}' processed {1:yyyy-MM-dd HH:mm:ss}.", customerId, eDateTimeNow);
                mailMessage.Priority = GetMailPriorityFromSeverityLevel(errorReportMessage.SeverityLevel);
                mailMessage.Body = content.ToString();
                WelteBexLogHelper.Log.InfoFormat("Sending mobile error report email to {0}", GetMailAddressCollectionAsString(mailMessage.To));

                // Sent through the shared mail helper as an Error-type email; the returned
                // acknowledgement carries Sent and FailedMessage.
                var emailAck = MailHelper.SendMail(new MailHelper.EmailParameters { Type = EmailType.Error, MailMessage = mailMessage, LogMailSend = true, User = user }, dc);

                if (emailAck.Sent)
                {
                    WelteBexLogHelper.Log.Info("Mobile error report email sent successfully.");
                }
                else
                {
                    // Throwing passes the send failure, with the helper's reason, to whoever
                    // invoked this processor.
                    throw new MessageProcessingException("Unable to send mobile error report email. " + emailAck.FailedMessage);
                }
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("An error report email was not sent because the severity level {0} ({1}) is below the threshold of {2} ({3}).",
                    errorReportMessage.SeverityLevel, GetSeverityLevelAsString(errorReportMessage.SeverityLevel), ErrorReportEmailSeverityLevelThreshold, GetSeverityLevelAsString(ErrorReportEmailSeverityLevelThreshold));
            }
        }

		/// <summary>
		/// Maps the integer level to a readable name for the log and the body; any value that
		/// matches none of the five enum members yields "Unknown".
		/// </summary>
		private static string GetSeverityLevelAsString(int severityLevel)
		{
			switch (severityLevel)
			{
				case ((int)ErrorReportSeverityLevel.NotSpecified):
					return "Not Specified";

				case ((int)ErrorReportSeverityLevel.Low):
					return "Low";

				case ((int)ErrorReportSeverityLevel.Medium):
					return "Medium";

				case ((int)ErrorReportSeverityLevel.High):
					return "High";

				case ((int)ErrorReportSeverityLevel.Critical):
					return "Critical";

				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Low maps to Low priority; High and Critical both map to High; NotSpecified, Medium and
		/// any unmatched value map to Normal.
		/// </summary>
		private static MailPriority GetMailPriorityFromSeverityLevel(int severityLevel)
		{
			switch (severityLevel)
			{
				case ((int)ErrorReportSeverityLevel.NotSpecified):
					return MailPriority.Normal;

				case ((int)ErrorReportSeverityLevel.Low):
					return MailPriority.Low;

				case ((int)ErrorReportSeverityLevel.Medium):
					return MailPriority.Normal;

				case ((int)ErrorReportSeverityLevel.High):
					return MailPriority.High;

				case ((int)ErrorReportSeverityLevel.Critical):
					return MailPriority.High;

				default:
					return MailPriority.Normal;
			}
		}
	}
}
