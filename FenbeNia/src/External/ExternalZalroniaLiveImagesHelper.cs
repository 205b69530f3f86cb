/*
 * Applies one image from a stored external message to a trade waste collection in the image store,
 * then stamps the message as applied. The message's items are read as key/value pairs to get the
 * record type, the collection identifier, the image name and the image bytes. The image is stored
 * only when no image of that name exists yet for the collection. Any failure, including an
 * unsupported record type, is rethrown wrapped, and the message is then left unstamped.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.External
{
    public class ExternalZalroniaLiveImagesHelper : ExternalBase
    {
        private const string TableName_Images = "zalronialiveimages";
        public static void UpdateImage(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            bool updateMessage = true;
            // Only a non-deleted message is used; an unknown or deleted id makes the method return
            // without doing anything.
            ExternalMsg extMsg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
            if (extMsg != null)
            {
                try
                {
                    var Items = extMsg.ExternalMsgItems.Where(a => a.Deleted == false);
                    string ID = "";
                    HandheldApplicationTypes AppType = default(HandheldApplicationTypes);
                    string PhotoOrSignatureName = "";
                    byte[] ImageData = null;

                    // Keys are matched case-insensitively. The id, photoguid and created keys are
                    // read but ignored. If several of image, photo1 and photo2 are present, the
                    // last one enumerated supplies the bytes.
                    foreach (ExternalMsgItem item in Items)
                    {
                        switch (item.Key.ToLower())
                        {
                            case "id":
                                break;
                            case "photoguid":
                                break;
                            case "created":
                                break;
                            case "recordtypeid":
                                // The value must be numeric; otherwise Convert throws, and the
                                // error surfaces as the wrapped exception below.
                                AppType = (HandheldApplicationTypes)Convert.ToInt32(item.Value);
                                break;
                            case "identifierorticketno":
                                ID = item.Value;
                                break;
                            case "keyname":
                                // The name is lowered so that the comparisons below match whatever
                                // case was sent.
                                PhotoOrSignatureName = item.Value.ToLower();
                                break;
                            case "image":
                                ImageData = item.ImageData;
                                break;
                            case "photo1":
                                ImageData = item.ImageData;
                                break;
                            case "photo2":
                                ImageData = item.ImageData;
                                break;
                        }
                    }
                    switch (AppType)
                    {
                        case HandheldApplicationTypes.TRADEWASTE:
                            // Collection App
                            var collection = dc.Collections.Where(a => a.Deleted == false && a.Id == Convert.ToInt64(ID)).FirstOrDefault();
                            // Names collectionimage1 and photo1 are stored with tag ci1, and any
                            // other name with ci2; for example, "Signature" becomes "signature"
                            // and is stored as ci2.
                            if (PhotoOrSignatureName.ToLower().CompareTo("collectionimage1") == 0 || PhotoOrSignatureName.ToLower().CompareTo("photo1") == 0)
                            {
                                // The existence check by name keeps a reprocessed message from
                                // adding the same image twice.
                                if (!ImageHelper.DoesExist(PhotoOrSignatureName, collection.Id, StoreType.TradeCollection, dcImage))
                                {
                                    ImageHelper.AddImage(PhotoOrSignatureName, "ci1", collection.Id, null, ImageData, StoreType.TradeCollection, user, dc, dcImage);
                                }
                            }
                            else
                            {
                                if (!ImageHelper.DoesExist(PhotoOrSignatureName, collection.Id, StoreType.TradeCollection, dcImage))
                                {
                                    ImageHelper.AddImage(PhotoOrSignatureName, "ci2", collection.Id, null, ImageData, StoreType.TradeCollection, user, dc, dcImage);
                                }
                            }
                            break;
                        default:
                            // Every record type other than TRADEWASTE throws, so the message never
                            // gets an Applied time.
                            throw new Exception(string.Format("ZalroniaLiveImage table record found for unsupported handheld record type of {0}", AppType.ToString()));
                    }

                    if (updateMessage)
                    {
                        // Applied is set and saved only after the image step completes without
                        // error.
                        extMsg.Applied = DateTime.Now;
                        dc.SubmitChanges();
                    }
                }
                catch (Exception ex)
                {
                    // The original exception is kept as the inner exception, and no changes are
                    // submitted for the message.
                    throw new Exception("ExternalZalroniaLiveImagesHelper.UpdateImage Exception", ex);
                }
            }
        }
    }
}
