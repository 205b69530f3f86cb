/*
 * Imports files dropped into a folder named by a setting and attaches each one to a skip job found
 * from the ticket number in its file name. ProcessDataIn reads the settings, creates the folder if
 * needed and classifies each file by extension. Images go through ImportImage and documents
 * through ImportDocument, and both look up the skip job the same way. A file that fails a check is
 * moved to a "failed" subfolder. A file that imports is either moved to a "processed" subfolder or
 * deleted. Failure messages gathered in one shared Message are emailed after every file has been
 * handled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data.EntityClient;
using Zalronia.DataBase;
using System.Net.Mail;
using ZalroniaStoreDatabase;
using FenbeNia.External.WebPortal;
using Zalronia.Core;
namespace FenbeNia
{
    public class DocumentImporterToWS5Helper
    {
        public enum FileType
        {
            Invalid,
            Image,
            Document,
        }

        public enum ImageType
        {
            png,
            gif,
            jpg,
            jpeg,
            bmp,
            tif
        }

        public enum DocumentType
        {
            pdf,
            doc,
            txt,
            docx,
            csv,
            tsv,
            xls,
            xlsx,
            msg
        }

        /// <summary>
        /// Collects one UploadMessage per problem file during a run; every entry added by the code
        /// here is a failure, since each SetMessage call passes false.
        /// </summary>
        public class Message
        {
            public List<UploadMessage> uploadMessages { get; set; }
        }

        public class UploadMessage
        {
            public string FailedFile { get; set; }
            public string Path { get; set; }
            public bool Success { get; set; }
            public string Message { get; set; }

        }


        /// <summary>
        /// Runs one pass over the folder in the order Directory.GetFiles returns the files. Any
        /// exception raised outside the two import methods ends the pass before the failure email
        /// is sent, because the catch below rethrows it.
        /// </summary>
        public static void ProcessDataIn(string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var fileLocation = "";
            var uploadEmail = "";
            var maxImageUploadSize = 0;
            var maxDocumentUploadSize = 0;
            var webPortalEnabled = false;
            var deleteWhenDone = false;
            var sendToSmartWaste = false;

            fileLocation = SettingsHelper.LoadSettingWithDefault("appservicedocumentimporterfilepath", "", dc);
            uploadEmail = SettingsHelper.LoadSettingWithDefault("appservicedocumentimporteremailto", "", dc);
            maxImageUploadSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSettingWithDefault("maxuploadfilesize", "", dc), 350000);
            maxDocumentUploadSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSettingWithDefault("maxuploaddocumentfilesize", "", dc), 350000);

            webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSettingWithDefault("webportalenabled", "", dc), false);
            deleteWhenDone = SettingsHelper.CastAsBool(SettingsHelper.LoadSettingWithDefault("appservicedocumentimporterdeletewhendone", "", dc), false);
            sendToSmartWaste = SettingsHelper.CastAsBool(SettingsHelper.LoadSettingWithDefault("appservicedocumentimportersendtosmartwaste", "", dc), false);


            var message = new Message
            {
                uploadMessages = new List<UploadMessage>()
            };

            try
            {
                // CreateDirectory does nothing when the folder already exists, so GetFiles does
                // not fail on a missing folder. GetFiles lists only top-level files, which keeps
                // the processed and failed subfolders out of the scan.
                Directory.CreateDirectory(fileLocation);
                var files = Directory.GetFiles(fileLocation);
                foreach (var path in files)
                {
                    string ext;
                    string fileNameWithExt;
                    string fileName;

                    // The stream is opened and closed without being read. If another process still
                    // holds the file, File.Open throws, and that exception ends the whole pass.
                    using (Stream s = File.Open(path, FileMode.Open))
                    {
                        ext = Path.GetExtension(path).TrimStart('.');
                        fileNameWithExt = Path.GetFileName(path);
                        fileName = Path.GetFileNameWithoutExtension(path);
                    }

                    // Stays false for invalid files and for failed imports, so only imported files
                    // reach ProcessDoneFile. A file whose import threw an exception is never moved
                    // and stays in the import folder.
                    var imageProcessed = false;

                    var fileType = CorrectFileType(ext);

                    switch (fileType)
                    {
                        case FileType.Invalid:
                            message.uploadMessages.Add(SetMessage(fileNameWithExt, "Invalid file type.", path, false));

                            ProcessFailedFile(fileLocation, fileName, path, ext);
                            break;
                        case FileType.Image:
                            imageProcessed = ImportImage(fileLocation, fileName, path, maxImageUploadSize, ext, webPortalEnabled, fileNameWithExt, message, dc, dcImage);
                            break;
                        case FileType.Document:
                            imageProcessed = ImportDocument(fileLocation, fileName, path, maxDocumentUploadSize, ext, fileNameWithExt, message, webPortalEnabled, sendToSmartWaste, dc, dcImage);
                            break;
                    }

                    if (imageProcessed )
                    {
                        ProcessDoneFile(fileLocation, path, fileName, ext, deleteWhenDone);
                    }
                }

                // Every entry added during this pass is a failure, so any entry at all leads to
                // one email that lists them all.
                if (message.uploadMessages.Any())
                {
                    EmailFailedFiles(message.uploadMessages, uploadEmail, dc);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Attaches an image to the matching skip job and returns true on success. Unlike a
        /// document, an oversized image is not rejected; its size only sets the percent string
        /// passed to ImageHelper.AddImage.
        /// </summary>
        static bool ImportImage(string folder, string filename, string path, int maxImageUploadSize, string ext,
            bool webPortalEnabled, string filenamewithext, Message message, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            try
            {
                var ticketNo = GetTicketNumber(filename);
                var imageLength = new FileInfo(path).Length;

                // For a 700000-byte file with a 350000 limit, eDif is 350000, eOverDif is 50 and
                // ePercent becomes "50". Files at or under the limit keep "100".
                var maxImageUploadSizeD = Convert.ToDouble(maxImageUploadSize);
                var eDif = imageLength - maxImageUploadSizeD;
                var eOverDif = eDif / imageLength * 100;
                var ePercent = "100";
                if (imageLength > maxImageUploadSize)
                {
                    ePercent = (100 - eOverDif).ToString("0");
                }
                var fileBytes = GetFileBytes(path);
                // Matches a job whose own ticket number equals the parsed one and that has no
                // original ticket, or any job whose original ticket number equals the parsed one.
                // The first match is used.
                var skipjob = dc.SkipJobs.FirstOrDefault(s => (s.TicketNo == ticketNo && s.OriginalTicketNo == null) || s.OriginalTicketNo == ticketNo);
                if (skipjob == null)
                {
                    message.uploadMessages.Add(SetMessage(filenamewithext, "Skip job not found.", path,false));
                    
                    ProcessFailedFile(folder, filename, path, ext);
                    return false;
                }

                var id = ImageHelper.AddImage(filename, string.Empty, skipjob.Id, null, fileBytes, StoreType.FileCompletion, ext, ePercent, "App Service", dc, dcImage);
                // The image is sent to the web portal only when the job's order account is web
                // enabled and the portal setting is on. The id returned by AddImage tells the
                // portal which stored image to send.
                if (skipjob != null && skipjob.SkipOrder != null && skipjob.SkipOrder.Account != null &&
                    skipjob.SkipOrder.Account.WebEnabled && webPortalEnabled)
                {
                    WebPortalHelper.SendImage(id, "App Service", dc, dcImage);
                }
                return true;
            }
            catch (Exception ex)
            {
                // An exception is recorded as a failure message, but the file is not moved to the
                // failed folder.
                message.uploadMessages.Add(SetMessage(filenamewithext, ex.Message, path, false));
                return false;
            }
        }

        /// <summary>
        /// Stores a document against the matching skip job with a version one higher than any
        /// earlier upload of the same name and path. A document over the size limit is rejected
        /// before the file is read.
        /// </summary>
        static bool ImportDocument(string folder, string filename, string path, int maxDocumentUploadSize, string ext,
            string filenamewithext, Message message, bool webPortalEnabled, bool sendToSmartWaste, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
        {
            try
            {
                var ticketNo = GetTicketNumber(filename);
                var documentLength = new FileInfo(path).Length;

                // The test is strictly greater than, so a file exactly at the limit is accepted.
                if (documentLength > maxDocumentUploadSize)
                {
                    message.uploadMessages.Add(SetMessage(filenamewithext, "File size too big.", path, false));
                    ProcessFailedFile(folder, filename, path, ext);
                    return false;
                }
                var fileBytes = GetFileBytes(path);

                var skipjob = dc.SkipJobs.FirstOrDefault(s => (s.TicketNo == ticketNo && s.OriginalTicketNo == null) || s.OriginalTicketNo == ticketNo);
                if (skipjob == null)
                {
                    message.uploadMessages.Add(SetMessage(filenamewithext, "Skip job not found.", path,false));
                    ProcessFailedFile(folder, filename, path, ext);
                    return false;
                }
                // GetVersion runs before AddDocument so that the new row gets the next number, for
                // example 3 when versions 1 and 2 already exist.
                var version = GetVersion(filename, skipjob.Id.ToString(), path, StoreType.FileCompletion, dcDocument);
                var documentId = DocumentHelper.AddDocument(filename, string.Empty, skipjob.Id.ToString(), StoreType.FileCompletion, path,
                webPortalEnabled, sendToSmartWaste, filenamewithext, documentLength, fileBytes, "App Service", false, 0, version, true, DocumentTargetType.None, dc, dcDocument);

                return true;
            }
            catch (Exception ex)
            {
                message.uploadMessages.Add(SetMessage(filenamewithext, ex.Message, path, false));
                return false;
            }
        }

        /// <summary>
        /// Either deletes the imported file or moves it into a "processed" subfolder under a name
        /// with a timestamp suffix. The subfolder is created in both cases.
        /// </summary>
        static void ProcessDoneFile(string folder, string sourceFile, string filename,string ext, bool deleteFileWhenDone)
        {
            var processFolder = "";

            // Adds a trailing backslash so that "processed" becomes a child folder rather than
            // being glued onto the folder name.
            if (folder.Last() != @"\"[0])
                folder = folder + @"\";

            processFolder = folder + @"processed";

            Directory.CreateDirectory(processFolder);

            if (deleteFileWhenDone)
            {
                if (File.Exists(sourceFile))
                {
                    File.Delete(sourceFile);
                }
            }
            else
            {
                // For example, "ABC-1" with extension "pdf" becomes "ABC-1_", then the Windows
                // file time of the current moment, then ".pdf". Repeated imports of the same name
                // therefore get distinct names.
                filename = string.Format("{0}_{1}.{2}", filename, DateTime.Now.ToFileTime().ToString(), ext);
                var destFile = Path.Combine(processFolder, filename);
                // If a file with that name already exists, the move is skipped and the source
                // stays in the import folder.
                if (!File.Exists(destFile))
                {
                    File.Move(sourceFile, destFile);
                }
            }
        }

        /// <summary>
        /// Takes the part of the file name before its last hyphen, after removing every "AWS" or
        /// "aws"; for example, "AWS123-45-2" gives "123-45". Mixed case such as "Aws" is left in
        /// place. A name with no hyphen, or with a hyphen only as its first character, gives an
        /// empty string.
        /// </summary>
        static string GetTicketNumber(string name)
        {
            // some users upload a file with AWS in the name
            if (name != null)
                name = name.Replace("AWS", "").Replace("aws", "");

            var index = name.LastIndexOf("-");

            if (index > 0)
            {
                return name.Substring(0, index);
            }

            return string.Empty;
        }

        /// <summary>
        /// Moves a rejected file into a "failed" subfolder using the same timestamped naming as
        /// ProcessDoneFile. If that name already exists, the file is left where it is.
        /// </summary>
        static void ProcessFailedFile(string folder, string failedFile, string sourceFile, string ext)
        {
            var failedFolder = "";

            if (folder.Last() != @"\"[0])
                folder = folder + @"\";

            failedFolder = folder + @"failed";

            Directory.CreateDirectory(failedFolder);

            failedFile = string.Format("{0}_{1}.{2}", failedFile, DateTime.Now.ToFileTime().ToString(), ext);
            var destFile = Path.Combine(failedFolder, failedFile);
            if (!File.Exists(destFile))
            {
                File.Move(sourceFile, destFile);
            }
        }

        /// <summary>
        /// Sends one notification whose body has one line per message, giving the file name and the
        /// message text. Nothing is sent unless at least one message is a failure.
        /// </summary>
        static void EmailFailedFiles(List<UploadMessage> uploadMessages, string emailTo, ZalroniaDataContext dc)
        {
            if (uploadMessages.Any(m => !m.Success))
            {
                var sb = new StringBuilder();
                sb.Append("The following files failed to be processed:  \n\r");

                foreach (var message in uploadMessages)
                {
                    sb.Append(string.Format("{0}: {1} \n\r", message.FailedFile, message.Message));
                }

                var mailParameters = new MailHelper.EmailParameters()
                {
                    Type = EmailType.Notification,
                    ToAddressString = emailTo,
                    User = "Zalronia AppService",
                    LogMailSend = true,
                    MailMessage = new MailMessage()
                    {
                        Subject = "Upload files failed",
                        Body = sb.ToString(),
                        Priority = MailPriority.Normal,
                    }
                };
                MailHelper.SendMail(mailParameters, dc);
            }
        }

        static UploadMessage SetMessage(string filenamewithext, string messageText, string path, bool success)
        {
            var message = new UploadMessage
            {
                FailedFile = filenamewithext,
                Message = messageText,
                Success = success,
                Path = path,
            };

            return message;
        }

        /// <summary>
        /// Finds the highest version stored for documents with the same name, the same path
        /// ignoring case, the same store type and the same skip job id, and returns it plus one.
        /// The first upload therefore gets version 1.
        /// </summary>
        private static int GetVersion(string filename, string skipJobId, string path, StoreType skipJob, ZalroniaStoreDataContext dcDocument)
        {
            var versions = dcDocument.Documents.Where(f => f.Name == filename && f.VirtualPath.ToLower() == path.ToLower() && f.Type == (int)skipJob && f.LookupId == skipJobId).Select(f => f.Version);

            int version = 0;
            if (versions.Any()) version = versions.Max();

            return version + 1;
        }

        private static byte[] GetFileBytes(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                byte[] FileBytes = File.ReadAllBytes(path);

                fs.Read(FileBytes, 0, Convert.ToInt32(fs.Length));

                fs.Close();

                return FileBytes;
            }
        }

        /// <summary>
        /// Classifies a file by its extension, ignoring case, and tries the document names before
        /// the image names. An empty extension, or one in neither list, is Invalid. Enum.TryParse
        /// also accepts numeric text, so an extension such as "3" is treated as a document.
        /// </summary>
        private static FileType CorrectFileType(string ext)
        {
            if (string.IsNullOrEmpty(ext))
            {
                return FileType.Invalid;
            }

            DocumentType documentType;

            if (Enum.TryParse<DocumentType>(ext.ToLower(), out documentType))
            {
                return FileType.Document;
            }

            ImageType imageType;

            if (Enum.TryParse<ImageType>(ext.ToLower(), out imageType))
            {
                return FileType.Image;
            }

            return FileType.Invalid;
        }
    }
}
