/*
 * Builds, saves and logs a new address for a quote's account, taking its name and lines from
 * either the quote's account-address fields or its delivery-address fields, depending on the flag.
 * The SIC code and sales rep come from the quote first and from the account second. VAT, invoice
 * grouping, load size, priority and order reference values start from application defaults and may
 * then be replaced from the account when database settings allow. The address is geocoded, given
 * the quote's area and zone, then inserted and submitted through the supplied data context before
 * the creation is logged.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Linq;

namespace FenbeNia.Quotes
{
    /// <summary>
    /// Container to hold helper function relating to quote records
    /// </summary>
    public partial class QuoteHelper
    {
        /// <summary>
        /// Create a new address as the account delivery address from the details provided on the quote
        /// record
        /// </summary>
        /// <param name="quote">The quote to use to build the address</param>
        /// <param name="userName">The user performing the action</param>
        /// <param name="addFromAcc">Load the details from the accounts main address</param>
        /// <param name="dc">The data context of the call</param>
        /// <returns>New address</returns>
        private static Address CreateAccountAddressFromQuote(Quote quote, string userName, bool addFromAcc, ZalroniaDataContext dc)
        {
            // Created and LastModified each read the clock separately, so the two values can
            // differ slightly.
            var newAddress = new Address
            {
                Created = DateTime.Now,
                CreatedBy = userName,
                LastModified = DateTime.Now,
                LastModifiedUser = userName
            };

            // When true, name and lines come from the quote's AccountAddress fields; when false,
            // they come from its Delivery fields, which also supply the address type.
            if (addFromAcc)
            {
                newAddress.AddressNo = SettingsHelper.GetNextAddressNo(dc).ToString();
                // Without a main address on the account, the address type is left unset in this
                // branch.
                if (quote.Account?.Address != null)
                {
                    newAddress.AddressTypeId = quote.Account.Address.AddressTypeId;
                }
                newAddress.Name = quote.AccountAddressName;
                newAddress.Line1 = quote.AccountAddressLine1;
                newAddress.Line2 = quote.AccountAddressLine2;
                newAddress.Line3 = quote.AccountAddressLine3;
                newAddress.Town = quote.AccountAddressTown;
                newAddress.Postcode = quote.AccountAddressPostcode;
            }
            else
            {
                // Each branch draws a new address number. The account branch takes its address
                // type from the account's main address, when there is one.
                newAddress.AddressNo = SettingsHelper.GetNextAddressNo(dc).ToString();
                newAddress.Name = quote.DeliveryAddressName;
                newAddress.Line1 = quote.DeliveryAddressLine1;
                newAddress.Line2 = quote.DeliveryAddressLine2;
                newAddress.Line3 = quote.DeliveryAddressLine3;
                newAddress.Town = quote.DeliveryAddressTown;
                newAddress.Postcode = quote.DeliveryAddressPostcode;
                newAddress.AddressTypeId = quote.DeliveryAddressTypeId;
            }

            // Load the SIC code and SalesRep details from the quote (if possible) or from the parent account
            if (!string.IsNullOrEmpty(quote.SicCode))
            {
                // A non-empty quote code takes precedence even if the lookup finds nothing; the
                // account's SIC id is tried only when the quote has no code.
                newAddress.SicCode = SicCodeHelper.GetSicCodeFromCode(quote.SicCode, dc);
            } 
            else if (quote.Account?.SicCodeId != null)
            {
                newAddress.SicCode = SicCodeHelper.GetSicFromId(quote.Account.SicCodeId.Value, dc);
            }

            // Same precedence as the SIC code: the quote's rep, else the account's rep, else no
            // rep.
            if (quote.SalesRepId != null)
            {
                newAddress.SalesRep = SalesRepHelper.GetSalesRepFromId(quote.SalesRepId.Value, dc);
            }
            else if (quote.Account?.SalesRepId != null)
            {
                newAddress.SalesRep = SalesRepHelper.GetSalesRepFromId(quote.Account.SalesRepId.Value, dc);
            }

            // Needs both the setting (read with false as its fallback) and a VAT code on the
            // account's main address; otherwise the configured default VAT code applies.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteusevatfromprimaryaccountaddress", dc), false) && quote.Account?.Address?.VATCode != null)
            {
                newAddress.VATCodeId = quote.Account.Address.VATCodeId;
            }
            else
            {
                newAddress.VATCodeId = AppConfig.Value.Defaults.VatCode;
            }
            
            // A null level-1 default becomes 0, while the level-2 and level-3 defaults are copied
            // as they stand.
            newAddress.InvoiceGroupLevel1 = AppConfig.Value.Defaults.InvoiceGroupLevel1 ?? 0;
            newAddress.InvoiceTradeGroupLevel1 = AppConfig.Value.Defaults.TradeInvoiceGroupLevel1 ?? 0;
            newAddress.InvoiceGroupLevel2 = AppConfig.Value.Defaults.InvoiceGroupingLevel2;
            newAddress.InvoiceGroupLevel3 = AppConfig.Value.Defaults.InvoiceGroupingLevel3;
            newAddress.CongestionCharge = AppConfig.Value.Defaults.CongestionCharge;

            if (!string.IsNullOrEmpty(AppConfig.Value.Defaults.LoadSize))
            {
                // A non-numeric LoadSize setting makes Convert.ToInt32 throw a FormatException, so
                // the method stops before anything is inserted.
                newAddress.LoadSize = Convert.ToInt32(AppConfig.Value.Defaults.LoadSize);
            }

            // If priority has not been specified set it to 3
            newAddress.Priority = string.IsNullOrEmpty(AppConfig.Value.Defaults.Priority) ? 3 : Convert.ToInt32(AppConfig.Value.Defaults.Priority);

            // Order reference settings
            newAddress.OrderRefRequired = AppConfig.Value.Defaults.OrderRefRequired;
            // These defaults are replaced below when the account-default setting is on.
            newAddress.OrderNoJobUnique = AppConfig.Value.Defaults.JobUniqueOrderNo;

            // JobRefRequired is assigned only in this branch, so otherwise it keeps whatever value
            // a new Address starts with.
            if (quote.Account?.Address != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultuseaccdefaultaddresssetting", dc), false))
            {
                newAddress.OrderRefRequired = quote.Account.Address.OrderRefRequired;
                newAddress.JobRefRequired = quote.Account.Address.JobRefRequired;
                newAddress.OrderNoJobUnique = quote.Account.Address.OrderNoJobUnique;
            }

            if (quote.Account?.Address != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultuseaccinvoicesettings", dc), false))
            {
                // Level-1 values keep the defaults when the account has none, but levels 2 and 3
                // always take whatever the account holds in this branch.
                if (quote.Account.InvoiceGroupLevel1.HasValue)
                {
                    newAddress.InvoiceGroupLevel1 = quote.Account.InvoiceGroupLevel1.Value;
                }

                newAddress.InvoiceGroupLevel2 = quote.Account.InvoiceGroupLevel2;
                newAddress.InvoiceGroupLevel3 = quote.Account.InvoiceGroupLevel3;

                if (quote.Account.InvoiceTradeGroupLevel1.HasValue)
                {
                    newAddress.InvoiceTradeGroupLevel1 = quote.Account.InvoiceTradeGroupLevel1.Value;
                }
            }

            newAddress.Live = true;

            // Geocoding runs on the filled-in address before it is saved.
            AddressHelper.GeocodeAddressPosition(newAddress, dc);
            newAddress.AreaId = quote.AreaCodeId;
            newAddress.ZoneId = quote.ZoneId;
            
            dc.Addresses.InsertOnSubmit(newAddress);
            // Submitting before logging lets the log entry use the Id of the saved address.
            dc.SubmitChanges();
            
            // For example, quote 42 gives "Account address created from Quote Id 42".
            var msg = "Account address created from Quote Id " + quote.Id;
            LogHelper.Log(LogAction.Create, msg, null, newAddress.Id, "",
                LogType.Address, dc);

            return newAddress;
        }
    }
}
