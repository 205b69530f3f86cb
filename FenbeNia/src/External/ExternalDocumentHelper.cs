/*
 * Turns queued web-portal messages into document operations. Each public method loads one
 * non-deleted ExternalMsg by id from dc and folds its non-deleted key/value items into local
 * variables by lower-cased key. It then calls DocumentHelper to add or delete a document held
 * through dcImage. Any exception raised while doing so is caught and logged with the message's
 * Identifier and Table, so the caller never sees it.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.External
{
    public class ExternalDocumentHelper : ExternalBase
    {
        /// <summary>
        /// Builds the arguments for DocumentHelper.AddDocument from the message items, then passes
        /// the new document id and the portal file id to WebPortalHelper.SendDocumentReceived so
        /// the portal can pair its file with the stored document.
        /// </summary>
        public static void AddDocument(long msgId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // When no message has this id, or it is marked deleted, the method returns without
            // doing or logging anything.
            ExternalMsg r = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

            if (r != null)
            {
                try
                {
                    int portalFileId = 0;
                    string name = "";
                    string user = "";
                    string zalroniaLookupId = "";
                    StoreType storeType = StoreType.DB;
                    string virtualPath = "";
                    string filerName = "";
                    long size = 0;
                    byte[] data = null;
                    // Each "username" item is appended to this prefix, so a username of "abc"
                    // gives "Portal: abc"; with no such item the prefix stays "Portal: ".
                    string prefix = "Portal: ";
                    int version = 1;

                    foreach (ExternalMsgItem i in r.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        // Keys are lower-cased, so "PortalFileId" and "portalfileid" both match.
                        // Unknown keys are ignored, and a repeated key overwrites the earlier
                        // value, except "username", which appends again.
                        switch (i.Key.ToLower())
                        {
                            case "portalfileid":
                                // Convert.ToInt32 throws on non-numeric text; that lands in the
                                // catch below and abandons the whole add.
                                portalFileId = Convert.ToInt32(i.Value);
                                break;
                            case "name":
                                name = i.Value;
                                break;
                            case "username":
                                prefix += i.Value;
                                break;
                            case "filename":
                                filerName = i.Value;
                                break;
                            case "zalronialookupid":
                                zalroniaLookupId = i.Value;
                                break;
                            case "virtualpath":
                                virtualPath = i.Value;
                                break;
                            case "storetype":
                                // The integer is cast straight to StoreType; when no "storetype"
                                // item is present the default DB is kept.
                                storeType = (StoreType)Convert.ToInt32(i.Value);
                                break;
                            case "version":
                                version = Convert.ToInt32(i.Value);
                                break;
                            case "data":
                                // The content comes from the item's ImageData binary column rather
                                // than Value, and the size is that array's length.
                                data = i.ImageData;
                                size = i.ImageData.Length;
                                break;
                        }
                    }

                    // The literal true/false flags and DocumentTargetType.None are positional
                    // arguments whose meaning is defined by DocumentHelper.AddDocument.
                    long newId = DocumentHelper.AddDocument(name, user, zalroniaLookupId, storeType, virtualPath, true, false, filerName, size, data, prefix, true, portalFileId, version, false, DocumentTargetType.None, dc, dcImage);

                    // Runs only after AddDocument returns, so if the add throws, no receipt is
                    // sent.
                    WebPortal.WebPortalHelper.SendDocumentReceived(portalFileId, newId, prefix, dc);                    
                }
                catch (Exception ex)
                {
                    LogHelper.LogEventTo4Net($"ExternalDocumentHelper.AddDocument() Id {r.Identifier}, Tbale {r.Table}, Error {ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// Finds the stored document first by the "wid" id, then by the portal file id, and deletes
        /// it through DocumentHelper in the name of the "user" item.
        /// </summary>
        public static void DocumentDeletion(long msgId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            ExternalMsg r = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

            if (r != null)
            {
                try
                {
                    int portalFileId = 0, zalroniaId = 0;
                    // Recorded as the deleting user unless a "user" item overrides it.
                    string user = "Portal";


                    foreach (ExternalMsgItem i in r.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (i.Key.ToLower())
                        {
                            case "portalfileid":
                                portalFileId = Convert.ToInt32(i.Value);
                                break;
                            case "wid":
                                zalroniaId = Convert.ToInt32(i.Value);
                                break;
                            case "user":
                                user = i.Value;
                                break;
                        }
                    }

                    // SingleOrDefault throws if more than one document has this Id; that exception
                    // is caught and logged below.
                    ZalroniaStoreDatabase.Document d = dcImage.Documents.SingleOrDefault(d1 => d1.Id == zalroniaId);
                    // The portal-id fallback runs only when a nonzero portalfileid was supplied,
                    // and FirstOrDefault takes the first match if several documents share it.
                    if (d == null && portalFileId != 0)
                        d = dcImage.Documents.FirstOrDefault(d1 => d1.PortalId == portalFileId);

                    // If neither lookup finds a document, nothing is deleted and nothing is
                    // logged.
                    if (d != null)
                        DocumentHelper.DeleteDocument(Convert.ToInt32(d.Id), user, dcImage, dc);
                }
                catch (Exception ex)
                {
                    LogHelper.LogEventTo4Net($"ExternalDocumentHelper.DeleteDocument() Id {r.Identifier}, Tbale {r.Table}, Error {ex.StackTrace}");
                }
            }
        }
    }
}
