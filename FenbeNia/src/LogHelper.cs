/*
 * Records audit information for the application's database entities and sends plain text to
 * log4net loggers. Log writes one LoggedData row through the given data context and submits it at
 * once, stamping it with the current time, the web user (or "Service") and a version that
 * GetVersion reads from a settings file. LogAllTableChanges works on a data context that still
 * holds pending updates. It picks the updated entities of one table type and turns each changed
 * member into readable old and new strings, mostly by translating ids into codes or names through
 * lookup helpers. It then queues LoggedValue rows without submitting them, so it must run before
 * the caller's SubmitChanges. The static MyLog property caches one "Events" logger that all
 * callers share.
 */
using System;
using System.Collections.Generic;
using Zalronia.DataBase;
using System.Linq;
using System.Web;
using System.Xml;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Data.Linq;
using System.Resources;
using FenbeNia.Lookups.Customers.Address;
using FenbeNia.Lookups;
using FenbeNia.Invoice;
using FenbeNia.Lookups.Customers.Account;
using FenbeNia.Quotes;
using log4net;
using FenbeNia.Finance.Posting.CustomExternal;
using FenbeNia.Finance;
using Zalronia.Core.Invoice;
using FenbeNia.Prices;
using DataBase = Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Holds static helpers only; the one piece of shared state is the cached logger behind MyLog.
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Backing field for MyLog; it stays null until the first read or an explicit set.
        /// </summary>
        private static ILog _Log;

        public static ILog MyLog
        {
            // Creates the "Events" logger lazily on first read; if a caller sets null, the next
            // read creates it again.
            get
            {
                if (_Log == null)
                {
                    _Log = log4net.LogManager.GetLogger("Events");
                }
                return _Log;
            }
            // Lets callers replace the shared logger with any ILog; the value is stored as given
            // and returned by every later read.
            set
            {
                _Log = value;
            }
        }

        /// <summary>
        /// Writes one LoggedData row. A data context must be passed even though the parameter
        /// defaults to null, because the row is queued on dc and SubmitChanges runs at once, which
        /// also submits any other changes already pending in that context.
        /// </summary>
        public static void Log(  LogAction action, string text,  int? accountId = null,  int? addressId = null,  string lookupId = null,  LogType type = LogType.Other, ZalroniaDataContext dc = null)
        {
            // The user is the request's identity name inside a web request and the literal
            // "Service" otherwise. The action enum is stored by name and the type enum by its
            // integer value. GetVersion loads a file on each call, so inside a request every
            // logged row costs one file read.
            dc.LoggedDatas.InsertOnSubmit(new LoggedData
            {
                ActionDate = System.DateTime.Now,
                User = System.Web.HttpContext.Current != null ? System.Web.HttpContext.Current.User.Identity.Name : "Service",
                AccountId = accountId,
                AddressId = addressId,
                Action = action.ToString(),
                Reason = text,
                LookupId = lookupId,
                LoggedType = (int)type,
                ZalroniaVersion = GetVersion()
            });

            // Saves the row immediately instead of leaving it for the caller's own submit.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Returns the text of the first version element in /Deploy/settings.xml under the site
        /// root. It returns an empty string outside a web request or when the file has no such
        /// element. The file is loaded afresh on every call, and a missing or malformed file makes
        /// Load throw.
        /// </summary>
        public static string GetVersion()
        {
            string version = "";
            XmlDocument xdoc = new XmlDocument();
            var context = HttpContext.Current;
            if (context != null)
            {
                // MapPath turns the site-relative path into a physical file path, which is why
                // this branch runs only when there is a current request.
                xdoc.Load(context.Server.MapPath("/Deploy/settings.xml"));

                XmlNodeList version_nodeList = xdoc.GetElementsByTagName("version");
                // XmlNodeList's indexer returns null when the list is empty, so this check covers
                // a file that has no version element.
                if (version_nodeList != null && version_nodeList[0] != null)
                {
                    version = version_nodeList[0].InnerText;
                }
            }

            return version;
        }

        /// <summary>
        /// Writes to the "Errors" logger at Info level, not Error; the logger is fetched by name on
        /// every call rather than cached.
        /// </summary>
        public static void LogErrorTo4Net(string text)
        {
            ILog Log = LogManager.GetLogger("Errors");

            Log.Info(text);
        }

        /// <summary>
        /// Works like LogErrorTo4Net but writes to the "Events" logger, the same name MyLog uses by
        /// default.
        /// </summary>
        public static void LogEventTo4Net(string text)
        {
            ILog Log = LogManager.GetLogger("Events");

            Log.Info(text);
        }

        /// <summary>
        /// Must run before dc.SubmitChanges, because it reads the pending change set and the
        /// tracked original values, and those are gone once the changes are saved. Only updates are
        /// logged, never inserts or deletes. Every row is filed under the given logTableType and
        /// lookupId, whichever entity the change came from. The rows are only queued on dc, so they
        /// are saved by the caller's next SubmitChanges. res, when given, maps member names to
        /// display labels.
        /// </summary>
        public static void LogAllTableChanges(long lookupId, LogTableType logTableType, ResourceManager res, ZalroniaDataContext dc)
        {
            // GetChangeSet lists every pending update in the context, across all tables.
            IList<object> updatedEntities = dc.GetChangeSet().Updates;
            // Keeps only entities whose runtime type is exactly the mapped class; comparing
            // GetType() with equality leaves out derived types. The default branch keeps every
            // updated entity.
            switch (logTableType)
            {
                case LogTableType.Account:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(DataBase.Account)).ToList();
                    break;
                case LogTableType.Address:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(Address)).ToList();
                    break;
                case LogTableType.SkipOrder:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(SkipOrder)).ToList();
                    break;
                case LogTableType.SkipOrderCharge:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(SkipOrderCharge)).ToList();
                    break;
                case LogTableType.SkipJob:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(SkipJob)).ToList();
                    break;
                case LogTableType.MaterialOrder:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(MaterialOrder)).ToList();
                    break;
                case LogTableType.TradeContract:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(TradeContract)).ToList();
                    break;
                case LogTableType.TradeContractSurcharge:
                    // TradeContractSurcharge changes live on TradeContractItem entities. Several
                    // field labels further down are renamed only for this table type.
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(TradeContractItem)).ToList();
                    break;
                case LogTableType.Quote:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(Quote)).ToList();
                    break;
                case LogTableType.Transaction:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(DataBase.Transaction)).ToList();
                    break;
                case LogTableType.TransItem:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(TransactionItem)).ToList();
                    break;
                case LogTableType.TransactionHeaderItem:
                    // Header and line changes are logged together and then relabelled as
                    // TransItem. That way the TransItem-only rules below (skipped id fields, the
                    // Net Price label) apply to both, and the rows show TransItem as their table.
                    updatedEntities = updatedEntities.Where(ec => (ec.GetType() == typeof(TransactionItem) || ec.GetType() == typeof(DataBase.Transaction))).ToList();
                    logTableType = LogTableType.TransItem;
                    break;
                case LogTableType.Collection:
                    updatedEntities = updatedEntities.Where(ec => (ec.GetType() == typeof(Collection) || ec.GetType() == typeof(Collection))).ToList();
                    logTableType = LogTableType.Collection;
                    break;
                case LogTableType.Price:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(DataBase.Price)).ToList();
                    break;
                case LogTableType.RMCOrder:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(RMCOrder)).ToList();
                    break;
                case LogTableType.RMCOrderItem:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(RMCOrderItem)).ToList();
                    break;
                case LogTableType.RMCJob:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(RMCJob)).ToList();
                    break;
                case LogTableType.RMCJobItem:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(RMCJobItem)).ToList();
                    break;
                case LogTableType.RMCJobItemItem:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(RMCJobItemItem)).ToList();
                    break;
                case LogTableType.RoundTemplate:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(RoundTemplate)).ToList();
                    break;
                case LogTableType.AccountContact:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(Contact)).ToList();
                    break;
                case LogTableType.ProductCharge:
                    updatedEntities = updatedEntities.Where(ec => ec.GetType() == typeof(ProductCharge)).ToList();
                    break;
                default:
                    break;
            }

            // All queued rows share the one timestamp dt, so the changes from a single call can be
            // grouped by Created.
            List<LoggedValue> Values = new List<LoggedValue>();
            DateTime dt = System.DateTime.Now;

            foreach (Object entity in updatedEntities)
            {
                // The list is untyped, so the runtime type is needed for GetTable to find the
                // table that tracks this entity.
                Type EntityType = entity.GetType();

                // GetModifiedMembers compares each tracked member's original value with its
                // current value and returns only those that differ, so unchanged members never
                // reach the loop below.
                List<ModifiedMemberInfo> fields = dc.GetTable(EntityType).GetModifiedMembers(entity).ToList();

                foreach (ModifiedMemberInfo field in fields)
                {
                    //convert to string
                    string fieldName = Convert.ToString(field.Member.Name);
                    // When set, member_name_override wins over both the raw member name and the
                    // resource label.
                    string member_name_override = "";
                    // Convert.ToString turns null into an empty string, so original and current
                    // are never null here and the Trim calls below cannot meet a null.
                    string original = Convert.ToString(field.OriginalValue);
                    string current = Convert.ToString(field.CurrentValue);

                    // Audit-stamp members change on every save and are never logged.
                    if (fieldName != "LastModified" && fieldName != "LastModifiedBy" && fieldName != "LastUpdatedBy" && fieldName != "LastUpdated")
                    {
                        // The comparison is on trimmed text, so a change that only adds or removes
                        // surrounding spaces, such as "ABC " to "ABC", produces no row.
                        if (original.Trim() != current.Trim())
                        {
                            //parse bool data type
                            var propInfo = (System.Reflection.PropertyInfo)field.Member;
                            // The cast requires every mapped member to be a property. Booleans
                            // become Yes or No, with null read as false. A change from null to
                            // false therefore passes the text check ("" against "False") and is
                            // still logged, as No to No.
                            if (propInfo.PropertyType == typeof(Boolean) || propInfo.PropertyType == typeof(Boolean?))
                            {
                                original = (Boolean)(field.OriginalValue == null ? false : field.OriginalValue) ? "Yes" : "No";
                                current = (Boolean)(field.CurrentValue == null ? false : field.CurrentValue) ? "Yes" : "No";
                            }

                            // Member names are matched in lower case whatever entity they belong
                            // to, so any table with a member of that name gets the same
                            // translation. Most cases replace raw ids with codes or descriptions
                            // looked up through dc, one lookup per side.
                            switch (fieldName.ToLower())
                            {
                                //interpret the IDs
                                case "restrictedinoutletids":
                                    {
                                        // The stored value is a list of outlet ids in text form,
                                        // and both sides are turned into outlet codes.
                                        original = OutletHelper.GetOutletCodeStringFromStringList(original, dc);
                                        current = OutletHelper.GetOutletCodeStringFromStringList(current, dc);
                                        break;
                                    }
                                case "paymenttypeoutdefaultid":
                                    {
                                        // Blank values stay empty. Otherwise the integer is cast
                                        // to PaymentMethodType and logged by its enum name; a
                                        // number with no named member is logged as the number
                                        // itself.
                                        if (!string.IsNullOrEmpty(original))
                                        {
                                            original = Convert.ToString((PaymentMethodType)original.ToNullInt32().Value);
                                        }
                                        if (!string.IsNullOrEmpty(current))
                                        {
                                            current = Convert.ToString((PaymentMethodType)current.ToNullInt32().Value);
                                        }
                                        break;
                                    }
                                case "invoicetermsid":
                                    {
                                        // These helpers take a nullable id, so an empty value is
                                        // passed as null rather than as 0.
                                        original = AccountHelper.GetAccountTermDescFromId(original.ToNullInt32(), dc);
                                        current = AccountHelper.GetAccountTermDescFromId(current.ToNullInt32(), dc);
                                        break;
                                    }
                                case "invoicetypeid":
                                    {
                                        // Blank values are kept as they are; otherwise
                                        // Convert.ToInt32 needs the text to be a whole number.
                                        original = string.IsNullOrWhiteSpace(original) ? original : InvoiceBase.GetInvoiceFrequencyType(Convert.ToInt32(original));
                                        current = string.IsNullOrWhiteSpace(current) ? current : InvoiceBase.GetInvoiceFrequencyType(Convert.ToInt32(current));
                                        break;
                                    }

                                case "pricegroupid":
                                    {
                                        original = PriceGroupHelper.GetPriceGroupDescriptionFromId(original.ToNullInt32(), dc);
                                        current = PriceGroupHelper.GetPriceGroupDescriptionFromId(current.ToNullInt32(), dc);
                                        break;
                                    }
                                case "accountid":
                                    {
                                        // Account and address ids are logged as the matching
                                        // account and address numbers.
                                        original = AccountHelper.GetAccountNoFromAccountId(original.ToNullInt32(), dc);
                                        current = AccountHelper.GetAccountNoFromAccountId(current.ToNullInt32(), dc);
                                        break;
                                    }
                                case "addressid":
                                    {
                                        original = AddressHelper.GetAddressNoFromAddressId(original.ToNullInt32(), dc);
                                        current = AddressHelper.GetAddressNoFromAddressId(current.ToNullInt32(), dc);
                                        break;
                                    }
                                case "accountsegmentid":
                                    {
                                        original = AccountSegmentHelper.GetDescriptionFromId(original.ToNullInt32(), dc);
                                        current = AccountSegmentHelper.GetDescriptionFromId(current.ToNullInt32(), dc);
                                        break;
                                    }
                                case "deliveryaddresstypeid":
                                case "addresstypeid":
                                    {
                                        // From here on, many cases convert the raw member value
                                        // with Convert.ToInt32, which turns null into 0, so a
                                        // cleared id is looked up as id 0.
                                        original = AddressTypeHelper.GetCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = AddressTypeHelper.GetCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }

                                case "invoicecategoryid":
                                    {
                                        // Queries InvoiceCategories once for each side.
                                        // FirstOrDefault gives null when no category has that id,
                                        // which leaves that side empty.
                                        original = dc.InvoiceCategories.Where(a => a.Id == Convert.ToInt32(field.OriginalValue)).Select(a => a.Name).FirstOrDefault();
                                        current = dc.InvoiceCategories.Where(a => a.Id == Convert.ToInt32(field.CurrentValue)).Select(a => a.Name).FirstOrDefault();
                                        break;
                                    }

                                case "onstop":
                                    {
                                        //log on stop separately
                                        if (logTableType == LogTableType.Address)
                                        {
                                            // Besides the field row, a stop change on an Address
                                            // or Account also writes a separate Info event through
                                            // LoggedDataHelper.Log, and for an Address the account
                                            // id is found from lookupId. Other table types get
                                            // only the field row. lookupId is narrowed to int for
                                            // these calls.
                                            string stopText = string.Format("Address {0} stop",
                                            ((Boolean)field.CurrentValue ? "put on" : "taken off"));
                                            LoggedDataHelper.Log(LogAction.Info, stopText, AccountHelper.GetAccountIdFromAddressId((int)lookupId, dc), (int)lookupId, "", LogType.Event, dc, true);
                                        }
                                        else if (logTableType == LogTableType.Account)
                                        {
                                            string stopText = string.Format("Account {0} stop",
                                            ((Boolean)field.CurrentValue ? "put on" : "taken off"));
                                            LoggedDataHelper.Log(LogAction.Info, stopText, (int)lookupId, null, "", LogType.Event, dc, true);
                                        }
                                        // These direct bool casts need both values to be non-null;
                                        // the Yes or No result matches the general bool handling
                                        // above.
                                        original = (Boolean)field.OriginalValue ? "Yes" : "No";
                                        current = (Boolean)field.CurrentValue ? "Yes" : "No";
                                        break;
                                    }


                                case "vatcodeid":
                                    {
                                        original = VATCodeHelper.GetVatCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = VATCodeHelper.GetVatCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "ewccodeid":
                                    {
                                        original = EWCHelper.GetEWCCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = EWCHelper.GetEWCCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "zoneid":
                                    {
                                        original = ZoneHelper.GetZoneCodeFromId(Convert.ToInt32(field.OriginalValue), true, dc);
                                        current = ZoneHelper.GetZoneCodeFromId(Convert.ToInt32(field.CurrentValue), true, dc);
                                        break;
                                    }
                                case "areaid":
                                case "areacodeid":
                                    {
                                        // This continue acts on the enclosing foreach over fields,
                                        // not on the switch. For transaction lines the field is
                                        // therefore dropped entirely and no row is written. The
                                        // other TransItem checks below behave the same way.
                                        if (logTableType == LogTableType.TransItem)
                                        {
                                            continue;
                                        }
                                        original = AreaHelper.GetAreaCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = AreaHelper.GetAreaCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "siccodeid":
                                case "siccodeoverrideid":
                                    {
                                        original = SicCodeHelper.GetSicCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = SicCodeHelper.GetSicCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "salesrepid":
                                case "repid":
                                    {
                                        original = SalesRepHelper.GetSalesRepCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = SalesRepHelper.GetSalesRepCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "productid":
                                case "stockfallthroughproductid":
                                    {
                                        if (logTableType == LogTableType.TransItem)
                                        {
                                            continue;
                                        }
                                        original = ProductHelper.GetProductCode(Convert.ToInt32(field.OriginalValue), dc);
                                        current = ProductHelper.GetProductCode(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "producttypeid":
                                    {
                                        original = ProductTypeHelper.GetProductTypeCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = ProductTypeHelper.GetProductTypeCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "wastetypeid":
                                case "wastetypeproductid":
                                    {
                                        if (logTableType == LogTableType.TransItem)
                                        {
                                            continue;
                                        }
                                        // Waste-type ids resolve through ProductHelper to product
                                        // codes, just like productid.
                                        original = ProductHelper.GetProductCode(Convert.ToInt32(field.OriginalValue), dc);
                                        current = ProductHelper.GetProductCode(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "outletid":
                                case "tipoutletid":
                                case "defaultoutletid":
                                    {
                                        if (logTableType == LogTableType.TransItem)
                                        {
                                            continue;
                                        }
                                        original = OutletHelper.GetOutletCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = OutletHelper.GetOutletCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "activityid":
                                case "activitycodeid":
                                    {
                                        if (logTableType == LogTableType.TransItem)
                                        {
                                            continue;
                                        }
                                        original = FenbeNia.Lookups.ActivityCodeHelper.GetActivityCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = FenbeNia.Lookups.ActivityCodeHelper.GetActivityCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "supplierfromid":
                                // Supplier-from, supplier and haulier ids all log supplier codes,
                                // except on transaction lines, where they are dropped.
                                case "supplierid":
                                case "haulierid":
                                    {
                                        if (logTableType == LogTableType.TransItem)
                                        {
                                            continue;
                                        }
                                        original = SupplierHelper.GetSupplierCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = SupplierHelper.GetSupplierCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "sourceid":
                                    {
                                        original = SourceHelper.GetSourceCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = SourceHelper.GetSourceCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "totalprice":
                                    {
                                        // Only the label changes, for transaction lines; the value
                                        // is logged as it is. Because fieldName is changed rather
                                        // than member_name_override, the resource lookup below
                                        // still runs on the new name.
                                        if (logTableType == LogTableType.TransItem)
                                        {
                                            fieldName = "Net Price";
                                        }
                                        break;
                                    }

                                case "taxcodeid":
                                    {
                                        original = TaxCodeHelper.GetTaxCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = TaxCodeHelper.GetTaxCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }

                                case "vehicletypeid":
                                    {
                                        // As with totalprice, setting fieldName rather than the
                                        // override lets the resource lookup relabel it again.
                                        fieldName = "Vehicle Type";
                                        original = VehicleTypeHelper.GetVehicleTypeCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = VehicleTypeHelper.GetVehicleTypeCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "unitofsaleid":
                                case "unitid":
                                    {
                                        // Both unit member names log under the single label Unit.
                                        fieldName = "Unit";
                                        original = UnitOfSaleHelper.GetUnitOfSaleCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = UnitOfSaleHelper.GetUnitOfSaleCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }

                                case "state":
                                    {
                                        // Enum.GetName returns null for a number with no named
                                        // value, so such a side is logged as empty.
                                        original = Enum.GetName(typeof(WasteState), Convert.ToInt32(field.OriginalValue));
                                        current = Enum.GetName(typeof(WasteState), Convert.ToInt32(field.CurrentValue));
                                        break;
                                    }

                                case "typeofwaste":
                                    {
                                        original = Enum.GetName(typeof(TypeOfWaste), Convert.ToInt32(field.OriginalValue));
                                        current = Enum.GetName(typeof(TypeOfWaste), Convert.ToInt32(field.CurrentValue));
                                        break;
                                    }
                                case "companyid":
                                    {
                                        original = CompanyHelper.GetCompanyCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = CompanyHelper.GetCompanyCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "locationid":
                                    {
                                        original = FenbeNia.Lookups.LocationHelper.GetLocationCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = FenbeNia.Lookups.LocationHelper.GetLocationCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "questionnaireid":
                                case "weighbridgequestionnaireid":
                                    {
                                        // Both questionnaire links log the questionnaire name
                                        // instead of its id.
                                        original = QuestionnaireHelper.GetQuestionnaireName(Convert.ToInt32(field.OriginalValue), dc);
                                        current = QuestionnaireHelper.GetQuestionnaireName(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "prodprice":
                                    {
                                        // This override and the ones for lastrentaldate,
                                        // scheduledfor and qty apply only to
                                        // TradeContractSurcharge rows. For other tables these
                                        // names go through the resource lookup.
                                        if (logTableType == LogTableType.TradeContractSurcharge)
                                        {
                                            member_name_override = "Unit Price";
                                        }
                                        break;
                                    }
                                case "lastrentaldate":
                                    {
                                        if (logTableType == LogTableType.TradeContractSurcharge)
                                        {
                                            member_name_override = "End Date";
                                        }
                                        break;
                                    }
                                case "scheduledfor":
                                    {
                                        if (logTableType == LogTableType.TradeContractSurcharge)
                                        {
                                            member_name_override = "Start Date";
                                        }
                                        break;
                                    }

                                case "linkedbuildtype":
                                    {
                                        // Only 0 and 1 get labels; any other value keeps its plain
                                        // text.
                                        if (Convert.ToString(field.OriginalValue) == "0")
                                        {
                                            original = "Combined";
                                        }
                                        else if (Convert.ToString(field.OriginalValue) == "1")
                                        {
                                            original = "Max 1 Item";
                                        }
                                        if (Convert.ToString(field.CurrentValue) == "0")
                                        {
                                            current = "Combined";
                                        }
                                        else if (Convert.ToString(field.CurrentValue) == "1")
                                        {
                                            current = "Max 1 Item";
                                        }
                                        break;
                                    }
                                case "qty":
                                    {
                                        if (logTableType == LogTableType.TradeContractSurcharge)
                                        {
                                            member_name_override = "Visits Per Freq";
                                        }
                                        break;
                                    }
                                case "statusid":
                                    {
                                        // Only quotes translate statusid into a status code; other
                                        // tables log the raw number.
                                        if (logTableType == LogTableType.Quote)
                                        {
                                            original = QuoteHelper.Get_QuoteStatusCode_ById(Convert.ToInt32(field.OriginalValue), dc);
                                            current = QuoteHelper.Get_QuoteStatusCode_ById(Convert.ToInt32(field.CurrentValue), dc);
                                        }
                                        break;
                                    }
                                case "projectphaseid":
                                    {
                                        fieldName = "Project Phase";
                                        original = ProjectPhaseHelper.Get_ProjectPhaseCode_ForId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = ProjectPhaseHelper.Get_ProjectPhaseCode_ForId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "priceupdatetype":
                                    {
                                        // The direct cast needs the boxed value to be an int or
                                        // null; any other numeric type would fail to unbox.
                                        original = PriceHelper.GetPriceUpdateType((int?)field.OriginalValue);
                                        current = PriceHelper.GetPriceUpdateType((int?)field.CurrentValue);
                                        break;
                                    }
                                case "currencyid":
                                    {
                                        original = FenbeNia.Finance.CurrencyHelper.GetCurrencyCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = FenbeNia.Finance.CurrencyHelper.GetCurrencyCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "purchasesupplierid":
                                {
                                        // Changes to this member are never logged.
                                        continue;
                                    }
                                    case "thirdpartyfinance_xmlpostingtemplateid":
                                    {
                                        // Unlike the Convert.ToInt32 cases, this reads the id
                                        // through its text with ToNullInt32, as the other
                                        // nullable-id cases do.
                                        original = XmlFeedHelper.Get_ExternalFeedName(Convert.ToString(field.OriginalValue).ToNullInt32(), dc);
                                        current = XmlFeedHelper.Get_ExternalFeedName(Convert.ToString(field.CurrentValue).ToNullInt32(), dc);
                                        break;
                                    }
                                case "thirdpartyfinance_type":
                                    {
                                        original = Enum.GetName(typeof(Invoice3rdPartyPostMethod), Convert.ToInt32(field.OriginalValue));
                                        current = Enum.GetName(typeof(Invoice3rdPartyPostMethod), Convert.ToInt32(field.CurrentValue));
                                        break;
                                    }
                                case "spreadingsupplierid":
                                    {
                                        // The supplier id is shown as a supplier code under a
                                        // fixed label.
                                        member_name_override = "Spreader Code";
                                        original = SupplierHelper.GetSupplierCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = SupplierHelper.GetSupplierCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "spreadingunitrate":
                                    {
                                        member_name_override = "Spreader Unit Rate";
                                        break;
                                    }
                                case "createinvoiceselfbill":
                                    {
                                        member_name_override = "Create Self Bill";
                                        break;
                                    }
                                case "createspreaderselfbill":
                                    {
                                        member_name_override = "Create Spreader Self Bill";
                                        break;
                                    }
                                case "contacttypeid": {
                                        original = FenbeNia.Lookups.ContactTypeHelper.GetContactTypeCodeFromId(Convert.ToInt32(field.OriginalValue), dc);
                                        current = FenbeNia.Lookups.ContactTypeHelper.GetContactTypeCodeFromId(Convert.ToInt32(field.CurrentValue), dc);
                                        break;
                                    }
                                case "dplastechecked": {
                                        // Only the date part is logged; the null-conditional keeps
                                        // a null date as null, which leaves that side empty.
                                        original = ((DateTime?)field.OriginalValue)?.ToShortDateString();
                                        current = ((DateTime?)field.CurrentValue)?.ToShortDateString();
                                        break;
                                    }
                            }

                            //get string name of field
                            if (!string.IsNullOrWhiteSpace(member_name_override))
                            {
                                fieldName = member_name_override;
                            }
                            else
                            {
                                // Without an override, the label comes from the resource set when
                                // it has a non-blank entry for the name. ResourceManager.GetString
                                // returns null for a missing key, which leaves the name unchanged.
                                if (res != null)
                                {
                                    string val = res.GetString(fieldName);
                                    if (!string.IsNullOrWhiteSpace(val))
                                    {
                                        fieldName = val;
                                    }
                                }
                            }

                            // Unlike Log, which falls back to "Service", rows written here outside
                            // a web request carry "Unknown".
                            string user = System.Web.HttpContext.Current != null ? System.Web.HttpContext.Current.User.Identity.Name : "Unknown";

                            // This check comes after the resource lookup, so it applies only when
                            // the name is still PPU at this point.
                            if (fieldName == "PPU")
                            {
                                fieldName = "Extra Charge PPU";
                            }

                            // A row is kept when either side has text; when both translations come
                            // back null or empty, nothing is logged for the field. Example:
                            // AccountId changes from 12 to 15 on an Account. Both sides become
                            // account numbers, the label comes from res, and the row is filed with
                            // Table "Account" and TableId set to lookupId.
                            if (!string.IsNullOrEmpty(original) || !string.IsNullOrEmpty(current))
                                Values.Add(new DataBase.LoggedValue
                                {
                                    Created = dt,
                                    CreatedBy = user,
                                    Table = logTableType.ToString(),
                                    TableId = lookupId.ToString(),
                                    Field = fieldName,
                                    OldValue = original,
                                    NewValue = current
                                });
                        }
                    }
                }
            }

            // Rows are queued in order of field name and saved by the caller's SubmitChanges,
            // together with the changes they describe.
            dc.LoggedValues.InsertAllOnSubmit(Values.OrderBy(l => l.Field));
        }

        /// <summary>
        /// Holds a message text and a flag saying whether it counts as a warning.
        /// </summary>
        public class MessageReturn
        {
            public Boolean IsWarning { get; set; }
            public string Message { get; set; }
        }
    }
}
