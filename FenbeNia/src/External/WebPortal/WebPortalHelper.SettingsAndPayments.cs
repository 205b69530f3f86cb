/*
 * Builds name/value exchange records for company details, settings, payments, payment types,
 * credit card transactions, permit areas, project phases and prices, and queues each one for the
 * web portal. Each sender starts a record with CreateHeaderSection, giving a row id (or 0) and a
 * record-type string, then appends ExchangeRecordItem entries and passes the record to SaveToQue
 * with TargetType.WebPortal, a key string and the caller's wscreatedby. The bulk senders run a
 * query and call a single-record sender for each match, so every row is queued as its own record.
 * All methods read from, and queue through, the ZalroniaDataContext they are given.
 */
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Prices;
using Zalronia.Core.External;
using Zalronia.DataBase;
using LanbeZo;
using PaymentType = Zalronia.DataBase.PaymentType;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Company details come from AppConfig.Value.CompanyInformation rather than from the
        /// database, so dc is used only for queuing. The header id is a fixed 0 and the queue key
        /// is "0" rather than a row id.
        /// </summary>
        public static void SendCompanyInfo(string wscreatedby, ZalroniaDataContext dc)
        {
            var info = CreateHeaderSection(0, "companyinfo", DataType.Normal);
            info.Items.Add(new ExchangeRecordItem { Name = "name", Value = AppConfig.Value.CompanyInformation.Name });
            info.Items.Add(new ExchangeRecordItem { Name = "add1", Value = AppConfig.Value.CompanyInformation.Address1 });
            info.Items.Add(new ExchangeRecordItem { Name = "add2", Value = AppConfig.Value.CompanyInformation.Address2 });
            info.Items.Add(new ExchangeRecordItem { Name = "add3", Value = AppConfig.Value.CompanyInformation.Address3 });
            // The town is sent under the item name "add4", after the three address lines.
            info.Items.Add(new ExchangeRecordItem { Name = "add4", Value = AppConfig.Value.CompanyInformation.Town });
            info.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = AppConfig.Value.CompanyInformation.Postcode });
            info.Items.Add(new ExchangeRecordItem { Name = "tel", Value = AppConfig.Value.CompanyInformation.Phone });
            info.Items.Add(new ExchangeRecordItem { Name = "alternativetelephone", Value = AppConfig.Value.CompanyInformation.AlternativePhone });
            info.Items.Add(new ExchangeRecordItem { Name = "fax", Value = AppConfig.Value.CompanyInformation.Fax });
            info.Items.Add(new ExchangeRecordItem { Name = "email", Value = AppConfig.Value.CompanyInformation.Email });
            info.Items.Add(new ExchangeRecordItem { Name = "www", Value = AppConfig.Value.CompanyInformation.Website });
            info.Items.Add(new ExchangeRecordItem { Name = "vatno", Value = AppConfig.Value.CompanyInformation.VatNo });
            // These three items are always sent as empty strings, whatever the configuration
            // holds.
            info.Items.Add(new ExchangeRecordItem { Name = "ordersonstoptill", Value = "" });
            info.Items.Add(new ExchangeRecordItem { Name = "modules", Value = "" });
            info.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = "" });
            info.Items.Add(new ExchangeRecordItem { Name = "licenceno", Value = AppConfig.Value.CompanyInformation.LicenceNo });
            info.Items.Add(new ExchangeRecordItem { Name = "wastecarrierno", Value = AppConfig.Value.CompanyInformation.WasteCarrierNo });
            info.Items.Add(new ExchangeRecordItem { Name = "registrationno", Value = AppConfig.Value.CompanyInformation.RegistrationNo });
            info.Items.Add(new ExchangeRecordItem { Name = "permitno", Value = AppConfig.Value.CompanyInformation.PermitNo });
            SaveToQue(TargetType.WebPortal, info, "0", wscreatedby, dc);
        }

        /// <summary>
        /// Sends a fixed set of portal item names, each filled from a setting key. A key with no
        /// row gets a default, which is usually an empty string. Rows are not filtered by Username
        /// here, so every row with a given key takes part in the first-by-Id choice below.
        /// </summary>
        public static void SendSettings(string wscreatedby, ZalroniaDataContext dc)
        {
            var info = CreateHeaderSection(0, "setting", DataType.Normal);
            var settings = new Dictionary<string, string>();
            // The rows are ordered by Id before the dictionary is filled, which makes the lowest
            // Id win for each key. For example, rows Id 3 and Id 7 both keyed "companycode" with
            // values "A" and "B" give "A".
            var list = dc.Settings.OrderBy(a => a.Id).ToList();
            list.ForEach(a =>
            {
                // Later rows with a key already present are skipped. Without this check,
                // Dictionary.Add would throw on a duplicate key.
                if (!settings.ContainsKey(a.Key))
                    settings.Add(a.Key, a.Value);
            });

            // Lookups use the dictionary's default comparer, which is case-sensitive.
            // "StyleColour1" therefore matches only a row whose key is spelled exactly so.
            info.Items.Add(new ExchangeRecordItem { Name = "primarycolour", Value = (settings.ContainsKey("StyleColour1") ? settings["StyleColour1"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "secondarycolour", Value = (settings.ContainsKey("StyleColour2") ? settings["StyleColour2"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "linkcolour", Value = (settings.ContainsKey("StyleLinkTextColour") ? settings["StyleLinkTextColour"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "headingscolour", Value = (settings.ContainsKey("StyleHeadingTextColour") ? settings["StyleHeadingTextColour"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "headercolour", Value = (settings.ContainsKey("StyleHeaderTextColour") ? settings["StyleHeaderTextColour"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "menubackgroundcolour", Value = (settings.ContainsKey("MenuBackgroundColour") ? settings["MenuBackgroundColour"] : "") });
            // The outgoing item name and the source setting key differ on this line. Both are used
            // exactly as written, so renaming either one changes what the portal receives.
            info.Items.Add(new ExchangeRecordItem { Name = "wastereporttempvisulateid", Value = (settings.ContainsKey("wasteanalysisreporttemplateid") ? settings["wasteanalysisreporttemplateid"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "companycode", Value = (settings.ContainsKey("companycode") ? settings["companycode"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "invoicefootermessage", Value = (settings.ContainsKey("invoicefootermessage") ? settings["invoicefootermessage"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "invoiceadvancemessage", Value = (settings.ContainsKey("invoiceadvancemessage") ? settings["invoiceadvancemessage"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "advancedwasteshowqtymultiplier", Value = (settings.ContainsKey("advancedwasteshowqtymultiplier") ? settings["advancedwasteshowqtymultiplier"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "disableaccountlogin", Value = (settings.ContainsKey("disableaccountlogin") ? settings["disableaccountlogin"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "smartwaste_sendtoportal", Value = (settings.ContainsKey("smartwaste_sendtoportal") ? settings["smartwaste_sendtoportal"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "retrievecompanyviaoutletforskip", Value = (settings.ContainsKey("retrievecompanyviaoutletforskip") ? settings["retrievecompanyviaoutletforskip"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "retrievecompanyviaoutletformaterial", Value = (settings.ContainsKey("retrievecompanyviaoutletformaterial") ? settings["retrievecompanyviaoutletformaterial"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "retrievecompanyviaoutletforweighbridge", Value = (settings.ContainsKey("retrievecompanyviaoutletforweighbridge") ? settings["retrievecompanyviaoutletforweighbridge"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "retrievecompanyviaselectedoutlet", Value = (settings.ContainsKey("retrievecompanyviaselectedoutlet") ? settings["retrievecompanyviaselectedoutlet"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "retrievecompanyviaoutletforrmc", Value = (settings.ContainsKey("retrievecompanyviaoutletforrmc") ? settings["retrievecompanyviaoutletforrmc"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "retrievecompanyviaoutletfortrade", Value = (settings.ContainsKey("retrievecompanyviaoutletfortrade") ? settings["retrievecompanyviaoutletfortrade"] : "") });
            // This item name also differs from its source key: it reads "portaldefaultcompany" but
            // is sent as "cashportaldefaultcompany".
            info.Items.Add(new ExchangeRecordItem { Name = "cashportaldefaultcompany", Value = (settings.ContainsKey("portaldefaultcompany") ? settings["portaldefaultcompany"] : "") });
            // Unlike most items, a missing key here is sent as "false" rather than an empty
            // string.
            info.Items.Add(new ExchangeRecordItem { Name = "reportgrouptradecollectionbyproductwastetype", Value = (settings.ContainsKey("reportgrouptradecollectionbyproductwastetype") ? settings["reportgrouptradecollectionbyproductwastetype"] : "false") });
            // A missing key is sent as "0", produced by Convert.ToString(0).
            info.Items.Add(new ExchangeRecordItem { Name = "advancedwastereport_componentpercentageoutput", Value = settings.ContainsKey("advancedwastereport_componentpercentageoutput") ? settings["advancedwastereport_componentpercentageoutput"] : System.Convert.ToString(0) });
            // A missing key is sent as "true".
            info.Items.Add(new ExchangeRecordItem { Name = "advancedwastereport_showlandfilled", Value = settings.ContainsKey("advancedwastereport_showlandfilled") ? settings["advancedwastereport_showlandfilled"] : "true" });
            info.Items.Add(new ExchangeRecordItem { Name = "wballowanalysisfornonkgittems", Value = (settings.ContainsKey("wballowanalysisfornonkgittems") ? settings["wballowanalysisfornonkgittems"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "wasteanalysisusecrystalreport", Value = (settings.ContainsKey("wasteanalysisusecrystalreport") ? settings["wasteanalysisusecrystalreport"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "wastereportincludezeroweightrecords", Value = (settings.ContainsKey("wastereportincludezeroweightrecords") ? settings["wastereportincludezeroweightrecords"] : "") });
            // A missing key is sent as the string "0".
            info.Items.Add(new ExchangeRecordItem { Name = "materials_ticketprint_cumulativetotals", Value = settings.ContainsKey("materials_ticketprint_cumulativetotals") ? settings["materials_ticketprint_cumulativetotals"] : "0" });
            info.Items.Add(new ExchangeRecordItem { Name = "skipsuseeachforwlprices", Value = (settings.ContainsKey("skipsuseeachforwlprices") ? settings["skipsuseeachforwlprices"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "advancedwastereport_groupwastemovement", Value = (settings.ContainsKey("advancedwastereport_groupwastemovement") ? settings["advancedwastereport_groupwastemovement"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "advancedwastereport_showexpandedcomponentdetailsoncsvexporta", Value = (settings.ContainsKey("advancedwastereport_showexpandedcomponentdetailsoncsvexporta") ? settings["advancedwastereport_showexpandedcomponentdetailsoncsvexporta"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "advancedwastereport_decimalrounding", Value = (settings.ContainsKey("advancedwastereport_decimalrounding") ? settings["advancedwastereport_decimalrounding"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "advancedwastereportnetweightformat", Value = (settings.ContainsKey("advancedwastereportnetweightformat") ? settings["advancedwastereportnetweightformat"] : "") });
            info.Items.Add(new ExchangeRecordItem { Name = "crystalreports_forceoledbadodriverconversion", Value = (settings.ContainsKey("crystalreports_forceoledbadodriverconversion") ? settings["crystalreports_forceoledbadodriverconversion"] : "") });

            // The whole settings record is queued under the fixed key "0", like the company
            // record.
            SaveToQue(TargetType.WebPortal, info, "0", wscreatedby, dc);
        }


        /// <summary>
        /// Sends only global settings, meaning rows whose Username is null or empty, and only those
        /// whose key appears in settingsKeys. The flag read below decides whether the matches go
        /// out as one serialized item or as one item per setting.
        /// </summary>
        public static void SendPortalSettings(string wscreatedby, ZalroniaDataContext dc)
        {
            var info = CreateHeaderSection(0, "portalsetting", DataType.Normal);
            // Only keys in this list reach the portal. Adding a key here is enough to include it
            // in both output forms.
            var settingsKeys = new List<string>() { "webportal_ticketsearchfromdate" };
            // Each match is projected to a LanbeZo.Setting that keeps only Key and Value. Distinct
            // is applied before ToArray materializes the result.
            var settings = dc.Settings
                .Where(a => (a.Username == "" || a.Username == null) && settingsKeys.Contains(a.Key))
                .Select(a => new LanbeZo.Setting()
                {
                    Key = a.Key,
                    Value = a.Value
                })
                .Distinct()
                .ToArray();

            // The "webportal_senddataasoneobject" setting chooses the output form. true is passed
            // to CastAsBool together with the loaded value.
            bool sendAsItem = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportal_senddataasoneobject", dc), true);

            if (sendAsItem)
            {
                // The whole array is wrapped in a LanbeZo.Settings object and serialized by
                // SerializationHelper into a single item named "singledata".
                var setts = new LanbeZo.Settings();
                setts.SettingsArray = settings;
                info.Items.Add(new ExchangeRecordItem() { Name = "singledata", Value = SerializationHelper.ConvertClassToString(setts) });
            }
            else
            {
                // Each setting key becomes an item name as it stands. If no rows match, no items
                // are added, but the empty record is still queued below.
                var settingItems = settings.Select(a => new ExchangeRecordItem() { Name = a.Key, Value = a.Value });
                info.Items.AddRange(settingItems);
            }

            SaveToQue(TargetType.WebPortal, info, "0", wscreatedby, dc);
        }

        /// <summary>
        /// Sends one payment by id. If no payment has that id, nothing is queued and no error is
        /// raised.
        /// </summary>
        public static void SendPayment(long id, string wscreatedby, ZalroniaDataContext dc)
        {
            var payment = dc.Payments.Where(a => a.Id == id).FirstOrDefault();
            if (payment != null)
            {
                var info = CreateHeaderSection(payment.Id, "payment", DataType.Normal);

                info.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = payment.Id.ToString() });
                // Nullable fields are sent as "" when they have no value. A nullable's ToString
                // uses the underlying value's ToString, so dates and amounts follow the current
                // culture's format.
                info.Items.Add(new ExchangeRecordItem() { Name = "date", Value = payment.Date.HasValue ? payment.Date.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "value", Value = payment.Value.HasValue ? payment.Value.ToString() : "" });
                // Success is sent through ToString, so a bool gives "True" or "False" rather than
                // lowercase text.
                info.Items.Add(new ExchangeRecordItem() { Name = "success", Value = payment.Success.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "name", Value = payment.Name });
                info.Items.Add(new ExchangeRecordItem() { Name = "reference", Value = payment.Reference });
                info.Items.Add(new ExchangeRecordItem() { Name = "notes", Value = payment.Notes });
                // PaymentTypeId uses the nullable's own ToString, while the ids below use
                // .Value.ToString(). Both give the same text when a value is present.
                info.Items.Add(new ExchangeRecordItem() { Name = "typeid", Value = payment.PaymentTypeId.HasValue ? payment.PaymentTypeId.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "accountid", Value = payment.AccountId.HasValue ? payment.AccountId.Value.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "skipjobid", Value = payment.SkipJobId.HasValue ? payment.SkipJobId.Value.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "weighbridgejobid", Value = payment.WeighbridgeJobId.HasValue ? payment.WeighbridgeJobId.Value.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "materialjobid", Value = payment.MaterialJobId.HasValue ? payment.MaterialJobId.Value.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = payment.Deleted.ToString() });

                // The queue key is the payment id as a string, the same id used for the header and
                // the "wid" item.
                SaveToQue(TargetType.WebPortal, info, payment.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends every payment type row, with no filter, as a separate record, and deleted rows are
        /// sent with their Deleted flag. The entity's Type property goes out under the name "code".
        /// </summary>
        public static void SendPaymentTypes(string wscreatedby, ZalroniaDataContext dc)
        {
            var types = dc.PaymentTypes.Select(a => a);
            foreach (var type in types)
            {
                var info = CreateHeaderSection(type.Id, "paymenttype", DataType.Normal);
                info.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = type.Id.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "code", Value = type.Type });
                info.Items.Add(new ExchangeRecordItem() { Name = "description", Value = type.Description });
                info.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = type.Deleted.ToString() });

                SaveToQue(TargetType.WebPortal, info, type.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues only payments linked to an account that has WebEnabled set. Each match is passed
        /// by id to SendPayment, which looks the payment up again, so there is one extra query per
        /// payment.
        /// </summary>
        public static void SendPayments(string wscreatedby, ZalroniaDataContext dc)
        {
            var records = dc.Payments.Where(a => a.Account != null && a.Account.WebEnabled);
            foreach (var rec in records)
            {
                SendPayment(rec.Id, wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends one credit card transaction by id. A missing id queues nothing, following the same
        /// pattern as SendPayment.
        /// </summary>
        public static void SendCreditCardTransaction(long id, string wscreatedby, ZalroniaDataContext dc)
        {
            var record = dc.CreditCardTransactions.Where(a => a.Id == id).FirstOrDefault();
            if (record != null)
            {
                var info = CreateHeaderSection(record.Id, "creditcardtransaction", DataType.Normal);

                info.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = record.Id.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "success", Value = record.Success.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "refund", Value = record.Refund.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "txauthno", Value = record.TxAuthNo });
                // The linked payment and account ids are sent as "" when not set, so the portal
                // receives the link fields even for unlinked transactions.
                info.Items.Add(new ExchangeRecordItem() { Name = "paymentid", Value = record.PaymentId.HasValue ? record.PaymentId.Value.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "accountid", Value = record.AccountId.HasValue ? record.AccountId.Value.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "refundamount", Value = record.RefundAmount.HasValue ? record.RefundAmount.ToString() : "" });
                info.Items.Add(new ExchangeRecordItem() { Name = "refundreason", Value = record.RefundReason });
                info.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = record.Deleted.ToString() });
                // PortalId goes through Convert.ToString rather than the HasValue pattern. If it
                // is a nullable with no value, the boxed null makes Convert.ToString(object)
                // return an empty string.
                info.Items.Add(new ExchangeRecordItem() { Name = "portalid", Value = System.Convert.ToString(record.PortalId) });

                SaveToQue(TargetType.WebPortal, info, record.Id.ToString(), wscreatedby, dc);
            }
        }

        /// <summary>
        /// Queues only transactions whose account is web-enabled. Each one is sent by id through
        /// SendCreditCardTransaction, which reloads the row.
        /// </summary>
        public static void SendCreditCardTransactions(string wscreatedby, ZalroniaDataContext dc)
        {
            var records = dc.CreditCardTransactions.Where(a => a.Account != null && a.Account.WebEnabled);
            foreach (var rec in records)
            {
                SendCreditCardTransaction(rec.Id, wscreatedby, dc);
            }
        }


        /// <summary>
        /// Sends every permit area row, deleted ones included, as its own record keyed by its id.
        /// </summary>
        public static void SendPermitAreas(string wscreatedby, ZalroniaDataContext dc)
        {
            var permitareas = dc.PermitAreas.Select(a => a);
            foreach (var permitarea in permitareas)
            {
                var info = CreateHeaderSection(permitarea.Id, "permitarea", DataType.Normal);
                info.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = permitarea.Id.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "authorizedby", Value = permitarea.AuthorizedBy });
                info.Items.Add(new ExchangeRecordItem() { Name = "description", Value = permitarea.Description });
                // Charges, days and flags are converted with ToString, so numeric values follow
                // the current culture's format.
                info.Items.Add(new ExchangeRecordItem() { Name = "charge1", Value = permitarea.Charge1.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "charge2", Value = permitarea.Charge2.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "days", Value = permitarea.Days.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "cashportalenabled", Value = permitarea.CashPortalEnabled.ToString() });
                info.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = permitarea.Deleted.ToString() });

                SaveToQue(TargetType.WebPortal, info, permitarea.Id.ToString(), wscreatedby, dc);
            }
        }
        /// <summary>
        /// Sends one phase, chosen by phaseId. The FirstOrDefault result is used without a null
        /// check, so callers must pass the id of an existing phase, and that phase must have a
        /// linked ProjectPhase.
        /// </summary>
        public static void SendAddressProjectPhases(int phaseId, string wscreatedby, ZalroniaDataContext dc)
        {
            var projectphase = dc.AddressProjectPhases.Where(a => a.Id == phaseId).FirstOrDefault();
            var info = CreateHeaderSection(projectphase.Id, "addressprojectphase", DataType.Normal);
            info.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = projectphase.Id.ToString() });
            info.Items.Add(new ExchangeRecordItem() { Name = "addressid", Value = projectphase.AddressId.ToString() });
            // Code and description are read from the linked ProjectPhase rather than from the
            // address phase row itself.
            info.Items.Add(new ExchangeRecordItem() { Name = "code", Value = projectphase.ProjectPhase.Code });
            info.Items.Add(new ExchangeRecordItem() { Name = "description", Value = projectphase.ProjectPhase.Description });
            // The from and to dates are sent through ToString with no empty-string fallback of the
            // kind SendPayment uses.
            info.Items.Add(new ExchangeRecordItem() { Name = "fromdate", Value = projectphase.FromDate.ToString() });
            info.Items.Add(new ExchangeRecordItem() { Name = "todate", Value = projectphase.ToDate.ToString() });
            info.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = projectphase.Deleted.ToString() });

            SaveToQue(TargetType.WebPortal, info, projectphase.Id.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Passes every Price entity to SendPrice one at a time, with no filter.
        /// </summary>
        public static void SendPrices(string wscreatedby, ZalroniaDataContext dc)
        {
            var prices = dc.Prices.Select(a => a);
            foreach (var price in prices)
            {
                SendPrice(price, wscreatedby, dc);
            }
        }

        /// <summary>
        /// Asks PriceHelper.GetLatestPrices for the latest prices, limited to cash-portal prices.
        /// Each result's id is then used to load the full Price entity, which is passed to
        /// SendPrice.
        /// </summary>
        public static void SendLatestPrices(string wscreatedby, ZalroniaDataContext dc)
        {
            var prices = PriceHelper.GetLatestPrices(new PriceHelper.LatestPricesArgs() { CashPortalPricesOnly = true }, dc);
            // ToList reads every latest-price result before the loop starts, so the per-price
            // lookups run only after that first result set has been fully read.
            foreach (var price in prices.ToList())
            {
                // If no Price row has the result's id, FirstOrDefault yields null, and that null
                // is what SendPrice receives.
                SendPrice(dc.Prices.Where(a => a.Id == price.id).FirstOrDefault(), wscreatedby, dc);
            }
        }
    }
}
