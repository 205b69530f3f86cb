/*
 * Builds outbound change records for invoice items, site style icons and images, and queues them
 * for the website target. Each send method opens a record with CreateHeaderSection, appends named
 * ExchangeRecordItem entries, and hands the record to SaveToQue. Text goes in Value and binary
 * payloads go in ImageDataField. SaveToQue gets the entity id as a string key, the wscreatedby
 * name and the dc context. Deleted entities get a short marker record instead of their full data.
 * An invoice item can go out as one entry per field or as a single serialized object. Deleting one
 * on the portal also re-sends its parent transaction.
 */
namespace FenbeNia.External.WebPortal
{
    using System;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Web;
    using System.Web.ApplicationServices;
    using FenbeNia.External;
    using Zalronia.Core;
    using Zalronia.Core.External;
    using Core = Zalronia.Core;

    public partial class WebPortalHelper : ExternalBase
    {
        #region Invoice / Invoice Item Methods

        /// <summary>
        /// Queues one invoice item for the website, either in full or as a deletion marker. Passing
        /// invoiceItem skips the database lookup, and in that case invoiceId is not read at all
        /// because every key below comes from invoiceItem.Id. useSingleDataObject picks between the
        /// per-field layout and one serialized "singledata" entry. dcStore is only used to pass on
        /// to SendTransaction.
        /// </summary>
        public static void SendInvoiceItem(long invoiceId, bool deleteOnPortal, string wscreatedby, bool useSingleDataObject, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore, Zalronia.DataBase.InvoiceItem invoiceItem = null)
        {
            // FirstOrDefault gives null when no row has this id, and then the method returns
            // without queueing anything.
            if (invoiceItem == null) { invoiceItem = dc.InvoiceItems.Where(a => a.Id == invoiceId).FirstOrDefault(); }
            if (invoiceItem != null) {
                // The header is keyed by the item's own id and tagged "invoiceitem". "wid" is
                // added before the branch, so both full and deletion records carry the id.
                ExchangeItem exIitem = CreateHeaderSection(invoiceItem.Id, "invoiceitem", DataType.Normal);
                exIitem.Items.Add(new ExchangeRecordItem { Name = "wid", Value = invoiceItem.Id.ToString() });
                // Full data is sent only when the item is not flagged deleted locally and the
                // caller has not asked for a portal delete. Otherwise, for example with Deleted
                // true or deleteOnPortal true, only the deletion marker is added.
                if (!invoiceItem.Deleted && !deleteOnPortal) {
                    // Per-field layout: each column becomes its own named entry. String columns
                    // are passed through as they are, so they may be null.
                    if (!useSingleDataObject) {
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "invoiceid", Value = invoiceItem.InvoiceId.ToString() });
                        // Nullable columns are turned into "" when null and into their ToString
                        // text otherwise. A missing TransactionItemId therefore arrives as an
                        // empty value rather than being left out.
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "transitemwid", Value = invoiceItem.TransactionItemId == null ? "" : invoiceItem.TransactionItemId.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "accaddname", Value = invoiceItem.AccountAddressName });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "accadd1", Value = invoiceItem.AccountAddress1 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "accadd2", Value = invoiceItem.AccountAddress2 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "accadd3", Value = invoiceItem.AccountAddress3 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "accadd4", Value = invoiceItem.AccountAddress4 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "accaddpostcode", Value = invoiceItem.AccountPostcode });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "accaddname", Value = invoiceItem.AccountName });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "colladd1", Value = invoiceItem.CollectionAddress1 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "colladd2", Value = invoiceItem.CollectionAddress2 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "colladd3", Value = invoiceItem.CollectionAddress3 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "colladd4", Value = invoiceItem.CollectionAddress4 });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "collpostcode", Value = invoiceItem.CollectionPostcode });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "colladdname", Value = invoiceItem.CollectionAddressName });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "collperfreq", Value = invoiceItem.CollectionsPerFreq });
                        // Non-null timestamps and decimals are formatted by ToString with the
                        // current culture. The text the portal receives therefore depends on the
                        // culture of the thread running this code.
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "eventtimestamp", Value = invoiceItem.EventTimestamp == null ? "" : invoiceItem.EventTimestamp.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "grossweight", Value = invoiceItem.Grossweight == null ? "" : invoiceItem.Grossweight.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "haulprice", Value = invoiceItem.HaulPrice == null ? "" : invoiceItem.HaulPrice.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "netweight", Value = invoiceItem.Netweight == null ? "" : invoiceItem.Netweight.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "notes", Value = invoiceItem.Notes });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "outlet", Value = invoiceItem.Outlet });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "productcode", Value = invoiceItem.ProductCode });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "productdesc", Value = invoiceItem.ProductDescription });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "productfreq", Value = invoiceItem.ProductFrequency == null ? "" : invoiceItem.ProductFrequency.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "qty", Value = invoiceItem.Quantity == null ? "" : invoiceItem.Quantity.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "rfid", Value = invoiceItem.RFID });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "tareweight", Value = invoiceItem.Tareweight == null ? "" : invoiceItem.Tareweight.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "totalprice", Value = invoiceItem.TotalPrice == null ? "" : invoiceItem.TotalPrice.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "unitcode", Value = invoiceItem.UnitOfSaleCode });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "unitdesc", Value = invoiceItem.UnitOfSaleDescription });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "unitprice", Value = invoiceItem.UnitPrice == null ? "" : invoiceItem.UnitPrice.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "unitpriceoverride", Value = invoiceItem.UnitPriceOverride == null ? "" : invoiceItem.UnitPriceOverride.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "vat", Value = invoiceItem.Vat == null ? "" : invoiceItem.Vat.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "vatcode", Value = invoiceItem.VatCode });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "vatrate", Value = invoiceItem.VatRate == null ? "" : invoiceItem.VatRate.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "driver", Value = invoiceItem.VehicleDriver });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "vehiclereg", Value = invoiceItem.VehicleReg });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "wastetype", Value = invoiceItem.WasteType });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "wastetypedescription", Value = invoiceItem.WasteTypeDescription });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "custorderno", Value = invoiceItem.ContractOrderNo });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "custitemorderno", Value = invoiceItem.ContractItemOrderNo });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "addresswid", Value = invoiceItem.AddressId == null ? "" : invoiceItem.AddressId.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "invoicenotes", Value = invoiceItem.InvoiceNotes });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "days", Value = invoiceItem.Days == null ? "" : invoiceItem.Days.ToString() });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "binsonsite", Value = invoiceItem.BinsOnSite });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "collectionsperfreq", Value = invoiceItem.CollectionsPerFreq });
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "productprice", Value = invoiceItem.ProductPrice == null ? "" : invoiceItem.ProductPrice.ToString() });
                    }
                    else {
                        // Single-object layout: the same columns are copied onto a
                        // LanbeZo.InvoiceItem, which is then serialized into one entry. A column
                        // added to the per-field list above has to be copied here too, or the two
                        // layouts will carry different data.
                        LanbeZo.InvoiceItem localInvoice = new LanbeZo.InvoiceItem();
                        localInvoice.Id = invoiceItem.Id;
                        localInvoice.InvoiceId = invoiceItem.InvoiceId;
                        localInvoice.TransactionItemId = invoiceItem.TransactionItemId;
                        localInvoice.AccountAddressName = invoiceItem.AccountAddressName;
                        localInvoice.AccountAddress1 = invoiceItem.AccountAddress1;
                        localInvoice.AccountAddress2 = invoiceItem.AccountAddress2;
                        localInvoice.AccountAddress3 = invoiceItem.AccountAddress3;
                        localInvoice.AccountAddress4 = invoiceItem.AccountAddress4;
                        localInvoice.AccountPostcode = invoiceItem.AccountPostcode;
                        localInvoice.AccountName = invoiceItem.AccountName;
                        localInvoice.CollectionAddress1 = invoiceItem.CollectionAddress1;
                        localInvoice.CollectionAddress2 = invoiceItem.CollectionAddress2;
                        localInvoice.CollectionAddress3 = invoiceItem.CollectionAddress3;
                        localInvoice.CollectionAddress4 = invoiceItem.CollectionAddress4;
                        localInvoice.CollectionPostcode = invoiceItem.CollectionPostcode;
                        localInvoice.CollectionAddressName = invoiceItem.CollectionAddressName;
                        localInvoice.CollectionsPerFreq = invoiceItem.CollectionsPerFreq;
                        localInvoice.EventTimestamp = invoiceItem.EventTimestamp;
                        localInvoice.Grossweight = invoiceItem.Grossweight;
                        localInvoice.HaulPrice = invoiceItem.HaulPrice;
                        localInvoice.Netweight = invoiceItem.Netweight;
                        localInvoice.Notes = invoiceItem.Notes;
                        localInvoice.Outlet = invoiceItem.Outlet;
                        localInvoice.ProductCode = invoiceItem.ProductCode;
                        localInvoice.ProductDescription = invoiceItem.ProductDescription;
                        localInvoice.ProductFrequency = invoiceItem.ProductFrequency;
                        localInvoice.Quantity = invoiceItem.Quantity;
                        localInvoice.RFID = invoiceItem.RFID;
                        localInvoice.Tareweight = invoiceItem.Tareweight;
                        localInvoice.TotalPrice = invoiceItem.TotalPrice;
                        localInvoice.UnitOfSaleCode = invoiceItem.UnitOfSaleCode;
                        localInvoice.UnitOfSaleDescription = invoiceItem.UnitOfSaleDescription;
                        localInvoice.UnitPrice = invoiceItem.UnitPrice;
                        localInvoice.UnitPriceOverride = invoiceItem.UnitPriceOverride;
                        localInvoice.Vat = invoiceItem.Vat;
                        localInvoice.VatCode = invoiceItem.VatCode;
                        localInvoice.VatRate = invoiceItem.VatRate;
                        localInvoice.VehicleDriver = invoiceItem.VehicleDriver;
                        localInvoice.VehicleReg = invoiceItem.VehicleReg;
                        localInvoice.WasteType = invoiceItem.WasteType;
                        localInvoice.WasteTypeDescription = invoiceItem.WasteTypeDescription;
                        localInvoice.ContractOrderNo = invoiceItem.ContractOrderNo;
                        localInvoice.ContractItemOrderNo = invoiceItem.ContractItemOrderNo;
                        localInvoice.AddressId = invoiceItem.AddressId;
                        localInvoice.InvoiceNotes = invoiceItem.InvoiceNotes;
                        localInvoice.Days = invoiceItem.Days;
                        localInvoice.BinsOnSite = invoiceItem.BinsOnSite;
                        localInvoice.CollectionsPerFreq = invoiceItem.CollectionsPerFreq;
                        localInvoice.ProductPrice = invoiceItem.ProductPrice;
                        // This branch is only reached when invoiceItem.Deleted is false, so the
                        // serialized object always carries Deleted = false.
                        localInvoice.Deleted = invoiceItem.Deleted;
                        // SerializationHelper turns the whole copied object into a single string
                        // value. The record then holds only "wid" and "singledata".
                        exIitem.Items.Add(new ExchangeRecordItem { Name = "singledata", Value = SerializationHelper.ConvertClassToString(localInvoice) });
                    }
                }
                else {
                    // A deletion marker holds just "wid" and "deleted". true.ToString() produces
                    // the text "True".
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = true.ToString() });
                }
                // The record is queued whenever an item was found, whether it is full or a
                // deletion marker, with the item id as the key.
                SaveToQue(Core.External.TargetType.Website, exIitem, invoiceItem.Id.ToString(), wscreatedby, dc);
                // A portal delete also cascades to the parent transaction, after the item's own
                // record has been queued.
                if (deleteOnPortal) {
                    // Both navigation properties are null-checked, so an item with no transaction
                    // item or no transaction only queues its own deletion. The loaded Transaction
                    // is passed along with true as SendTransaction's second argument.
                    if (invoiceItem.TransactionItem != null) { if (invoiceItem.TransactionItem.Transaction != null) { SendTransaction(invoiceItem.TransactionItem.TransactionId, true, wscreatedby, dc, dcStore, invoiceItem.TransactionItem.Transaction); } }
                }
            }
        }
        #endregion
        #region SiteStyleIcon Methods

        /// <summary>
        /// Queues a single "clearsitestyleicon" record with header id 0, key "0" and one entry
        /// "clear" = "yes". No icon rows are read.
        /// </summary>
        public static void SendSiteStyleIconClear(string wscreatedby, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            ExchangeItem exSSI = CreateHeaderSection(0, "clearsitestyleicon", DataType.Normal);
            exSSI.Items.Add(new ExchangeRecordItem { Name = "clear", Value = "yes" });
            SaveToQue(Core.External.TargetType.Website, exSSI, "0", wscreatedby, dc);
        }

        /// <summary>
        /// Queues one "sitestyleicon" record for every row in SiteStyleIcons, with no filter. An
        /// empty table queues nothing.
        /// </summary>
        public static void SendSiteStyleIcons(string wscreatedby, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            // The query is not run until the foreach enumerates it, so SaveToQue is called on dc
            // while the results are still being read.
            var safetystyleIcons = (from c in dc.SiteStyleIcons select c);
            foreach (Zalronia.DataBase.SiteStyleIcon item in safetystyleIcons)
            {
                // Each icon gets its own header and queue key from its id, so every icon is a
                // separate queued item rather than one batch.
                ExchangeItem exSSI = CreateHeaderSection(item.Id, "sitestyleicon", DataType.Normal);
                exSSI.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                exSSI.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                // The icon bytes go in ImageDataField rather than Value, the same way the image
                // methods below send thumbnail and image data.
                exSSI.Items.Add(new ExchangeRecordItem { Name = "imagedata", ImageDataField = item.ImageData });

                SaveToQue(Core.External.TargetType.Website, exSSI, item.Id.ToString(), wscreatedby, dc);
            }
        }

        #endregion
        #region Image Methods

        /// <summary>
        /// Queues one image record, keyed by image id, in full or as a deletion marker. The image
        /// is read from dcImage, but the record is queued through dc. An id with no matching image
        /// queues nothing.
        /// </summary>
        public static void SendImage(long imageId, string wscreatedby, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            var Image = dcImage.Images.Where(a => a.Id == imageId).FirstOrDefault();

            if (Image != null)
            {
                // The header is tagged "image", and "wid" is added before the branch so both
                // layouts carry the id.
                var exIitem = CreateHeaderSection(Image.Id, "image", DataType.Normal);
                exIitem.Items.Add(new ExchangeRecordItem { Name = "wid", Value = Image.Id.ToString() });
                // A non-deleted image sends its metadata and both binary fields. A deleted one
                // sends only "wid" and "deleted".
                if (!Image.Deleted) {
                    // Nullable columns such as LookupId, Created, Size and Type become "" when
                    // null and their ToString text otherwise.
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "lookupid", Value = Image.LookupId == null ? "" : Image.LookupId.ToString() });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "name", Value = Image.Name });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "desc", Value = Image.Description });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "added", Value = Image.Created == null ? "" : Image.Created.ToString() });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "addedby", Value = Image.CreatedBy });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "size", Value = Image.Size == null ? "" : Image.Size.ToString() });
                    // Thumbnail and full image bytes both travel in ImageDataField, under the
                    // names "thumbnail" and "imagedata".
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "thumbnail", ImageDataField = Image.ThumbNail });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "imagedata", ImageDataField = Image.ImageData });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "type", Value = Image.Type == null ? "" : Image.Type.ToString() });
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "internal", Value = Image.Internal.ToString() });
                    // In this branch Image.Deleted is false, so this entry is always "False". The
                    // else branch sends the same entry name with "True".
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = Image.Deleted.ToString() });
                }
                else {
                    exIitem.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = Image.Deleted.ToString() });
                }
                // The image record is queued under its id whichever branch ran.
                SaveToQue(Core.External.TargetType.Website, exIitem, Image.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues an "imageinternalswitch" record carrying only the id and the new internal flag,
        /// without loading the image. The id is not checked against any stored image, and dcImage
        /// is not read. value.ToString() sends "True" or "False".
        /// </summary>
        public static void SendImageInternalFlag(long imageId, bool value, string wscreatedby, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            var exIitem = CreateHeaderSection(imageId, "imageinternalswitch", DataType.Normal);
            exIitem.Items.Add(new ExchangeRecordItem { Name = "wid", Value = imageId.ToString() });
            exIitem.Items.Add(new ExchangeRecordItem { Name = "internal", Value = value.ToString() });
            // Like the other methods, the record targets the website and is keyed by the image id
            // string.
            SaveToQue(Core.External.TargetType.Website, exIitem, imageId.ToString(), wscreatedby, dc);
        }

        #endregion
    }
}
