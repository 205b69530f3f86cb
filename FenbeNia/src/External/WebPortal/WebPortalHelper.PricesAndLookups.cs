/*
 * Turns price rows and lookup-table rows into Web Portal exchange records and queues them for
 * sending. Each record is built the same way: CreateHeaderSection starts a header from a row id, a
 * record-type string and EI.DataType.Normal, name/value items are added, and SaveToQue queues the
 * header for EI.TargetType.WebPortal under the id as a string, together with the creator name and
 * the data context. The table-wide methods walk every row of one table and queue one record per
 * row. The single-record methods for prices, skip order charges, skip job charges and settings can
 * be called directly or from the table-wide methods. The data context passed in is used both to
 * read rows and to queue them.
 */
using System;
using System.Data;
using System.Linq;
using FenbeNia.Prices;
using EI = Zalronia.Core.External;
using Zalronia.DataBase;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Used to forcefully sends all of the system-wide latest prices to the Web Portal.
        /// System-wide means all price records which are NOT linked to any account or address or supplier.
        /// </summary>
        public static void SendSystemLatestPrices(string wscreatedby, ZalroniaDataContext dc)
        {
            // Default LatestPricesArgs are used, and ToList loads the whole result before the
            // filter below runs in memory.
            var allPrices = PriceHelper.GetLatestPrices(new PriceHelper.LatestPricesArgs(), dc).ToList();
            // Only rows with no account, no address and no supplier are sent. A row with any one
            // of these set, for example an account-specific price, is skipped even if it is the
            // latest price.
            foreach (var price in allPrices.Where(price => (!price.AccountId.HasValue && !price.AddressId.HasValue && !price.SupplierId.HasValue)))
            {
                // SendPrice needs a Price entity, so each latest-price result is looked up again
                // by its id. FirstOrDefault gives null when no row matches, and SendPrice reads
                // price.Id at once, so every id must match a Price row.
                SendPrice(dc.Prices.FirstOrDefault(a => a.Id == price.id), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Used to send a single price record to the Web Portal.
        /// </summary>
        public static void SendPrice(Price price, string wscreatedby, ZalroniaDataContext dc)
        {
            // The header is keyed by the price id under the type "price". The same id is also
            // added as the "wid" item, so the receiver sees it among the values as well.
            var eiHeader = CreateHeaderSection(price.Id, "price", EI.DataType.Normal);
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = price.Id.ToString() });
            // If these id fields are nullable, ToString on an empty value gives an empty string,
            // so a missing account or address is sent as "" rather than left out.
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "accountid", Value = price.AccountId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "addressid", Value = price.AddressId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "productid", Value = price.ProductId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "wastetypeid", Value = price.WasteTypeId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "unitid", Value = price.UnitId.ToString() });
            // Dates and, below, decimal prices go through the parameterless ToString, which
            // formats with the current thread culture. The text the portal receives therefore
            // depends on the culture of the process that queues it.
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "datefrom", Value = price.DateFrom.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "dateto", Value = price.ToDate.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "supplierid", Value = price.SupplierId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "outletid", Value = price.OutletId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "zoneid", Value = price.ZoneId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "pricecash", Value = price.PriceCash.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "priceaccount", Value = price.PriceAccount.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "pricegroupid", Value = price.PriceGroupId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "tonnagesurchargegreaterthan", Value = price.TonnageSurchargeGreaterThan.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "haulagecostband1", Value = price.HaulageCostBand1.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "haulagecostband2", Value = price.HaulageCostBand2.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "haulagecostband3", Value = price.HaulageCostBand3.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "haulagesellband1", Value = price.HaulageSellBand1.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "haulagesellband2", Value = price.HaulageSellBand2.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "haulagesellband3", Value = price.HaulageSellBand3.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "inclusiveoftax", Value = price.InclusiveOfTax.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "minprice", Value = price.MinPrice.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "maxprice", Value = price.MaxPrice.ToString() });
            // CustomerOrderNo is already a string and is passed through unchanged, including when
            // it is null.
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "customerorderno", Value = price.CustomerOrderNo });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = price.Deleted.ToString() });
            // The queue key is the price id, the same id used for the header.
            SaveToQue(EI.TargetType.WebPortal, eiHeader, price.Id.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Queues every zone-postcode row, one record each. The identity Select reads the whole
        /// table with no filter.
        /// </summary>
        public static void SendZonePostcodes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.ZonePostcodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "zonepostcode", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "zoneid", Value = item.ZoneId.ToString() });
                // The postcode text is sent as stored, with no trimming or case change.
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = item.Postcode });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every outlet-postcode row, one record per row, using the same header and queue
        /// pattern as the zone postcodes.
        /// </summary>
        public static void SendOutletPostcodes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.OutletPostcodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "outletpostcode", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "outletid", Value = item.OutletId.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = item.Postcode });
                // Convert.ToString gives "True" or "False" for a bool and an empty string for a
                // null value.
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = Convert.ToString(item.Deleted) });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every product-zone row, linking a product to a zone together with its
        /// availability flag.
        /// </summary>
        public static void SendProductZones(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.ProductZones.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "productzone", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "productid", Value = item.ProductId.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "zoneid", Value = item.ZoneId.ToString() });
                // The availability flag is sent as its ToString text.
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "available", Value = item.Available.ToString() });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every area-postcode row. Here the area id and the postcode both go through
        /// GetString instead of ToString or the raw value.
        /// </summary>
        public static void SendAreaPostcodes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.AreaPostcodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "areapostcode", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "areaid", Value = GetString(item.AreaId) });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = GetString(item.Postcode) });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = item.Deleted.ToString() });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues one setting as a record of its own. The setting name becomes the item name, so
        /// each record carries exactly one name/value pair. Header id 0 and queue key "0" are
        /// fixed, so every setting record shares that key, and only the item name tells settings
        /// apart.
        /// </summary>
        public static void SendSingleSetting(string wscreatedby, string settingName, string settingValue, ZalroniaDataContext dc)
        {
            var eiHeader = CreateHeaderSection(0, "setting", EI.DataType.Normal);
            eiHeader.Items.Add(new ExchangeRecordItem { Name = settingName, Value = settingValue });
            SaveToQue(EI.TargetType.WebPortal, eiHeader, "0", wscreatedby, dc);
        }

        /// <summary>
        /// Queues every zone row with its code, description and deleted flag.
        /// </summary>
        public static void SendZones(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.Zones.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "zone", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = item.Deleted.ToString() });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Reads the AreaCodes table but labels each record "area". These are the areas that the
        /// area-postcode records point to through "areaid".
        /// </summary>
        public static void SendAreas(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.AreaCodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "area", EI.DataType.Normal);
                // Convert.ToString is used for the id here where the other methods call ToString.
                // Both give the same text for a non-null number.
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = Convert.ToString(item.Id) });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = Convert.ToString(item.Deleted) });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every address type. Unlike zones and areas, no deleted flag is sent.
        /// </summary>
        public static void SendAddressTypes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.AddressTypes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "addresstype", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every account term with its day count, default flag and deleted flag.
        /// </summary>
        public static void SendAccountTerms(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.AccountTerms.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "accountterm", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                // A null Days value is written as an empty string explicitly. A value such as 30
                // is sent as "30".
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "days", Value = (item.Days == null ? "" : item.Days.ToString()) });
                // The "default" item carries the term's Default flag as "True" or "False".
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "default", Value = item.Default.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = item.Deleted.ToString() });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every contact type, with its code and description only.
        /// </summary>
        public static void SendContactTypes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.ContactTypes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "contacttype", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every activity code, with its code and description only.
        /// </summary>
        public static void SendActivityCodes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.ActivityCodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "activitycode", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every EWC code. This is the only one of the plain code/description tables here
        /// that also sends a deleted flag.
        /// </summary>
        public static void SendEWCCodes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.EWCCodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "ewccode", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = item.Deleted.ToString() });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every product type, with its code and description only.
        /// </summary>
        public static void SendProductTypes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.ProductTypes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "producttype", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues every SIC code, with its code and description only.
        /// </summary>
        public static void SendSicCodes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.SicCodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "siccode", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = item.Id.ToString() });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends the whole skip-charge data set in two passes: first every order charge, then every
        /// job charge.
        /// </summary>
        public static void SendSkipCharges(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.SkipOrderCharges.Select(a => a);
            foreach (var item in query)
            {
                // false stops each order charge from also queuing its child job charges. The
                // second loop below sends every job charge anyway, so passing true would queue
                // each child twice.
                SendSkipOrderCharge(item, wscreatedby, dc, false);
            }

            // This pass reads the SkipJobCharges table directly, so every job charge row is queued
            // once, whatever order charge it belongs to.
            var query2 = dc.SkipJobCharges.Select(a => a);
            foreach (var item in query2)
            {
                SendSkipJobCharge(item, wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues one skip order charge and, by default, its job charges after it. Called alone
        /// with the default true, the parent record is always queued before its children.
        /// </summary>
        public static void SendSkipOrderCharge(SkipOrderCharge record, string wscreatedby, ZalroniaDataContext dc, bool sendJobCharges = true)
        {
            var eiHeader = CreateHeaderSection(record.Id, "skipordercharge", EI.DataType.Normal);
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = record.Id.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "orderid", Value = record.OrderId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "productid", Value = record.ProductId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "unitofsaleid", Value = record.UnitOfSaleId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "lookupcode", Value = record.LookupCode });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "ref", Value = record.Ref });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "associateddate", Value = record.AssociatedDate.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "qty", Value = record.Qty.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "total", Value = record.Total.ToString() });
            // CHPPU is sent as its ToString text, like the quantity and total above it.
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "chppu", Value = record.CHPPU.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "previoussystempermit", Value = record.PreviousSystemPermit.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "outletid", Value = record.OutletId.ToString() });
            // The order charge is queued before any child, so within one call the parent goes
            // ahead of its job charges.
            SaveToQue(EI.TargetType.WebPortal, eiHeader, record.Id.ToString(), wscreatedby, dc);
            // The children are read through the record's SkipJobCharges relation, not by a query
            // on the data context. Only the charges linked to this order charge are sent.
            if(sendJobCharges)
                foreach (var childRecord in record.SkipJobCharges)
                {
                    SendSkipJobCharge(childRecord, wscreatedby, dc);
                }
        }

        /// <summary>
        /// Queues one skip job charge. It is called both from the table-wide pass and from an order
        /// charge's child loop.
        /// </summary>
        public static void SendSkipJobCharge(SkipJobCharge record, string wscreatedby, ZalroniaDataContext dc)
        {
            var eiHeader = CreateHeaderSection(record.Id, "skipjobcharge", EI.DataType.Normal);
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = record.Id.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "skipjobid", Value = record.SkipJobId.ToString() });
            // The parent order charge id is sent as "skiporderchargeid" so the receiver can link
            // the job charge to the record sent as "skipordercharge".
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "skiporderchargeid", Value = record.SkipOrderChargeId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "permitid", Value = record.PermitId.ToString() });
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "overrideqty", Value = record.OverrideQty.ToString() });
            // Convert.ToString turns a null PPU into an empty string and formats a number with the
            // current culture.
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "ppu", Value = Convert.ToString(record.PPU) });
            // The job charge's Ref goes out under "skipjobchargeref", while the order charge sends
            // its Ref under "ref".
            eiHeader.Items.Add(new ExchangeRecordItem { Name = "skipjobchargeref", Value = record.Ref });
            SaveToQue(EI.TargetType.WebPortal, eiHeader, record.Id.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Queues every tax code. No "wid" item is added, so the row id reaches the receiver only
        /// through the header and the queue key.
        /// </summary>
        public static void SendTaxCodes(string wscreatedby, ZalroniaDataContext dc)
        {
            var query = dc.TaxCodes.Select(a => a);
            foreach (var item in query)
            {
                var eiHeader = CreateHeaderSection(item.Id, "taxcode", EI.DataType.Normal);
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = item.Code });
                eiHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = item.Description });
                SaveToQue(EI.TargetType.WebPortal, eiHeader, item.Id.ToString(), wscreatedby, dc);
            }
        }

    }
}
