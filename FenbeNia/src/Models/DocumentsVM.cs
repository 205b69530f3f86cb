/*
 * View model for a document page, extending BaseVM with optional ids, a store type, a list of
 * document items to show and an UploadData block that holds the fields of an upload form,
 * including the posted file.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using FenbeNia.Models.Modules;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Models
{
    public class DocumentsVM : BaseVM
    {
        public DocumentsVM()
        {
            // Created here so form binding and views can set Upload fields without a null check.
            Upload = new UploadData();
        }

        public UploadData Upload { get; set; }
        public int LookupId { get; set; }
        public int? OrderItemId { get; set; }
        public long? JobId { get; set; }
        public int? ProductId { get; set; }
        public StoreType Type { get; set; }

        /// <summary>
        /// A public field rather than a property, set inline so the list starts empty instead of
        /// null.
        /// </summary>
        public List<DocumentHelper.DocumentItem> DocumentItems = new List<DocumentHelper.DocumentItem>();

        public class UploadData
        {
            public string FileName { get; set; }
            public string Percentage { get; set; }
            public bool Internal { get; set; }
            public bool PinToAddress { get; set; }
            public bool PinToAccount { get; set; }
            public string Description { get; set; }
            public string UploadFormat { get; set; }
            public string VirtualPath { get; set; }
            public HttpPostedFileBase FileUpload { get; set; }
        }
    }
}
