/*
 * Builds a new Image row in the store database from a pending external message's key/value items,
 * then marks that message Applied in the main database. The image is submitted before the message
 * is stamped, so a failure while reading the items or inserting the image leaves Applied unset.
 */
using System;
using System.Linq;
using ZalroniaStoreDatabase;
using Zalronia.DataBase;

namespace FenbeNia.External
{
    public class ExternalImageHelper
    {
        public static void AddImage(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // get the msg
            var msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

            // An unknown or deleted message id returns without doing anything or logging.
            if (msg != null)
            {
                try
                {
                    var newImage = new ZalroniaStoreDatabase.Image();

                    // Deleted items are skipped, so their keys never reach the image.
                    var msgItems = msg.ExternalMsgItems.Where(a => a.Deleted == false);

                    foreach (var msgItem in msgItems)
                    {
                        // Keys match regardless of case, and unknown keys are ignored. If a key
                        // repeats, the last item read sets the field.
                        switch (msgItem.Key.ToLower())
                        {
                            case "lookupid":
                                // A value Convert cannot parse throws, jumping to the catch before
                                // anything is inserted.
                                newImage.LookupId = Convert.ToInt64(msgItem.Value);
                                break;
                            case "type":
                                newImage.Type = Convert.ToInt32(msgItem.Value);
                                break;
                            case "date":
                                newImage.Created = Convert.ToDateTime(msgItem.Value);
                                break;
                            case "size":
                                newImage.Size = Convert.ToInt64(msgItem.Value);
                                break;
                            case "name":
                                newImage.Name = msgItem.Value;
                                break;
                            case "description":
                                newImage.Description = msgItem.Value;
                                break;
                            case "imagedata":
                                // Both image fields take their bytes from the item's ImageData,
                                // not from its text Value.
                                newImage.ImageData = msgItem.ImageData;
                                break;
                            case "imagethumbnail":
                                newImage.ThumbNail = msgItem.ImageData;
                                break;
                            case "addedbysupplierportal":
                                newImage.AddedBySupplierPortal = Convert.ToBoolean(msgItem.Value);
                                break;
                        }
                    }

                    // This is set after the loop, so no message item can override it.
                    newImage.CreatedBy = "Supplier Portal";

                    dcImage.Images.InsertOnSubmit(newImage);

                    dcImage.SubmitChanges();

                    msg.Applied = DateTime.Now;
                    // Applied is set only after the image insert has been submitted.
                    dc.SubmitChanges();
                }
                catch (Exception e)
                {
                    // The exception is logged and not rethrown, so the caller cannot tell that the
                    // message was not applied.
                    LogHelper.LogEventTo4Net(
                        string.Format("ExternalSkipHelper.UpdateJob() Id {0}, Tbale {1}, Error {2}",
                        msg.Identifier,
                        msg.Table,
                        e.Message + " " + e.StackTrace));
                }
            }
        }
    }
}
