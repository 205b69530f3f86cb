/*
 * Handles image uploads and emailing for MVC pages by filling in an ImagesVM or a
 * PageHeaderMessageVM that the caller shows as a page header message. UploadImage walks every file
 * posted in the current HTTP request, filters each one by extension and size, and hands accepted
 * files to FenbeNia.ImageHelper.AddImage with the metadata from model.Upload. EmailImage loads a
 * stored image by id from the image data context and sends it as a mail attachment through
 * MailHelper, reading mail settings from the main data context. Both methods report validation
 * problems through the returned message.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.UI.WebControls;
using FenbeNia.Models;
using FenbeNia.Models.Modules;
using Zalronia.Core;
using Zalronia.Core.Modules;
using all = Zalronia.DataBase;
using images = ZalroniaStoreDatabase;

namespace FenbeNia.MVC
{
    public class ImageHelper
    {
        /// <summary>
        /// Processes each posted file in turn, so model.Message ends up describing the last file
        /// handled. An error on one file returns at once: files already passed to AddImage stay
        /// stored, and later files are not processed.
        /// </summary>
        public static ImagesVM UploadImage(ImagesVM model, string user, all.ZalroniaDataContext dc, images.ZalroniaStoreDataContext dcImage)
        {
            ImagesVM.UploadData upload = model.Upload;

            HttpFileCollection hfc = HttpContext.Current.Request.Files;
            for (int i = 0; i < hfc.Count; i++)
            {
                HttpPostedFile o = hfc[i];
                // The name is lower-cased before any checks, which makes the extension test below
                // case-insensitive: "Photo.JPG" is accepted as ".jpg".
                System.String s = o.FileName.ToLower();
                // Keeps only the part after the last backslash, so a name sent with a Windows path
                // such as c:\pics\photo.jpg becomes photo.jpg.
                if (!(s.LastIndexOf(@"\") == -1))
                {
                    s = s.Substring(s.LastIndexOf(@"\") + 1);
                }
                // A posted slot with an empty name stops the whole upload with a "No file to
                // upload" error.
                if (!(String.IsNullOrEmpty(s)))
                {
                    int iPosX = s.LastIndexOf(".");
                    // A name with no dot is skipped silently: no message is set and the loop moves
                    // on to the next file.
                    if (!(iPosX == -1))
                    {
                        // The extension runs from the last dot, so "site.plan.tif" gives ".tif".
                        System.String sExt = s.Substring(iPosX);
                        if (sExt == ".png" || sExt == ".gif" || sExt == ".jpg" || sExt == ".jpeg" || sExt == ".bmp" || sExt == ".tif")
                        {
                            long fsize = o.ContentLength;
                            // ContentLength is in bytes and is compared with the configured limit.
                            // Anything strictly larger is rejected, and both the limit and the
                            // actual size are shown in the message.
                            if (o.ContentLength > AppConfig.Value.Image.MaxUploadSize)
                            {
                                model.Message = new PageHeaderMessageVM()
                                {
                                    Type = PageHeaderMessageType.Error,
                                    Message = "File size is too big, max upload size " + AppConfig.Value.Image.MaxUploadSize + ", your size is " + fsize
                                };
                                return model;
                            }

                            // A caller-supplied name replaces the uploaded name for every file in
                            // the request, and that name is not checked for an extension.
                            if (!String.IsNullOrEmpty(upload.FileName))
                            {
                                s = upload.FileName;
                            }

                            // A positive return from AddImage counts as success. Zero or less
                            // leaves model.Message as it was, so no error is reported for this
                            // file.
                            int intId = FenbeNia.ImageHelper.AddImage(s, upload.Description, model.LookupId, (FileUpload)null, (byte[])null, model.Type, upload.UploadFormat, upload.Percentage, user, (string)null, o, upload.PinToAddress, upload.PinToAccount, upload.Internal, dc, dcImage);

                            if (intId > 0)
                            {
                                model.Message = new PageHeaderMessageVM()
                                {
                                    Type = PageHeaderMessageType.Success,
                                    Message = "Image " + o.FileName + " has been uploaded"
                                };
                            }
                        }
                        else
                        {
                            model.Message = new PageHeaderMessageVM()
                            {
                                Type = PageHeaderMessageType.Error,
                                Message = "Image in wrong format to upload"
                            };
                            return model;
                        }
                    }
                }
                else
                {
                    model.Message = new PageHeaderMessageVM()
                    {
                        Type = PageHeaderMessageType.Error,
                        Message = "No file to upload"
                    };
                    return model;
                }
            }

            return model;
        }

        /// <summary>
        /// Sends one stored image by email to model.Email.EmailTo, which the messages treat as a
        /// semicolon-separated list. An empty Id returns a blank message. An Id with no matching
        /// image returns the message unchanged, and nothing is sent.
        /// </summary>
        public static PageHeaderMessageVM EmailImage(ImagesVM model, string user, all.ZalroniaDataContext dc, images.ZalroniaStoreDataContext dcImage)
        {
            PageHeaderMessageVM vm = new PageHeaderMessageVM();

            // The image name is added after two HTML line breaks at the end of the user's body
            // text.
            string body = model.Email.Body + "<br/><br/>Filename: " + model.Email.ImageName;

            if (model.Email.Id != "")
            {
                if (!String.IsNullOrEmpty(model.Email.EmailTo))
                {
                    // Id is held as a string and parsed here. A non-numeric Id makes
                    // Convert.ToInt32 throw a FormatException, and that exception is not caught.
                    int imageId = System.Convert.ToInt32(model.Email.Id);
                    images.Image image = dcImage.Images.SingleOrDefault(a => a.Id == imageId);
                    if (image != null)
                    {
                        byte[] imgData = image.ImageData;
                        // The attachment is always named Image.png, whatever format the stored
                        // bytes are in.
                        MemoryStream worksheetStream = new MemoryStream(imgData);

                        MailHelper.EmailParameters parameters = new MailHelper.EmailParameters
                        {
                            Type = EmailType.Customer,
                            User = user,
                            ToAddressString = model.Email.EmailTo,
                            LogMailSend = true,
                            MailMessage = new MailMessage()
                            {
                                Subject = "Image Attached",
                                Body = body,
                                Priority = MailPriority.Normal
                            }
                        };

                        MailHelper.EmailAcknowlegment acknowledgment = MailHelper.SendMail(parameters,
                            MailHelper.GetEmailSettings(dc), worksheetStream, "Image.png", dc);

                        if (acknowledgment.Sent)
                        {
                            // On success the message keeps its default type and lists each
                            // recipient, splitting the address string on ';'.
                            vm.Message = String.Format("Message sent to<br/><br/>{0}", StringHelper.ConvertToHtmlList(model.Email.EmailTo, ';'));
                        }
                        else
                        {
                            vm.Type = PageHeaderMessageType.Error;
                            // The failure reason returned by MailHelper is shown after the
                            // recipient list.
                            vm.Message = String.Format("Failed to send email to<br/><br/>{0}<br/><br/>{1}", StringHelper.ConvertToHtmlList(model.Email.EmailTo, ';'), acknowledgment.FailedMessage);
                        }
                    }
                }
                else
                {
                    vm.Type = PageHeaderMessageType.Error;
                    vm.Message = string.Format("You need to provide an email address");
                }
            }
            
            return vm;
        }
    }
}
