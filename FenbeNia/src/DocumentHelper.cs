/*
 * Stores, versions, lists, copies, emails and converts documents kept as byte rows in a document
 * data context, keyed by a lookup id plus a store type and an optional target type. Every add
 * passes through the long AddDocument overload, which sets the content type from the file
 * extension and saves the row, then may push it to the web portal and, for supplier documents,
 * send a supplier update to SmartWaste. The upload overload only gathers the bytes and picks the
 * next version number. Deleting sets a flag and repeats the same portal and SmartWaste follow-ups.
 * Listing methods collapse versions by grouping on name, content type, slash-normalised path,
 * lookup id and type, and the copy helpers re-add source rows under a new lookup id.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Text;
using System.Net.Mail;
using System.Reflection;
using System.Xml.Serialization;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Collections.Generic;

using LumenWorks.Framework.IO.Csv;

using Zalronia.DataBase;
using ExtensionMethods = Zalronia.Core.ExtensionMethods;

using ZalroniaStoreDatabase;
using FenbeNia.External.WebPortal;
using log4net;
using System.Web.Security;
using System.Net.Http;
using Zalronia.Core;
using System.Web.Services;
using FenbeNia.SmartWaste;
using System.ComponentModel;
using System.Net.Mime;

namespace FenbeNia
{
  public class DocumentHelper
  {
    /// <summary>
    /// Flat carrier for one stored document's name, content type and raw bytes, as returned by
    /// GetDocumentData.
    /// </summary>
    public class DocumentData
    {
      public string Name { get; set; }
      public string ContentType { get; set; }
      public Byte[] Data { get; set; }
    }

    /// <summary>
    /// Display row for document grids, filled by the GetDocuments projections; several string
    /// members hold ready-made HTML fragments or CSS display values rather than data.
    /// </summary>
    public class DocumentItem
    {
      public long Id { get; set; }
      public string Filename { get; set; }
      public string Name { get; set; }
      public string Description { get; set; }
      public string Created { get; set; }
      public string CreatedDate { get; set; }
      public string CreatedBy { get; set; }
      public string ContentType { get; set; }
      public string ContentTypeValue { get; set; }
      /// <summary>
      /// Builds a Font Awesome icon tag whose alt and title repeat the content type; any type not
      /// listed, including null and the tab-separated type that AddDocument can store, yields an
      /// empty string so no icon is drawn.
      /// </summary>
      public string ContentTypeIcon
      {
        get
        {
          switch (ContentTypeValue)
          {
            case "text/csv":
              return string.Format("<i class='fa fa-file-code-o' aria-hidden='true' alt='{0}' title='{0}'></i>", ContentTypeValue);
            case "text/plain":
              return string.Format("<i class='fa fa-file-text-o' aria-hidden='true' alt='{0}' title='{0}'></i>", ContentTypeValue);
            case "application/pdf":
              return string.Format("<i class='fa fa-file-pdf-o' aria-hidden='true' alt='{0}' title='{0}'></i>", ContentTypeValue);
            case "application/msword":
              return string.Format("<i class='fa fa-file-word-o' aria-hidden='true' alt='{0}' title='{0}'></i>", ContentTypeValue);
            case "application/vnd.ms-excel":
            case "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet":
              return string.Format("<i class='fa fa-file-excel-o' aria-hidden='true' alt='{0}' title='{0}'></i>", ContentTypeValue);
            case "application/vnd.ms-outlook":
              return string.Format("<i class='fa fa-envelope-o' aria-hidden='true' alt='{0}' title='{0}'></i>", ContentTypeValue);
            default:
              return "";
          }
        }
      }
      public long? Size { get; set; }
      public string LookupId { get; set; }
      public int? Type { get; set; }
      public int Version { get; set; }
      public bool UploadedViaPortal { get; set; }
      public string FPUrl { get; set; }
      /// <summary>
      /// Turns the stored integer type into the StoreType name by parsing its numeric text, so a
      /// value of 1 shows as the enum member for that number; a missing type gives an empty string.
      /// </summary>
      public string TypeString
      {
        get
        {
          if (Type.HasValue)
          {
            //1 = Account
            //2 = Address
            //3 = Global
            return ((StoreType)StoreType.Parse(typeof(StoreType), Type.ToString(), true)).ToString();
          }
          else
          {
            return "";
          }
        }
      }
      /// <summary>
      /// Human-readable size using powers of 1024: for 1536 bytes, log base 1024 is about 1.06, so
      /// the order is 1 and 1536 / 1024 = 1.5 gives "1.5 KB"; null or zero gives "0B".
      /// </summary>
      public string FileSize
      {
        get
        {
          string[] sizes = { "B", "KB", "MB", "GB" };
          if (Size == null || Size == 0) return "0" + sizes[0];

          // The logarithm needs a positive value, so the absolute size is used here and the
          // original sign is multiplied back in when formatting.
          long bytes = Math.Abs(Size.GetValueOrDefault());
          if (bytes == 0) return "0B";

          var order = (int)Math.Floor(Math.Log(bytes, 1024));
          var readable = Math.Round(bytes / Math.Pow(1024, order), 1);

          return string.Format("{0} {1}", (Math.Sign(Size.GetValueOrDefault()) * readable).ToString(), sizes[order]);
        }
      }
      /// <summary>
      /// True only when a type is present and equals the Global store type.
      /// </summary>
      public bool IsGlobal { get { if (Type.HasValue && Type.Value == (int)StoreType.Global) { return true; } return false; } }
      public bool SendToPortal { get; set; }
      /// <summary>
      /// Holds the HTML checked attribute when SendToPortal is set, ready to drop into a checkbox
      /// tag; STSWString does the same for SendToSmartWaste.
      /// </summary>
      public string STPString { get; set; }
      public bool SendToSmartWaste { get; set; }
      public string STSWString { get; set; }
      public string VirtualPath { get; set; }
      public string ShowDelete { get; set; }
      public string ShowSTP { get; set; }
      public string Target { get; set; }
    }

    /// <summary>
    /// Upload entry point: takes the file name, size and bytes from the FileUpload when one is
    /// given, otherwise from otherDataSource, then saves the result as the next version of the same
    /// document.
    /// </summary>
    public static long AddDocument(string name, string description, string lookupId, StoreType _type, string virtualPath, bool sendToPortal, bool sendToSmartWaste, FileUpload fup,
      byte[] otherDataSource, bool sendNotificationEmail, DocumentTargetType targetType, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      string fileName = name;
      long size = 0;
      Byte[] imageData = null;
      if (fup != null)
      {
        fileName = fup.FileName;
        size = fup.FileContent.Length;
        // A FileUpload without a file still sets the file name and size, but leaves the data null.
        if (fup.HasFile)
        {
          imageData = fup.FileBytes;
        }
      }
      else
      {
        if (otherDataSource != null)
        {
          size = otherDataSource.Length;
          imageData = otherDataSource;
        }
      }

      // Versions are counted per name, path (compared case-insensitively), type and lookup id, so
      // the same name under another path or lookup starts its own sequence.
      IQueryable<int> q = from f in dcDocument.Documents
                          where f.Name == name && f.VirtualPath.ToLower() == virtualPath.ToLower()
                            && f.Type == (int)_type && f.LookupId == lookupId
                          select f.Version;
      // With no earlier rows the version stays 0 and the new row is saved as version 1; with
      // versions 1 to 3 present it is saved as 4.
      int version = 0;
      if (q != null && q.Any())
        version = q.Max();

      return AddDocument(name, description, lookupId, _type, virtualPath, sendToPortal, sendToSmartWaste, fileName, size, imageData, user, false, 0, version + 1, sendNotificationEmail, targetType, dc, dcDocument);
    }

    /// <summary>
    /// Writes one new document row and returns its Id; all other add and copy paths end here, so
    /// the portal and SmartWaste follow-ups run for every added document.
    /// </summary>
    public static long AddDocument(string name, string description, string lookupId, StoreType _type, string virtualPath, bool sendToPortal, bool sendToSmartWaste, string filename,
      long size, byte[] data, string user, bool uploadedViaPortal, int portalFileId, int version, bool sendNotificationEmail, DocumentTargetType targetType,
      ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      Document doc = new Document();
      doc.Filenname = filename;
      doc.Name = name;
      doc.Description = description;
      doc.Created = DateTime.Now;
      doc.CreatedBy = user;
      doc.LookupId = lookupId;
      doc.Type = (int)_type;
      doc.VirtualPath = virtualPath;
      doc.SendToPortal = sendToPortal;
      doc.UploadedViaPortal = uploadedViaPortal;
      doc.Version = version;
      doc.PortalId = portalFileId;
      doc.Target = (int)targetType;
      doc.SendToSmartWaste = sendToSmartWaste;

      // Only the listed extensions set a content type here; any other extension leaves ContentType
      // unassigned by this method, and the grid shows no icon for it. Both .doc and .docx map to
      // the older Word type.
      switch (Path.GetExtension(doc.Filenname).ToLower()) // read the file extension from the path
      {
        case ".pdf":
          doc.ContentType = "application/pdf"; break;
        case ".doc":
        case ".docx":
          doc.ContentType = "application/msword"; break;
        case ".xls":
          doc.ContentType = "application/vnd.ms-excel"; break;
        case ".xlsx":
          doc.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"; break;
        case ".csv":
          doc.ContentType = "text/csv"; break;
        case ".tsv":
          doc.ContentType = "text/tab-separated-values"; break;
        case ".txt":
          doc.ContentType = "text/plain"; break;
        case ".msg":
          doc.ContentType = "application/vnd.ms-outlook"; break;
      }
      doc.Size = size;
      doc.Data = data;

      dcDocument.Documents.InsertOnSubmit(doc);
      // The row is submitted before the portal and SmartWaste calls so those calls see a saved
      // document and the returned Id is the stored one.
      dcDocument.SubmitChanges();

      // The portal push needs the webportalenabled setting and ShouldSendToPortal, which also
      // refuses files that came in through the portal.
      if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && ShouldSendToPortal(doc, dc))
      {
        WebPortalHelper.SendFile(doc, sendNotificationEmail, user, dc);
      }

      // SmartWaste is told about supplier documents only when sendToSmartWaste is set, SmartWaste
      // is enabled, and smartwaste_sendtoportal is off; the update is skipped if the lookup id is
      // not an integer.
      if (sendToSmartWaste && _type == StoreType.Supplier && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_enabled", dc), false) && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false))
      {
        int? supId = ExtensionMethods.ToNullInt32(lookupId);
        if (supId.HasValue)
        {
          SmartWasteHelper.Send_SupplierUpdateToSmartWaste(supId.Value, user, dc, dcDocument);
        }
      }

      return doc.Id;
    }

    /// <summary>
    /// Soft delete: the row stays in the table with Deleted set and audit fields updated, and every
    /// query here filters on Deleted. Returns true even when no row has that id, and false only
    /// when an exception is thrown.
    /// </summary>
    public static bool DeleteDocument(int id, string LastModifiedBy, ZalroniaStoreDataContext sdc, ZalroniaDataContext dc)
    {
      try
      {
        Document doc = sdc.Documents.FirstOrDefault(x => x.Id == id);
        if (doc != null)
        {
          doc.Deleted = true;
          doc.LastModifiedBy = LastModifiedBy;
          doc.LastModified = DateTime.Now;
          sdc.SubmitChanges();

          // The portal check here reads AppConfig, while AddDocument reads the webportalenabled
          // setting from the database.
          if (AppConfig.Value.WebPortalEnabled) WebPortalHelper.DeleteFile(id, LastModifiedBy, dc);

          // The same SmartWaste conditions as AddDocument, but using the flag stored on the row,
          // so a supplier's SmartWaste copy is refreshed after one of its documents is removed.
          if (doc.SendToSmartWaste && doc.Type == (int)StoreType.Supplier && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_enabled", dc), false) && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false))
          {
            int? supId = ExtensionMethods.ToNullInt32(doc.LookupId);
            if (supId.HasValue)
            {
              SmartWasteHelper.Send_SupplierUpdateToSmartWaste(supId.Value, LastModifiedBy, dc, sdc);
            }
          }
        }
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Inverts the stored SendToPortal flag and then acts on the new value: set means the file is
    /// sent to the portal, cleared means the portal copy is deleted. Unknown ids do nothing.
    /// </summary>
    public static void ToggleSendToPortal(int id, bool send, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext sdc)
    {
      Document doc = sdc.Documents.FirstOrDefault(d => d.Id == id);
      if (doc != null)
      {
        doc.SendToPortal = !doc.SendToPortal;
        sdc.SubmitChanges();

        if (doc.SendToPortal)
        {
          WebPortalHelper.SendFile(doc, false, user, dc);
        }
        else
        {
          WebPortalHelper.DeleteFile(id, user, dc);
        }
      }
    }

    /// <summary>
    /// Inverts the stored SendToSmartWaste flag; for supplier documents the supplier update is sent
    /// whichever way the flag went, under the same setting checks as AddDocument.
    /// </summary>
    public static void ToggleSendToSmartWaste(int id, bool send, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext sdc)
    {
      Document doc = sdc.Documents.FirstOrDefault(d => d.Id == id);
      if (doc != null)
      {
        doc.SendToSmartWaste = !doc.SendToSmartWaste;
        sdc.SubmitChanges();

        if (doc.Type == (int)StoreType.Supplier && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_enabled", dc), false) && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), false))
        {
          int? supId = ExtensionMethods.ToNullInt32(doc.LookupId);
          if (supId.HasValue)
          {
            SmartWasteHelper.Send_SupplierUpdateToSmartWaste(supId.Value, user, dc, sdc);
          }
        }
      }
    }

    /// <summary>
    /// Counts documents for one lookup and type with versions collapsed: rows that agree on name,
    /// content type, path, lookup id and type count once.
    /// </summary>
    public static string GetDocumentCount(string lookupId, StoreType _type, ZalroniaStoreDataContext dc)
    {
      // The stored lookup id is trimmed before comparison, but the argument is not.
      IQueryable<Document> q = dc.Documents.Where(a => a.Deleted == false && a.Type == (int)_type && a.LookupId.Trim() == lookupId);

      var r = from i in q
              group i by new
              {
                i.Name,
                i.ContentType,
                Replace = (i.VirtualPath ?? "").Replace("/", @"\"),
                i.LookupId,
                i.Type
              } into d
              select new
              {
                d.Key.Name,
                d.Key.ContentType,
                d.Key.Replace,
                d.Key.LookupId,
                d.Key.Type
              };

      return r.Count().ToString();
    }

    /// <summary>
    /// Returns null when no row has this id.
    /// </summary>
    public static string GetDocumentNameForId(long id, ZalroniaStoreDataContext dc)
    {
      return dc.Documents.Where(a => a.Id == id).Select(a => a.Name).FirstOrDefault();
    }

    /// <summary>
    /// Copies every live document of one lookup and type to another, optionally only those at
    /// virtualPath; each copy is a fresh add, so it gets its own version number under the new
    /// lookup.
    /// </summary>
    public static void CopyDocuments(string lookupId, StoreType storeType, string newLookupId, StoreType newStoreType, string virtualPath,
      bool sendToPortal, bool sendToSmartWaste, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      var q = dcDocument.Documents.Where(i => i.LookupId != null && i.LookupId == lookupId && i.Type.Value == (int)storeType && i.Deleted == false);

      if (!string.IsNullOrEmpty(virtualPath))
      {
        q = q.Where(i => i.VirtualPath != null && i.VirtualPath == virtualPath);
      }

      // Selecting whole rows and then calling Distinct removes nothing beyond what the filter
      // already returns.
      q = q.Select(i => i).Distinct();

      foreach (var file in q)
      {
        // The source's Filenname is passed as the new document's name, and the copy takes the
        // virtualPath argument rather than the source row's path.
        long newId = DocumentHelper.AddDocument(file.Filenname, file.Description, newLookupId, newStoreType, virtualPath, sendToPortal, sendToSmartWaste, null, file.Data,
          false, (DocumentTargetType)file.Target, user, dc, dcDocument);
        if (sendToPortal)
        {
          WebPortalHelper.SendFile(dcDocument.Documents.First(i => i.Id == newId), false, user, dc);
          // Two log entries are written per copy when sending to the portal: this one for the send
          // and the one below for the copy itself.
          LoggedDataHelper.Log(LogAction.Send, string.Format("{0} Id {1} document sent to portal, virtual path {2}", newStoreType.ToString(), newLookupId, virtualPath), null, null, newLookupId, LogType.Image, dc, true);
        }
        LoggedDataHelper.Log(LogAction.Add, string.Format("Document copied from {0} Id {1} to {2} Id {3}", storeType.ToString(), lookupId, newStoreType.ToString(), newLookupId), null, null, newLookupId, LogType.Image, dc, true);
      }
    }

    /// <summary>
    /// Copies one document by id to a new lookup and store type; does nothing when the id is not
    /// found.
    /// </summary>
    public static void CopyDocument(long currentId, string newLookupId, StoreType newStoreType, string virtualPath, bool sendToPortal, bool sendToSmartWaste, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      var d = dcDocument.Documents.FirstOrDefault(i => i.Id == currentId);
      if (d != null)
      {
        long newId = DocumentHelper.AddDocument(d.Filenname, d.Description, newLookupId, newStoreType, virtualPath, sendToPortal, sendToSmartWaste, null, d.Data,
          false, (DocumentTargetType)d.Target, user, dc, dcDocument);
        if (sendToPortal)
        {
          WebPortalHelper.SendFile(dcDocument.Documents.First(i => i.Id == newId), false, user, dc);
          LoggedDataHelper.Log(LogAction.Send, string.Format("{0} Id {1} document sent to portal, virtual path {2}", newStoreType.ToString(), newLookupId, virtualPath), null, null, newLookupId, LogType.Image, dc, true);
        }
        // The source type is logged as its stored number, not the enum name used for the target.
        LoggedDataHelper.Log(LogAction.Add, string.Format("Document copied from {0} Id {1} to {2} Id {3}", d.Type, d.LookupId, newStoreType.ToString(), newLookupId), null, null, newLookupId, LogType.Image, dc, true);
      }
    }


    /// <summary>
    /// Counts grouped documents for a lookup and type, optionally narrowed by the SmartWaste flag.
    /// </summary>
    public static int GetDocumentCount(string LookupId, StoreType DocumentType, bool excludeGlobalWithTarget, bool? sendToSmartWaste, ZalroniaStoreDataContext dcImage)
    {
      // Rows with a null LookupId pass the first test whatever their type. When DocumentType is
      // Global and excludeGlobalWithTarget is false, global rows with no target are also counted;
      // in every other case the second test adds nothing.
      IQueryable<Document> q = dcImage.Documents.Where(i => i.Deleted == false
        && ((i.LookupId != null ? i.LookupId == LookupId && i.Type.Value == (int)DocumentType : true) || (!excludeGlobalWithTarget && (int)DocumentType == (int)StoreType.Global ? i.Type.Value == (int)StoreType.Global && i.Target == (int)DocumentTargetType.None : false)));

      if (sendToSmartWaste.HasValue)
      {
        q = q.Where(d => d.SendToSmartWaste == sendToSmartWaste);
      }

      var r = from i in q
              group i by new
              {
                i.Name,
                i.ContentType,
                Replace = (i.VirtualPath ?? "").Replace("/", @"\"),
                i.LookupId,
                i.Type
              } into d
              select new
              {
                d.Key.Name,
                d.Key.ContentType,
                d.Key.Replace,
                d.Key.LookupId,
                d.Key.Type
              };

      return r.Count();
    }

    /// <summary>
    /// Lists documents for a lookup and type plus global documents, showing only the newest version
    /// of each group, sorted by name.
    /// </summary>
    public static List<DocumentItem> GetDocuments(string LookupId, StoreType DocumentType, bool excludeGlobalWithTarget, bool? sendToSmartWaste, ZalroniaStoreDataContext dcImage)
    {
      // A blank lookup id makes the first test true for every live row, so the list is not
      // narrowed to one lookup.
      bool hasLookupId = !string.IsNullOrWhiteSpace(LookupId);
      // Untargeted globals only are shown when exclusion is asked for while listing a non-global
      // type; listing Global itself, or not excluding, brings in every global row.
      bool excludeGlobalWhenNoTarget = excludeGlobalWithTarget && DocumentType != StoreType.Global;
      IQueryable<Document> q = dcImage.Documents.Where(i => i.Deleted == false
       && ((hasLookupId ? i.LookupId == LookupId && i.Type.Value == (int)DocumentType : true) || (excludeGlobalWhenNoTarget ? i.Type.Value == (int)StoreType.Global && i.Target == (int)DocumentTargetType.None : i.Type.Value == (int)StoreType.Global)));

      if (sendToSmartWaste.HasValue)
      {
        q = q.Where(d => d.SendToSmartWaste == sendToSmartWaste);
      }

      IQueryable<DocumentItem> q2 =
        from i in q
        group i by new
        {
          // Quote documents are grouped by their own Id, so every quote version is listed
          // separately; other types use 0 here and collapse to one row per name and path.
          Id = i.Type == (int)StoreType.Quote ? i.Id : 0L,
          i.Name,
          i.ContentType,
          VirtualPath = (i.VirtualPath ?? "").Replace("/", @"\"),
          i.LookupId,
          i.Type
        } into d
        select d.OrderByDescending(v => v.Version).Select(i => new DocumentItem
        {
          Id = i.Id,
          Filename = i.Filenname,
          Name = d.Key.Name,
          Description = i.Description,
          Created = i.Created.HasValue ? i.Created.Value.ToString() : "",
          CreatedDate = i.Created.HasValue ? i.Created.Value.ToShortDateString() : "",
          CreatedBy = i.CreatedBy,
          ContentType = d.Key.ContentType,
          ContentTypeValue = d.Key.ContentType,
          Size = i.Size,
          LookupId = d.Key.LookupId,
          Type = i.Type,
          SendToPortal = i.SendToPortal,
          STPString = i.SendToPortal ? "checked=\"checked\"" : "",
          VirtualPath = d.Key.VirtualPath,
          Version = i.Version,
          UploadedViaPortal = i.UploadedViaPortal,
          FPUrl = string.Format("~/images/ticks/{0}.png", i.UploadedViaPortal),
          ShowDelete = (d.Key.Type != (int)StoreType.Global)
            ? "inline-block"
            : (d.Key.Type == (int)DocumentType ? "inline-block" : "none"),
          ShowSTP = (d.Key.Type == (int)StoreType.Account || d.Key.Type == (int)StoreType.Address || d.Key.Type == (int)StoreType.Supplier || d.Key.Type == (int)StoreType.Global)
            ? "inline-block"
            : "none",
          Target = DocumentHelper.ConvertTargetType((DocumentTargetType)i.Target),
          SendToSmartWaste = i.SendToSmartWaste,
          STSWString = i.SendToSmartWaste ? "checked=\"checked\"" : "",
        }).FirstOrDefault();

      return q2.OrderBy(a => a.Name).ToList();
    }

    /// <summary>
    /// Lists every live version of the documents for one lookup and type, with no grouping and no
    /// global rows. CreatedDate and the SmartWaste members are left unset.
    /// </summary>
    public static List<DocumentItem> GetDocumentsNotGroupedExcludesGlobal(string LookupId, StoreType targetType, ZalroniaStoreDataContext dcDocument)
    {
      List<DocumentItem> q2 = (from i in dcDocument.Documents.Where(i => i.Deleted == false && i.LookupId == LookupId && i.Type.Value == (int)targetType)
                               select new DocumentItem
                               {
                                 Id = i.Id,
                                 Filename = i.Filenname,
                                 Name = i.Name,
                                 Description = i.Description,
                                 Created = i.Created.HasValue ? i.Created.Value.ToString() : "",
                                 CreatedBy = i.CreatedBy,
                                 ContentType = i.ContentType,
                                 ContentTypeValue = i.ContentType,
                                 Size = i.Size,
                                 LookupId = i.LookupId,
                                 Type = i.Type,
                                 SendToPortal = i.SendToPortal,
                                 STPString = i.SendToPortal ? "checked=\"checked\"" : "",
                                 VirtualPath = i.VirtualPath,
                                 Version = i.Version,
                                 UploadedViaPortal = i.UploadedViaPortal,
                                 FPUrl = string.Format("~/images/ticks/{0}.png", i.UploadedViaPortal),
                                 ShowDelete = (i.Type != (int)StoreType.Global)
                                   ? "inline-block"
                                   : (i.Type == (int)targetType ? "inline-block" : "none"),
                                 ShowSTP = (i.Type == (int)StoreType.Account || i.Type == (int)StoreType.Address || i.Type == (int)StoreType.Supplier || i.Type == (int)StoreType.Global)
                                    ? "inline-block"
                                    : "none",
                                 Target = DocumentHelper.ConvertTargetType((DocumentTargetType)i.Target)
                               }).ToList();

      return q2;
    }

    /// <summary>
    /// Decides whether a newly saved document goes to the portal: it must be flagged for the portal
    /// and must not have come from the portal, which would send it back.
    /// </summary>
    private static bool ShouldSendToPortal(Document document, ZalroniaDataContext dc)
    {
      if (!document.SendToPortal || document.UploadedViaPortal) return false;

      int id = 0;
      // A lookup id that is not a number leaves id at 0, and the account or supplier lookup below
      // decides the result for that id.
      int.TryParse(document.LookupId, out id);
      switch (document.Type)
      {
        case (int)StoreType.Account:
          Account acc = AccountHelper.GetAccountFromAccountId(id, dc);
          if (acc == null)
          {
            return false;
          }
          return acc.WebEnabled;
        // Address documents follow the web setting of the account that owns the address.
        case (int)StoreType.Address:
          Account addressAccount = AccountHelper.GetAccountFromAddressId(id, dc);
          if (addressAccount == null)
          {
            return false;
          }
          return addressAccount.WebEnabled;
        // Suppliers need only exist; there is no web-enabled check for them.
        case (int)StoreType.Supplier:
          Supplier sup = SupplierHelper.GetSupplierFromId(id, dc);
          if (sup == null)
          {
            return false;
          }
          return true;
        case (int)StoreType.Global:
          return true;
      }
      // Any other store type, such as Quote, is never sent.
      return false;
    }

    /// <summary>
    /// Emails one live document as an attachment; returns null when the id is missing or the row is
    /// deleted, otherwise the acknowledgment from MailHelper.
    /// </summary>
    public static MailHelper.EmailAcknowlegment EmailDocument(long documentId, string body, string emailTo, string emailCc, string subject, string user, ZalroniaStoreDataContext sdc, ZalroniaDataContext dc)
    {
      Document document = new Document();

      document = sdc.Documents.FirstOrDefault(d => d.Deleted == false && d.Id == documentId);
      if (document != null)
      {
        return SendDocument(document, body, emailTo, emailCc, subject, user, dc);
      }
      else return null;
    }

    /// <summary>
    /// Wraps the stored bytes in a memory stream and sends them as a plain-text, logged email whose
    /// attachment name is the document's Filenname.
    /// </summary>
    private static MailHelper.EmailAcknowlegment SendDocument(Document doc, string body, string emailto, string emailCc, string subject, string user, ZalroniaDataContext dc)
    {
      MemoryStream docMemStream = new MemoryStream(doc.Data);

      MailHelper.EmailParameters emailParams = new MailHelper.EmailParameters() { Type = EmailType.Plain, User = user, ToAddressString = emailto, CCAddressString = emailCc, LogMailSend = true, MailMessage = new MailMessage() { Subject = subject, Body = body, Priority = MailPriority.Normal } };
      return MailHelper.SendMail(emailParams, MailHelper.GetEmailSettings(dc), docMemStream, doc.Filenname, dc);
    }

    /// <summary>
    /// Returns the first live document for a lookup and type, with no ordering, so when several
    /// versions exist any one of them may come back; null when none exist.
    /// </summary>
    public static DocumentData GetDocumentData(string lookUpId, StoreType type, ZalroniaStoreDataContext sdc)
    {
      return sdc.Documents.Where(x => x.LookupId == lookUpId && x.Type == (int)type && x.Deleted == false).Select(x => new DocumentData
      {
        Name = x.Name,
        ContentType = x.ContentType,
        Data = x.Data
      }).FirstOrDefault();
    }


    /// <summary>
    /// Hashes a file under the web application's virtual path with MD5 and returns it as 32
    /// lowercase hex characters, two per byte.
    /// </summary>
    public static string GetMD5HashFromFile(string fileName, HttpContext context)
    {
      FileStream file = new FileStream(context.Server.MapPath(fileName), FileMode.Open, FileAccess.Read);
      MD5 md5 = new MD5CryptoServiceProvider();
      byte[] retVal = md5.ComputeHash(file);
      file.Close();

      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < retVal.Length; i++)
      {
        sb.Append(retVal[i].ToString("x2"));
      }
      return sb.ToString();
    }

    /// <summary>
    /// Converts a Word document to PDF by automating Word: opens inputFile, exports it
    /// print-optimised without bookmarks, closes it without saving and quits Word. Any exception
    /// returns false.
    /// </summary>
    public static bool ConvertDocument(string inputFile, string outputFile)
    {
      try
      {
        var app = new Microsoft.Office.Interop.Word.Application();

        Microsoft.Office.Interop.Word.Documents docs = app.Documents;
        Microsoft.Office.Interop.Word.Document doc;
        object value = inputFile;
        object miss = System.Reflection.Missing.Value;

        doc = docs.Open(ref value, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss);

        doc.ExportAsFixedFormat(outputFile, Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF, false, Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint,
          Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument, 1, 1, Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent, false, true,
          Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks, true, true, false);
        object saveOptions = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
        object originalFormat = Microsoft.Office.Interop.Word.WdOriginalFormat.wdOriginalDocumentFormat;
        object routeDocument = false;
        doc.Close(ref saveOptions, ref originalFormat, ref routeDocument);
        miss = System.Reflection.Missing.Value;
        app.Quit(ref miss, ref miss, ref miss);

        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Maps the numeric text "0" to "4" to a target type; null, empty or any other text gives None.
    /// </summary>
    public static DocumentTargetType ConvertTargetType(string value)
    {
      if (string.IsNullOrEmpty(value))
      {
        return DocumentTargetType.None;
      }
      switch (value)
      {
        case "0":
          return DocumentTargetType.None;
        case "1":
          return DocumentTargetType.Address;
        case "2":
          return DocumentTargetType.Account;
        case "3":
          return DocumentTargetType.EmailJobCreation;
        case "4":
          return DocumentTargetType.Order;
      }
      return DocumentTargetType.None;
    }

    /// <summary>
    /// Gives the display label for a target type, used for the Target column of the grids; unknown
    /// values show "None".
    /// </summary>
    public static string ConvertTargetType(DocumentTargetType value)
    {
      switch ((int)value)
      {
        case (int)DocumentTargetType.None:
          return "None";
        case (int)DocumentTargetType.Address:
          return "Address";
        case (int)DocumentTargetType.Order:
          return "Order";
        case (int)DocumentTargetType.Account:
          return "Account";
        case (int)DocumentTargetType.EmailJobCreation:
          return "Email Job Creation";
      }
      return "None";
    }

    /// <summary>
    /// Copies every live global document with the given target to an address, skipping names that
    /// address already has, so calling it again adds no duplicates.
    /// </summary>
    public static void CopyAddressDocumentFromGlobal(DocumentTargetType targetType, int toAddressId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      var q = dcDocument.Documents.Where(a => a.Deleted == false && a.Type == (int)StoreType.Global && a.Target == (int)targetType);
      foreach (var doc in q)
      {
        if (!DocumentExists(toAddressId.ToString(), doc.Name, StoreType.Address, dcDocument))
        {
          CopyDocument(doc.Id, toAddressId.ToString(), StoreType.Address, doc.VirtualPath, doc.SendToPortal, doc.SendToSmartWaste, user, dc, dcDocument);
        }
      }
    }

    /// <summary>
    /// Same as the global copy, but the source is one supplier's documents with the given target.
    /// </summary>
    public static void CopyAddressDocumentFromSupplier(DocumentTargetType targetType, int fromSupplier, int toAddressId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      var q = dcDocument.Documents.Where(a => a.Deleted == false && a.Type == (int)StoreType.Supplier && a.LookupId == fromSupplier.ToString() && a.Target == (int)targetType);
      foreach (var doc in q)
      {
        if (!DocumentExists(toAddressId.ToString(), doc.Name, StoreType.Address, dcDocument))
        {
          CopyDocument(doc.Id, toAddressId.ToString(), StoreType.Address, doc.VirtualPath, doc.SendToPortal, doc.SendToSmartWaste, user, dc, dcDocument);
        }
      }
    }

    /// <summary>
    /// Same copy pattern, taking the documents of one quote with the given target and copying them
    /// to an address.
    /// </summary>
    public static void CopyAddressDocumentFromQuote(DocumentTargetType targetType, int quoteId, int toAddressId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      var q = dcDocument.Documents.Where(a => a.Deleted == false && a.Type == (int)StoreType.Quote && a.LookupId == quoteId.ToString() && a.Target == (int)targetType);
      foreach (var doc in q)
      {
        if (!DocumentExists(toAddressId.ToString(), doc.Name, StoreType.Address, dcDocument))
        {
          CopyDocument(doc.Id, toAddressId.ToString(), StoreType.Address, doc.VirtualPath, doc.SendToPortal, doc.SendToSmartWaste, user, dc, dcDocument);
        }
      }
    }

    /// <summary>
    /// Copies a quote's documents with the given target to an order of type toType, skipping names
    /// already present on that order.
    /// </summary>
    public static void CopyOrderDocumentFromQuote(DocumentTargetType targetType, StoreType toType, int quoteId, string toOrderId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      var q = dcDocument.Documents.Where(a => a.Deleted == false && a.Type == (int)StoreType.Quote && a.LookupId == quoteId.ToString() && a.Target == (int)targetType);
      foreach (var doc in q)
      {
        if (!DocumentExists(toOrderId, doc.Name, toType, dcDocument))
        {
          CopyDocument(doc.Id, toOrderId.ToString(), toType, doc.VirtualPath, doc.SendToPortal, doc.SendToSmartWaste, user, dc, dcDocument);
        }
      }
    }
    
    /// <summary>
    /// Builds one attachment per live document of a lookup and type, so every stored version is
    /// attached; the memory streams are left open for the caller.
    /// </summary>
    public static List<MailHelper.EmailAttachment> GetDocumentsForEmail(string lookupId, StoreType targetType, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      List<MailHelper.EmailAttachment> atts = new List<MailHelper.EmailAttachment>();
      var q = dcDocument.Documents.Where(a => a.Deleted == false && a.Type == (int)targetType && a.LookupId == lookupId);
      foreach (var doc in q)
      {
        atts.Add(new MailHelper.EmailAttachment { DataStream = new MemoryStream(doc.Data), Filename = doc.Filenname });
      }

      return atts;
    }

    /// <summary>
    /// Builds one attachment per live global document with the given target, with streams left open
    /// as above.
    /// </summary>
    public static List<MailHelper.EmailAttachment> GetDocumentsForEmail(DocumentTargetType targetType, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
    {
      List<MailHelper.EmailAttachment> atts = new List<MailHelper.EmailAttachment>();
      var q = dcDocument.Documents.Where(a => a.Deleted == false && a.Type == (int)StoreType.Global && a.Target == (int)targetType);
      foreach (var doc in q)
      {
        atts.Add(new MailHelper.EmailAttachment { DataStream = new MemoryStream(doc.Data), Filename = doc.Filenname });
      }

      return atts;
    }

    /// <summary>
    /// True when a live document of this type and lookup already has the name; the copy helpers use
    /// it to avoid adding the same name twice.
    /// </summary>
    public static bool DocumentExists(string lookupId, string name, StoreType type, ZalroniaStoreDataContext dcDocument)
    {
      return dcDocument.Documents.Where(a => a.Deleted == false && a.Type == (int)type && a.LookupId == lookupId && a.Name == name).Any();
    }
  }
}
