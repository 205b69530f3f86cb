/*
 * View model for an image page: extends BaseVM with the store type and lookup id, flags that allow
 * deleting and emailing images, and nested blocks for an email form and an upload form.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;
using FenbeNia;
using Zalronia.Core;
using FenbeNia.Models.Modules;

namespace FenbeNia.Models
{
    public class ImagesVM : BaseVM
    {
        public ImagesVM()
        {
            Email = new EmailData();
            Upload = new UploadData();
            // Deleting and emailing start enabled; a caller turns them off per page.
            AllowImageDelete = true;
            AllowImageEmail = true;
            // Upload defaults come from AppConfig.Value.Image, so building this model reads
            // configuration.
            Upload.Percentage = FenbeNia.AppConfig.Value.Image.UploadPercentage;
            Upload.UploadFormat = FenbeNia.AppConfig.Value.Image.UploadFormat;
        }

        public EmailData Email { get; set; }
        public UploadData Upload { get; set; }
        public StoreType Type { get; set; }
        public long? LookupId { get; set; }
        public bool AllowImageDelete { get; set; }
        public bool AllowImageEmail { get; set; }

        public class EmailData
        {
            public string Id { get; set; }
            public string ImageName { get; set; }
            public string EmailTo { get; set; }
            public string Body { get; set; }
        }

        /// <summary>
        /// Same fields as DocumentsVM.UploadData minus VirtualPath; the two nested types are
        /// separate and not interchangeable.
        /// </summary>
        public class UploadData
        {
            public string FileName { get; set; }
            public string Percentage { get; set; }
            public bool Internal { get; set; }
            public bool PinToAddress { get; set; }
            public bool PinToAccount { get; set; }
            public string Description { get; set; }
            public string UploadFormat { get; set; }

            public HttpPostedFileBase FileUpload { get; set; }
        }
    }
}
