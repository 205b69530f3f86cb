/*
 * Static helpers that look up, format, create, update and soft-delete address rows through a LINQ
 * to SQL data context; each method that reads the database takes that context as a parameter.
 * Lookups convert between address number, id, name, portal id and external references. Five
 * compiled queries, held in static fields, serve the most common conversions, and each of them
 * skips rows flagged Deleted. Formatting methods join only the non-empty parts of an address into
 * one line. Every CreateUpdateAddress overload ends in one method that seeds a new row from
 * account and settings defaults, applies the given fields, submits, logs and may send the address
 * to the web portal; CreateNewAddress resolves the account before that call and links the address
 * to it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Linq;
using System.Web;
using System.Web.UI.WebControls;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging;
using ZalroniaStoreDatabase;
using FenbeNia.External.WebPortal;
using FenbeNia.External;
using FenbeNia.Transactions;

namespace FenbeNia
{
    /// <summary>
    /// Has no instance members: every method is static and the rest are nested types. State
    /// therefore lives only in the data context passed in and in the compiled query fields.
    /// </summary>
    public class AddressHelper
    {

        /// <summary>
        /// Input for CreateNewAddress. AccountNo, AccountNoNew, AddressName, Address1 to Address4
        /// and County are cleaned with StringHelper.RemoveInvalidChrs there. PostCode, ZoneCode,
        /// Area, Rep, SicCode, the access times and the type and VAT codes are passed on as given.
        /// </summary>
        public class AddressParams
        {
            public string AccountNo { get; set; }
            /// <summary>
            /// When it holds any non-blank text, it replaces AccountNo as the account number to
            /// find or create, and it is upper-cased before cleaning.
            /// </summary>
            public string AccountNoNew { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            /// <summary>
            /// Passed to CreateUpdateAddress as the town argument.
            /// </summary>
            public string Address4 { get; set; }
            public string County { get; set; }
            public string PostCode { get; set; }
            public string ZoneCode { get; set; }
            public string Area { get; set; }
            public string Rep { get; set; }
            public string SicCode { get; set; }
            /// <summary>
            /// Converted to text for CreateUpdateAddress. A null becomes an empty string, so the
            /// SIC code is looked up by SicCode instead; a value set here takes priority over
            /// SicCode.
            /// </summary>
            public int? SicCodeId { get; set; }
            public string FromAccessTime { get; set; }
            public string ToAccessTime { get; set; }
            public string AddressTypeCode { get; set; }
            /// <summary>
            /// Passed to the account lookup-or-create call.
            /// </summary>
            public bool CashSale { get; set; }
            /// <summary>
            /// Set on the address returned by CreateUpdateAddress, replacing the default taken from
            /// settings.
            /// </summary>
            public bool WasteAnalyzerRequired { get; set; }
            public string VATCode { get; set; }
            public string ExternalReference1 { get; set; }
        }

        /// <summary>
        /// Compiled once per process and reusable with any data context. Returns the id of the
        /// first non-deleted address with exactly this number; the cast to int? makes
        /// FirstOrDefault return null rather than 0 when nothing matches.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledAddressIdFromAddressNo =
            CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string value) =>
                (from i in dc.Addresses where i.Deleted == false && i.AddressNo == value select (int?)i.Id).FirstOrDefault());

        /// <summary>
        /// Same lookup as the one above, but it matches on Name.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledAddressIdFromAddressName =
            CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string value) =>
                (from i in dc.Addresses where i.Deleted == false && i.Name == value select (int?)i.Id).FirstOrDefault());

        /// <summary>
        /// Returns null when no non-deleted address has this id.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, int, string> GetCompiledAddressNoFromAddressId =
             CompiledQuery.Compile<ZalroniaDataContext, int, string>((ZalroniaDataContext dc, int id) =>
                 (from i in dc.Addresses where i.Deleted == false && i.Id == id select i.AddressNo).FirstOrDefault());

        /// <summary>
        /// Returns null when no non-deleted address has this number.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, string> GetCompiledAddressNameFromAddressNo =
            CompiledQuery.Compile<ZalroniaDataContext, string, string>((ZalroniaDataContext dc, string value) =>
                (from i in dc.Addresses where i.Deleted == false && i.AddressNo == value select i.Name).FirstOrDefault());

        /// <summary>
        /// Returns null both when no non-deleted address has the id and when its Notes column is
        /// null.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, int, string> GetCompiledAddressNotesFromAddressId =
            CompiledQuery.Compile<ZalroniaDataContext, int, string>((ZalroniaDataContext dc, int id) =>
                (from i in dc.Addresses where i.Deleted == false && i.Id == id select i.Notes).FirstOrDefault());

        /// <summary>
        /// Null or empty input returns null without running a query. The match on
        /// ExternalReference1 does not check Deleted.
        /// </summary>
        public static int? GetAddressIdFromExtRef1(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            else
            {
                var address = dc.Addresses.FirstOrDefault(a => a.ExternalReference1 == value);
                if (address != null)
                {
                    return address.Id;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds "Name, Line1" and leaves out empty parts; the address number is used only when
        /// both Name and Line1 are empty. Example: Name "DEPOT" with an empty Line1 first gives
        /// "DEPOT, " and is trimmed to "DEPOT". Both empty with AddressNo "1042" gives "1042".
        /// </summary>
        public static string GetAddressNameAndLine1(Address address)
        {
            string name = "";
            if (string.IsNullOrEmpty(address.Name)
                && string.IsNullOrEmpty(address.Line1))
                name += address.AddressNo + ", ";

            if (!string.IsNullOrEmpty(address.Name))
                name += address.Name + ", ";

            if (!string.IsNullOrEmpty(address.Line1))
                name += address.Line1;

            // A trailing separator is left only when Line1 is empty, because Name and the fallback
            // number each append ", " while Line1 does not.
            if (name.EndsWith(", "))
                name = name.Remove(name.Length - 2);
            return name;
        }

        /// <summary>
        /// Splits the input on commas and resolves each piece as an address number.
        /// GetAddressIdFromAddressNo trims each piece, so "12, 15" works. Blank or unknown pieces
        /// are dropped without error. The output keeps input order and keeps duplicates. Blank
        /// input gives an empty list, never null.
        /// </summary>
        public static List<int> GetAddressIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> result = new List<int>();
            if (!string.IsNullOrWhiteSpace(value))
            {
                string[] addressStrings = value.Split(',');
                foreach (string s in addressStrings)
                {
                    int? addressId = GetAddressIdFromAddressNo(s, dc);
                    if (addressId != null)
                    {
                        result.Add(addressId.Value);
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Maps ids to address numbers in input order and skips ids that have no non-deleted
        /// address. A null or empty list gives an empty list.
        /// </summary>
        public static List<string> GetAddressNosFromIdList(List<int> values, ZalroniaDataContext dc)
        {
            List<string> result = new List<string>();
            if (values != null && values.Count() > 0)
            {
                foreach (int i in values)
                {
                    string no = GetAddressNoFromAddressId(i, dc);
                    if (!string.IsNullOrEmpty(no))
                        result.Add(no);
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a comma list of ids into the matching address numbers joined by commas. Each piece
        /// goes through Convert.ToInt32, so it must be numeric. Example: "3,7", where id 3 has
        /// number "A3" and id 7 has number "A7", gives "A3,A7".
        /// </summary>
        public static string GetAddressNoCSVStringFromIdList(string value, ZalroniaDataContext dc)
        {
            string result = null;

            string[] idStrings = value.Split(',');
            foreach (string id in idStrings)
            {
                string addressNo = GetAddressNoFromAddressId(Convert.ToInt32(id), dc);
                // result starts as null. The first non-empty value is taken as it is, and each
                // later value is added after a comma.
                if (!string.IsNullOrEmpty(result))
                    result = result + "," + addressNo;
                else
                    result = addressNo;
            }
            return result;
        }

        /// <summary>
        /// Returns ExternalReference2 of the first non-deleted address with this number, or null
        /// when there is none.
        /// </summary>
        public static string GetAddressExtRef2FromNo(string no, ZalroniaDataContext dc)
        {
            return dc.Addresses
            .Where(a => a.AddressNo == no && a.Deleted == false)
            .Select(a => a.ExternalReference2).FirstOrDefault();
        }

        /// <summary>
        /// Holds the four external reference columns of one address.
        /// </summary>
        public class ExternalReferences
        {
            public string Ref1 { get; set; }
            public string Ref2 { get; set; }
            public string Ref3 { get; set; }
            public string Ref4 { get; set; }
        }

        /// <summary>
        /// The projection runs inside the query, so only the four columns are read. Returns null
        /// when no non-deleted address has the number.
        /// </summary>
        public static ExternalReferences GetAddressExtReferencesFromNo(string no, ZalroniaDataContext dc)
        {
            return dc.Addresses
                .Where(a => a.AddressNo == no && a.Deleted == false)
                .Select(a => new ExternalReferences()
                {
                    Ref1 = a.ExternalReference1,
                    Ref2 = a.ExternalReference2,
                    Ref3 = a.ExternalReference3,
                    Ref4 = a.ExternalReference4
                }).FirstOrDefault();
        }

        /// <summary>
        /// Input that is only whitespace counts as missing. Other input is trimmed before the
        /// compiled lookup, so " 1042 " finds "1042".
        /// </summary>
        public static int? GetAddressIdFromAddressNo(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            else
            {
                value = value.Trim();
                int? id = GetCompiledAddressIdFromAddressNo(dc, value);
                return id;
            }
        }

        /// <summary>
        /// Unlike the lookup by number, the input is not trimmed and only null or empty input is
        /// rejected, so a name made only of spaces is queried as it is.
        /// </summary>
        public static int? GetAddressIdFromAddressName(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            else
            {
                int? id = GetCompiledAddressIdFromAddressName(dc, value);
                return id;
            }
        }

        /// <summary>
        /// Returns the whole entity of the first address whose Name equals the value exactly.
        /// Deleted rows are not filtered out here.
        /// </summary>
        public static Address GetAddressFromAddressName(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            else
            {
                var address = dc.Addresses.FirstOrDefault(a => a.Name == value);
                if (address != null)
                {
                    return address;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns null when no non-deleted address has the id.
        /// </summary>
        public static string GetAddressNoFromAddressId(int id, ZalroniaDataContext dc)
        {
            return GetCompiledAddressNoFromAddressId(dc, id);
        }

        /// <summary>
        /// A null id returns an empty string. An id with no matching address still returns null,
        /// through the int overload.
        /// </summary>
        public static string GetAddressNoFromAddressId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
                return GetAddressNoFromAddressId(id.Value, dc);
            else
                return "";
        }

        /// <summary>
        /// Returns the id of the first non-deleted address linked to this portal id, or null.
        /// </summary>
        public static int? GetAddressIdFromPortalId(int portalId, ZalroniaDataContext dc)
        {
            int? id = dc.Addresses.Where(a => a.PortalId == portalId && a.Deleted == false).Select(a => (int?)a.Id).FirstOrDefault();
            if (id != null)
            {
                return id;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the number has no non-deleted address.
        /// </summary>
        public static string GetAddressNameFromAddressNo(string addressNo, ZalroniaDataContext dc)
        {
            return GetCompiledAddressNameFromAddressNo(dc, addressNo);
        }

        /// <summary>
        /// Returns the Notes of the account on the address's first account link, taken in the order
        /// the association returns. Gives an empty string when the address has no link or the link
        /// has no account. The id must belong to an existing address, because the result of the
        /// lookup is used without a check.
        /// </summary>
        public static string GetAccountNotesFromAddressId(int id, ZalroniaDataContext dc)
        {
            string result = "";
            var accAddress = dc.Addresses.FirstOrDefault(a => a.Id == id).AccountAddresses.FirstOrDefault();
            if (accAddress != null)
            {
                if (accAddress.Account != null)
                {
                    return accAddress.Account.Notes;
                }
                else
                    result = "";
            }
            else
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Returns the segment of the account found by AccountAddressHelper.GetAccountForAddress.
        /// Returns null for a null id or when no account is found.
        /// </summary>
        public static int? GetAccountSegmentIdFromAddressId(int? AddressId, ZalroniaDataContext dc)
        {
            if (AddressId != null)
            {
                Account account = AccountAddressHelper.GetAccountForAddress(AddressId.Value, dc);
                if (account != null)
                {
                    return account.AccountSegmentId;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when no non-deleted address has the id.
        /// </summary>
        public static string GetAddressNotesFromAddressId(int id, ZalroniaDataContext dc)
        {
            return GetCompiledAddressNotesFromAddressId(dc, id);
        }

        /// <summary>
        /// Reads InvoiceOutputGrouping and includes deleted rows. Returns null when the id is
        /// unknown or the column is empty.
        /// </summary>
        public static int? GetAddressOutputGroupingFromAddressId(int id, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.Id == id);
            if (address != null)
            {
                return address.InvoiceOutputGrouping;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the method above, but for the trade output grouping. Both the null-column case
        /// and the unknown-id case return null.
        /// </summary>
        public static int? GetAddressOutputGroupingTradeFromAddressId(int id, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.Id == id);

            if (address != null)
            {
                if (address.InvoiceOutputGroupingTrade != null)
                    return address.InvoiceOutputGroupingTrade;
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Stores a position picked on the map, stamps the user and the time, and submits. The log
        /// entry is written after the submit, so a failed save leaves no log entry. An unknown id
        /// does nothing.
        /// </summary>
        public static void SetAddressLatLong(int id, decimal lat, decimal lon, string user, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.Id == id);
            if (address != null)
            {
                address.Latitude = lat;
                address.Longitude = lon;
                address.LastModified = DateTime.Now;
                address.LastModifiedUser = user;
                dc.SubmitChanges();
                // The account argument of the log call is null; only the address id and the
                // address number are recorded.
                LoggedDataHelper.Log(LogAction.Updated, string.Format("Address {0} lat/long updated via map click", address.AddressNo), null, address.Id, address.Id.ToString(), LogType.Address, dc);
            }
        }

        /// <summary>
        /// Flat summary filled by GetAddressDetailsFromAddressNo. Line4 holds the county.
        /// AccountCode, AccountName, Zone and Area are empty strings, not null, when the related
        /// row is missing.
        /// </summary>
        public class AddressDetails
        {
            public int Id { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string Name { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Line3 { get; set; }
            public string Line4 { get; set; }
            public string Postcode { get; set; }
            public string Zone { get; set; }
            public string Area { get; set; }
        }

        /// <summary>
        /// Returns null for empty input or when no non-deleted address has the number. The account
        /// fields come from AccountAddressHelper.GetAccountForAddress. Zone and area codes are read
        /// through the address's own associations.
        /// </summary>
        public static AddressDetails GetAddressDetailsFromAddressNo(string addressNo, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(addressNo))
            {
                return null;
            }
            else
            {
                var address = dc.Addresses.FirstOrDefault(a => a.AddressNo == addressNo && a.Deleted == false);
                if (address != null)
                {
                    // Holds an Account, whatever its name says; the Account's AccountNo and Name
                    // fill the two account fields below.
                    var accountAddress = AccountAddressHelper.GetAccountForAddress(address.Id, dc);
                    return new AddressDetails()
                    {
                        Id = address.Id,
                        AccountCode = accountAddress != null ? accountAddress.AccountNo : "",
                        AccountName = accountAddress != null ? accountAddress.Name : "",
                        Name = address.Name,
                        Line1 = address.Line1,
                        Line2 = address.Line2,
                        Line3 = address.Line3,
                        Line4 = address.County,
                        Postcode = address.Postcode,
                        Zone = address.Zone != null ? address.Zone.Code : "",
                        Area = address.AreaCode != null ? address.AreaCode.Code : ""
                    };
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A null id or an unknown id gives an empty string, but a row whose Name is null still
        /// returns null. Deleted rows can match.
        /// </summary>
        public static string GetAddressNameFromAddressId(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                var address = dc.Addresses.FirstOrDefault(a => a.Id == id);
                if (address != null)
                {
                    return address.Name;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the whole entity of the first non-deleted address with this number. Empty input
        /// or no match gives null.
        /// </summary>
        public static Address GetAddressFromAddressNo(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            else
            {
                var address = dc.Addresses.FirstOrDefault(a => a.AddressNo == value && a.Deleted == false);
                if (address != null)
                {
                    return address;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Deleted rows are included. An unknown id gives null.
        /// </summary>
        public static Address GetAddressFromAddressId(int value, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.Id == value);
            if (address != null)
            {
                return address;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the row by id, deleted rows included, and formats it. An unknown id gives null,
        /// because the formatter returns null for a null address.
        /// </summary>
        public static string GetAddressStringFromAddressId(int value, ZalroniaDataContext dc)
        {
            Address address = dc.Addresses.FirstOrDefault(a => a.Id == value);
            return GetAddressStringFromAddress(address);
        }

        /// <summary>
        /// Only non-deleted rows are considered. A number with no match gives null through the
        /// formatter.
        /// </summary>
        public static string GetAddressStringFromAddressNo(string addressNo, ZalroniaDataContext dc)
        {
            Address address = dc.Addresses
                .FirstOrDefault(a => a.AddressNo == addressNo && a.Deleted == false);
            return GetAddressStringFromAddress(address);
        }

        /// <summary>
        /// Joins Name, Line1, Line2, Line3, Town and Postcode with ", " and skips empty parts;
        /// County is not included. Each part is written with a leading ", " and the first two
        /// characters are cut off at the end. Example: Name "YARD", an empty Line1 and Town "LEEDS"
        /// give ", YARD, LEEDS", which becomes "YARD, LEEDS". A null address gives null; an address
        /// with every part empty gives an empty string.
        /// </summary>
        public static string GetAddressStringFromAddress(Address address)
        {
            if (address != null)
            {
                string addressStr = "";
                if (!string.IsNullOrEmpty(address.Name)) { addressStr = ", " + address.Name; };
                if (!string.IsNullOrEmpty(address.Line1)) { addressStr = addressStr + ", " + address.Line1; };
                if (!string.IsNullOrEmpty(address.Line2)) { addressStr = addressStr + ", " + address.Line2; };
                if (!string.IsNullOrEmpty(address.Line3)) { addressStr = addressStr + ", " + address.Line3; };
                if (!string.IsNullOrEmpty(address.Town)) { addressStr = addressStr + ", " + address.Town; };
                if (!string.IsNullOrEmpty(address.Postcode)) { addressStr = addressStr + ", " + address.Postcode; };
                if (!string.IsNullOrEmpty(addressStr))
                {
                    return addressStr.Substring(2);
                }
                else
                    return "";
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Short form: uses ", " as the separator and puts no address number in front.
        /// </summary>
        public static string GetAddressStringFromAddressDetails(string addName, string addLine1, string addLine2, string addLine3,
            string addTown, string addCounty, string addPostcode)
        {
            return GetAddressStringFromAddressDetails(addName, addLine1, addLine2, addLine3, addTown, addCounty, addPostcode, ", ", null);
        }

        /// <summary>
        /// For each non-empty part, in the order number, name, three lines, town, county and
        /// postcode, appends the separator and then the part. The leading separator is then cut off
        /// by its own length, so separators of any length work. Example: separator " / ", number
        /// "12" and postcode "AB1" build " / 12 / AB1", which becomes "12 / AB1".
        /// </summary>
        public static string GetAddressStringFromAddressDetails(string addName, string addLine1, string addLine2, string addLine3,
            string addTown, string addCounty, string addPostcode, string seperator, string addressNo)
        {
            string addressStr = "";
            if (!string.IsNullOrEmpty(addressNo))
            {
                addressStr = addressStr + seperator + addressNo;
            };
            if (!string.IsNullOrEmpty(addName))
            {
                addressStr = addressStr + seperator + addName;
            };
            if (!string.IsNullOrEmpty(addLine1))
            {
                addressStr = addressStr + seperator + addLine1;
            };
            if (!string.IsNullOrEmpty(addLine2))
            {
                addressStr = addressStr + seperator + addLine2;
            };
            if (!string.IsNullOrEmpty(addLine3))
            {
                addressStr = addressStr + seperator + addLine3;
            };
            if (!string.IsNullOrEmpty(addTown))
            {
                addressStr = addressStr + seperator + addTown;
            };
            if (!string.IsNullOrEmpty(addCounty))
            {
                addressStr = addressStr + seperator + addCounty;
            };
            if (!string.IsNullOrEmpty(addPostcode))
            {
                addressStr = addressStr + seperator + addPostcode;
            };

            // When every part is empty, an empty string is returned and the separator's length is
            // never read.
            if (!string.IsNullOrEmpty(addressStr))
            {

                return addressStr.Substring(seperator.Length);
            }
            else
                return "";
        }

        /// <summary>
        /// Joins any list the same way: null or empty items are skipped and the rest are joined
        /// with ", ". The list itself must not be null.
        /// </summary>
        public static string GetMultiAddressStringFromAddressDetail(List<string> addDetails)
        {
            string addressStr = "";
            foreach (string t in addDetails)
                if (!string.IsNullOrEmpty(t)) addressStr = addressStr + ", " + t;
            if (!string.IsNullOrEmpty(addressStr))
                return addressStr.Substring(2);
            else
                return "";
        }

        /// <summary>
        /// Id is the key, so SingleOrDefault finds at most one row. Deleted rows are included.
        /// </summary>
        public static Address GetAddressFromAddressId(int? value, ZalroniaDataContext dc)
        {
            return dc.Addresses.SingleOrDefault(a => a.Id == value);
        }

        /// <summary>
        /// Returns Line1 of the first address with this number, deleted rows included, or null when
        /// there is none.
        /// </summary>
        public static string GetAddress1FromAddressNo(string value, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.AddressNo == value);
            if (address != null)
            {
                return address.Line1;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Falls back to Name when Line1 is empty, so a site without a street line still shows some
        /// text. Deleted rows are included.
        /// </summary>
        public static string GetAddress1FromAddressId(int value, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.Id == value);
            if (address != null)
            {
                return string.IsNullOrEmpty(address.Line1) ? address.Name : address.Line1;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds space-separated text from the number, name, three lines, town, county and
        /// postcode. Each non-empty part except the postcode is followed by one space. Example:
        /// number "7", name "YARD" and postcode "AB1 2CD" give "7 YARD AB1 2CD". The company code
        /// setting is read on every call. An unknown id gives null.
        /// </summary>
        public static string GetAddressDetailsFromAddressId(int value, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.Id == value);
            if (address != null)
            {
                string str = "";
                // For the Sollatia client code, the address number is left out of the text. Parts
                // are joined with single spaces, so the text can end in a space when there is no
                // postcode.
                if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) != ClientCode.Sollatia)
                {
                    if (!string.IsNullOrEmpty(address.AddressNo)) str += address.AddressNo + " ";
                }
                if (!string.IsNullOrEmpty(address.Name)) str += address.Name + " ";
                if (!string.IsNullOrEmpty(address.Line1)) str += address.Line1 + " ";
                if (!string.IsNullOrEmpty(address.Line2)) str += address.Line2 + " ";
                if (!string.IsNullOrEmpty(address.Line3)) str += address.Line3 + " ";
                if (!string.IsNullOrEmpty(address.Town)) str += address.Town + " ";
                if (!string.IsNullOrEmpty(address.County)) str += address.County + " ";
                if (!string.IsNullOrEmpty(address.Postcode)) str += address.Postcode;
                return str;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Appends each non-empty part, trimmed and followed by the separator, in the order name,
        /// three lines, town, county and postcode. The address must not be null.
        /// </summary>
        public static string GetAddressAsString(Address address, string separator)
        {
            var addStr = new StringBuilder();
            if (!string.IsNullOrEmpty(address.Name))
            {
                addStr.Append(address.Name.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(address.Line1))
            {
                addStr.Append(address.Line1.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(address.Line2))
            {
                addStr.Append(address.Line2.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(address.Line3))
            {
                addStr.Append(address.Line3.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(address.Town))
            {
                addStr.Append(address.Town.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(address.County))
            {
                addStr.Append(address.County.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(address.Postcode))
            {
                addStr.Append(address.Postcode.Trim() + separator);
            }
            if (addStr.Length > 1)
            {
                addStr.Remove(addStr.Length - 2, 1);
            }
            return addStr.ToString();
        }

        /// <summary>
        /// Builds the same text as the Address overload, but from separate strings, so a caller can
        /// format values that are not yet saved.
        /// </summary>
        public static string GetAddressAsString(string name, string line1, string line2, string line3, string town, string county, string postcode, string separator)
        {
            var addStr = new StringBuilder();

            if (!string.IsNullOrEmpty(name))
            {
                addStr.Append(name.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(line1))
            {
                addStr.Append(line1.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(line2))
            {
                addStr.Append(line2.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(line3))
            {
                addStr.Append(line3.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(town))
            {
                addStr.Append(town.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(county))
            {
                addStr.Append(county.Trim() + separator);
            }
            if (!string.IsNullOrEmpty(postcode))
            {
                addStr.Append(postcode.Trim() + separator);
            }
            if (addStr.Length > 1)
            {
                addStr.Remove(addStr.Length - 2, 1);
            }
            return addStr.ToString();
        }

        /// <summary>
        /// Joins the non-empty parts with joinWith and adds no separator at either end; null and
        /// empty entries add nothing. Example: {"A", "", "B"} with " - " gives "A - B". An empty
        /// array gives an empty string.
        /// </summary>
        public static string JoinAddressFields(string[] Address, string joinWith)
        {
            string retVal = "";

            foreach (string strPart in Address)
            {
                if (!string.IsNullOrEmpty(strPart))
                {
                    if (retVal == "")
                    {
                        retVal = strPart;
                    }
                    else
                    {
                        retVal += joinWith + strPart;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Order of steps: the account is found or created first, so its id can seed the invoice
        /// defaults inside CreateUpdateAddress. CreateUpdateAddress then inserts and submits the
        /// address. Only after that is the address linked to the account and sent to the portal and
        /// to the external system. The address number is the next value from
        /// SettingsHelper.GetNextAddressNo.
        /// </summary>
        public static Address CreateNewAddress(AddressParams param, string user, Messaging.ZalroniaMessageContext mdc, ZalroniaDataContext dc)
        {
            // AccountNo is cleaned but not upper-cased. It is used only when AccountNoNew is
            // blank.
            string accountNo = StringHelper.RemoveInvalidChrs(param.AccountNo);
            if (!string.IsNullOrWhiteSpace(param.AccountNoNew))
            {
                accountNo = StringHelper.RemoveInvalidChrs(param.AccountNoNew.ToUpper());
            }
            // The cleaned account number is passed twice and the cleaned address name once. A null
            // result leaves the address with no account link and no account send.
            int? accountId = AccountHelper.GetOrCreateAccountIdFromAccountNo(accountNo, accountNo, StringHelper.RemoveInvalidChrs(param.AddressName), param.CashSale, null, user, dc);
            // Goes to the overload that reads the level 1 invoice group from settings and passes
            // fromImportKeepExistingIfNull as false. As a result, empty zone, area, rep and SIC
            // values are still looked up, not skipped.
            Address a = AddressHelper.CreateUpdateAddress(null, accountId,
                                    StringHelper.RemoveInvalidChrs(param.AddressName),
                                    SettingsHelper.GetNextAddressNo(dc).ToString(),
                                    StringHelper.RemoveInvalidChrs(param.Address1),
                                    StringHelper.RemoveInvalidChrs(param.Address2),
                                    StringHelper.RemoveInvalidChrs(param.Address3),
                                    StringHelper.RemoveInvalidChrs(param.Address4),
                                    StringHelper.RemoveInvalidChrs(param.County),
                                    param.PostCode,
                                    param.ZoneCode,
                                    param.Area,
                                    param.Rep,
                                    param.SicCode,
                                    Convert.ToString(param.SicCodeId),
                                    param.FromAccessTime,
                                    param.ToAccessTime,
                                    param.AddressTypeCode,
                                    param.VATCode,
                                    user,
                                    dc);

            if (a != null)
            {
                a.WasteAnalyserRequired = param.WasteAnalyzerRequired;

                if (accountId != null)
                {
                    // The link is created only after the address has been saved, because the link
                    // needs a.Id.
                    AccountAddressHelper.AddAddressToAccount(a.Id, accountId.Value, true, user, dc);

                    // The account is sent only when one was resolved; the address sends below
                    // happen either way.
                    ExternalZalroniaLiveHelper.SendAccounts(accountId, dc, mdc);
                }

                // The portal and external sends come after the account link is added, so the link
                // exists by the time they run.
                WebPortalHelper.SendAddress(a.Id, user, dc);

                ExternalZalroniaLiveHelper.SendAddresses(a.Id, dc, mdc);
            }

            return a;
        }

        /// <summary>
        /// Shortest overload: no account, and empty rep and SIC values.
        /// </summary>
        public static Address CreateUpdateAddress(int? addressId, string addressName, string no, string line1, string line2,
          string line3, string town, string county, string postcode, string zone, string area, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateAddress(addressId, addressName, no, line1, line2, line3, town, county, postcode, zone, area, "", "", "", user, dc);
        }

        /// <summary>
        /// Passes a null account, so a new address takes its invoice defaults only from settings.
        /// </summary>
        public static Address CreateUpdateAddress(int? addressId, string addressName, string no, string line1, string line2,
           string line3, string town, string county, string postcode, string zone, string area, string rep, string sicCode, string sicCodeId,
            string user, ZalroniaDataContext dc)
        {
            return CreateUpdateAddress(addressId, null, addressName, no, line1, line2, line3, town, county, postcode, zone, area, rep, sicCode, sicCodeId, user, dc);
        }

        /// <summary>
        /// Reads the defaultinvoicegrouplevel1 setting, with 0 as the fallback, and passes it as
        /// the caller's level 1 value. fromImportKeepExistingIfNull is false, and empty strings are
        /// passed for the access times, the address type and the VAT code.
        /// </summary>
        public static Address CreateUpdateAddress(int? addressId, int? accountId, string addressName, string no, string line1, string line2,
            string line3, string town, string county, string postcode, string zone, string area, string rep, string sicCode, string sicCodeId,
             string user, ZalroniaDataContext dc)
        {
            return CreateUpdateAddress(addressId, accountId, addressName, no, line1, line2, line3, town, county, postcode, zone, area, rep, sicCode, sicCodeId,
                SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoicegrouplevel1", dc), 0), false, "", "", "", "",
                user, dc);
        }

        /// <summary>
        /// Same as the overload above, but forwards the caller's access times, address type code
        /// and VAT code.
        /// </summary>
        public static Address CreateUpdateAddress(int? addressId, int? accountId, string addressName, string no, string line1, string line2,
            string line3, string town, string county, string postcode, string zone, string area, string rep, string sicCode, string sicCodeId,
            string fromAddressAccessTime, string toAddressAccessTime, string addressTypeCode, string vatCode, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateAddress(addressId, accountId, addressName, no, line1, line2, line3, town, county, postcode, zone, area, rep, sicCode, sicCodeId,
                SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoicegrouplevel1", dc), 0), false,
                fromAddressAccessTime, toAddressAccessTime, addressTypeCode, vatCode,
                user, dc);
        }

        /// <summary>
        /// Updates the address with addressId, or creates a new one when addressId is null. For a
        /// new row only, defaults are seeded from the account (when an id is given) and from
        /// settings. For both new and existing rows, the text fields are upper-cased and
        /// overwritten, and the position is geocoded when the postcode changes. Lookups then fill
        /// access times, VAT, congestion, type, zone, area, SIC and rep. Everything is saved in one
        /// SubmitChanges, followed by logging and a portal send when it applies.
        /// </summary>
        public static Address CreateUpdateAddress(int? addressId, int? accountId, string addressName, string no, string line1, string line2,
            string line3, string town, string county, string postcode, string zone, string area, string rep, string sicCode, string sicCodeId,
            int? InvoiceGroupLevel1, bool fromImportKeepExistingIfNull, string fromAddressAccessTime, string toAddressAccessTime,
            string addressTypeCode, string vatCode, string user, ZalroniaDataContext dc)
        {
            Address address = null;
            // Set only when creating with an account id; holds the account whose invoice and
            // address settings are copied.
            Account accounIter = null;
            if (addressId != null)
            {
                // On update the id must match an existing row. Deleted rows are found too, and
                // Deleted is cleared further down, so updating a deleted address brings it back.
                address = dc.Addresses.FirstOrDefault(a => a.Id == addressId);
            }
            else
            {
                // New rows start active and live. no must not be null, because it is upper-cased
                // without a check. Name is set here and set again below.
                address = new Address
                {
                    Active = true,
                    Live = true,
                    ShowCashValuesOnTicket = true,
                    Name = addressName != null ? addressName.ToUpper() : "",
                    AddressNo = no.ToUpper(),
                    Created = DateTime.Now,
                    CreatedBy = user,
                };

                if (accountId != null)
                {
                    // When this setting is on, the account's invoice category and output groupings
                    // are copied. When it is off, settings defaults are used instead, and they
                    // also overwrite the level 1 to level 3 values copied from the account just
                    // below.
                    bool isDefaultUserAccInvoiceSetting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultuseaccinvoicesettings", dc), false);
                    // The account must exist for this id, because its fields are read without a
                    // null check.
                    accounIter = AccountHelper.GetAccountFromAccountId(accountId.Value, dc);
                    if (accounIter.InvoiceGroupLevel1 != null)
                        address.InvoiceGroupLevel1 = accounIter.InvoiceGroupLevel1.Value;
                    address.InvoiceGroupLevel2 = accounIter.InvoiceGroupLevel2;
                    address.InvoiceGroupLevel3 = accounIter.InvoiceGroupLevel3;
                    if (accounIter.InvoiceTradeGroupLevel1 != null)
                        address.InvoiceTradeGroupLevel1 = accounIter.InvoiceTradeGroupLevel1.Value;
                    // The VAT code comes from the account's own address. When
                    // defaultuseaccdefaultaddresssetting is on, the order and job reference flags
                    // come from there too.
                    if (accounIter.Address != null)
                    {
                        address.VATCodeId = accounIter.Address.VATCodeId;
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultuseaccdefaultaddresssetting", dc), false))
                        {
                            address.OrderRefRequired = accounIter.Address.OrderRefRequired;
                            address.JobRefRequired = accounIter.Address.JobRefRequired;
                        }
                    }

                    if (InvoiceGroupLevel1 != null
                        && !isDefaultUserAccInvoiceSetting)
                    {
                        if (InvoiceGroupLevel1.Value == 1)
                        {
                            address.InvoiceGroupLevel1 = 1; //Specific value being imported - so set
                        }
                    }

                    if (isDefaultUserAccInvoiceSetting)
                    {
                        // The category id is copied only when the account's category row is
                        // present; otherwise it stays unset.
                        if (accounIter.InvoiceCategory != null)
                        {
                            address.InvoiceCategoryId = accounIter.InvoiceCategoryId;
                        }
                        address.InvoiceOutputGrouping = accounIter.InvoiceOutputGrouping;
                        address.InvoiceOutputGroupingTrade = accounIter.InvoiceOutputGroupingTrade;
                    }
                    else
                    {
                        // A null fallback is used, so a missing setting leaves the address with no
                        // category.
                        address.InvoiceCategoryId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultcategory", dc), null);
                        // A caller value of 1 is kept. Any other value is replaced by the
                        // defaultinvoicegrouplevel1 setting, with 0 as the fallback. Example:
                        // caller 2 with the setting at 2 gives 2; caller 2 with the setting
                        // missing gives 0.
                        address.InvoiceGroupLevel1 = (InvoiceGroupLevel1 == 1) ? 1 : SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoicegrouplevel1", dc), 0);
                        address.InvoiceGroupLevel2 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultinvoicegrouplevel2", dc), false);
                        address.InvoiceGroupLevel3 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultinvoicegrouplevel3", dc), false);
                        address.InvoiceOutputGrouping = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoiceoutputgrouping", dc), 0);
                        address.InvoiceOutputGroupingTrade = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoiceoutputgroupingtrade", dc), 0);
                    }
                }
                // This check runs even when there is no account. When the setting is off, the
                // order reference flag comes from settings; when it is on, the flag is set only
                // from the account's address above.
                if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultuseaccdefaultaddresssetting", dc), false))
                {
                    address.OrderRefRequired = SettingsHelper.LoadSetting("defaultorderrefrequired", dc).ToDefaultedBoolean(false);
                }
                // Waste analyser defaults to required when the setting is missing or unreadable.
                // The other yes/no defaults below fall back to false.
                address.WasteAnalyserRequired = SettingsHelper.LoadSetting("defaultwasteanalyzerrequired", dc).ToDefaultedBoolean(true);
                address.Priority = SettingsHelper.LoadSetting("defaultpriority", dc).ToNullInt32();
                address.LoadSize = SettingsHelper.LoadSetting("defaultloadsize", dc).ToNullInt32();
                address.OrderNoJobUnique = SettingsHelper.LoadSetting("defaultjobuniqueorderno", dc).ToDefaultedBoolean(false);
                address.CongestionCharge = SettingsHelper.LoadSetting("defaultcongestioncharge", dc).ToDefaultedBoolean(false);
                // Invoice terms are copied as the raw text of the setting.
                address.InvoiceTerms = SettingsHelper.LoadSetting("defaultinvoiceterms", dc);
            }

            //deleted
            address.Deleted = false;
            //Date last update
            address.LastModified = DateTime.Now;
            // Every save, for new and existing rows alike, marks the row as not deleted and stamps
            // the user. CreatedBy is set only for new rows.
            address.LastModifiedUser = user;

            // Null text becomes an empty string and everything else is upper-cased. These fields
            // overwrite the stored values on update; unlike zone, area, SIC and rep, they have no
            // rule to keep existing values.
            address.Name = addressName != null ? addressName.ToUpper() : "";
            address.Line1 = line1 != null ? line1.ToUpper() : "";
            address.Line2 = line2 != null ? line2.ToUpper() : "";
            address.Line3 = line3 != null ? line3.ToUpper() : "";
            address.Town = town != null ? town.ToUpper() : "";
            address.County = county != null ? county.ToUpper() : "";
            // Runs before Postcode is overwritten and compares the values ignoring case, with null
            // treated as empty, so geocoding runs only when the postcode changes. A new address
            // has no stored postcode, so it is geocoded whenever a postcode is given.
            if ((address.Postcode ?? "").ToUpper() != (postcode ?? "").ToUpper())
            {
                var geocode = GeocodeHelper.GetPositionFromAddress(SettingsHelper.LoadSetting("geocodeurl", dc), address.Name, address.Line1, address.Line2, address.Line3, address.Town, postcode, "", SettingsHelper.LoadSetting("mapsearchcountry", dc),
                    GeocodeHelper.GetType(SettingsHelper.LoadSetting("geocodetype", dc)), SettingsHelper.LoadSetting("mapkey", dc));

                // When the geocoder returns null, the previous coordinates stay.
                if (geocode != null)
                {
                    address.Latitude = Convert.ToDecimal(geocode.Latitude);
                    address.Longitude = Convert.ToDecimal(geocode.Longitude);
                }
            }
            address.Postcode = postcode != null ? postcode.ToUpper() : "";
            // Matched by exact value against non-deleted access times. No match sets the reference
            // to null, which clears any earlier access time.
            address.FromAddressAccessTime = GetAccessTimeFromValue(fromAddressAccessTime, dc);
            address.ToAddressAccessTime = GetAccessTimeFromValue(toAddressAccessTime, dc);

            // A blank VAT code keeps the value already on the row. For a new address, that may be
            // the value copied from the account's address.
            if (!string.IsNullOrWhiteSpace(vatCode))
            {
                address.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode(vatCode, dc);
            }

            // The congestion flag is recalculated only when there is a postcode and at least one
            // non-deleted congestion postcode exists. Otherwise the earlier value or the default
            // stays.
            if (!string.IsNullOrEmpty(address.Postcode)
                && dc.CongestionPostcodes.Any(a => a.Deleted == false))
            {
                address.CongestionCharge = Lookups.CongestionPostcodeHelper.IsPostcodeInCongestionZone(address.Postcode, dc);
            }

            // A blank type code keeps the existing address type.
            if (!string.IsNullOrWhiteSpace(addressTypeCode))
            {
                address.AddressTypeId = Lookups.Customers.Address.AddressTypeHelper.cq_Get_AddressTypeId_ByCode(addressTypeCode, dc);
            }

            // With fromImportKeepExistingIfNull set, an empty zone keeps the stored zone. Without
            // it, the zone is always looked up, so an empty or unknown code stores whatever the
            // lookup returns for it. Area, SIC and rep below follow the same rule.
            if ((fromImportKeepExistingIfNull && !string.IsNullOrEmpty(zone))
                || !fromImportKeepExistingIfNull)
            {
                address.ZoneId = ZoneHelper.GetZoneIdFromCodeExclDeleted(zone, dc);
            }

            if ((fromImportKeepExistingIfNull && !string.IsNullOrEmpty(area))
                || !fromImportKeepExistingIfNull)
            {
                address.AreaId = Lookups.AreaHelper.GetAreaIdFromCode(area, dc);
            }

            if ((fromImportKeepExistingIfNull && !string.IsNullOrEmpty(sicCodeId))
                || !fromImportKeepExistingIfNull)
            {
                // An explicit SIC id takes priority over the code and must be numeric text.
                if (!string.IsNullOrEmpty(sicCodeId))
                {
                    address.SicCodeId = Convert.ToInt32(sicCodeId);
                }
                else
                {
                    address.SicCodeId = SicCodeHelper.GetSicCodeIdFromCode(sicCode, dc);
                }
            }
            if ((fromImportKeepExistingIfNull && !string.IsNullOrEmpty(rep))
                || !fromImportKeepExistingIfNull)
            {
                address.SalesRepId = SalesRepHelper.GetSalesRepIdFromCode(rep, dc);
            }

            // When this setting is on, ExternalReference1 gets the next auto-increment value on
            // every save, updates included, and replaces any earlier value.
            if ((SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addautoincrmentextref1field", dc), false)))
            {
                address.ExternalReference1 = SettingsHelper.GetNextAutoIncrementAddressExtRefValue(dc);
            }

            // Only new rows are queued for insert. An existing row was loaded from this context,
            // so the context already tracks its changes.
            if (addressId == null)
            {
                dc.Addresses.InsertOnSubmit(address);
            }

            // One submit writes all the changes above, and a new address gets its Id here, before
            // the log call uses it.
            dc.SubmitChanges();

            // Creation is always logged. Updates are logged only when extended logging is on, and
            // the message then carries the new text values.
            if (addressId == null)
            {
                LoggedDataHelper.Log(LogAction.Created, "Created address " + address.AddressNo, null, address.Id, address.Id.ToString(), LogType.Address, user, dc);
            }
            else if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc), false))
            {
                LoggedDataHelper.Log(LogAction.Updated, string.Format("Updated address {0} to {1} {2} {3} {4} {5} {6}", address.AddressNo, address.Name, address.Line1, address.Line2, address.Line3, address.Town, address.Postcode), null, address.Id, address.Id.ToString(), LogType.Address, user, dc);
            }

            // The portal send runs only for addresses linked to a web-enabled account while the
            // portal is enabled in config. Any exception is caught and ignored, and the address
            // has already been submitted by this point.
            try
            {
                if (address.AccountAddresses.Any(a => a.Account != null && a.Account.WebEnabled) && AppConfig.Value.WebPortalEnabled)
                    WebPortalHelper.SendAddress(address.Id, user, dc);
            }
            catch { }

            return address;
        }

        public static Address AddressExists(string addressName, string line1, string postcode, ZalroniaDataContext dc)
        {
            return dc.Addresses.Where(a => a.Deleted == false
                && (a.Name != null ? a.Name.Trim().ToUpper() : "") == (addressName != null ? addressName.Trim().ToUpper() : "")
                && (a.Line1 != null ? a.Line1.Trim().ToUpper() : "") == (line1 != null ? line1.Trim().ToUpper() : "")
                && (a.Postcode != null ? a.Postcode.Trim().ToUpper() : "") == (postcode != null ? postcode.Trim().ToUpper() : "")).FirstOrDefault();
        }

        /// <summary>
        /// Looser than AddressExists: an empty argument means that field is not compared, and a
        /// given field needs a non-null stored value. Comparison uses trimmed, lower-cased text.
        /// With all three arguments empty, the first non-deleted address is returned.
        /// </summary>
        public static Address CheckDuplicate(string name, string line1, string postcode, ZalroniaDataContext dc)
        {
            return dc.Addresses.FirstOrDefault(ad => !ad.Deleted
                 && (!String.IsNullOrEmpty(name) ? (ad.Name != null && ad.Name.Trim().ToLower() == name.Trim().ToLower()) : true)
                 && (!String.IsNullOrEmpty(line1) ? (ad.Line1 != null && ad.Line1.Trim().ToLower() == line1.Trim().ToLower()) : true)
                 && (!String.IsNullOrEmpty(postcode) ? (ad.Postcode != null && ad.Postcode.Trim().ToLower() == postcode.Trim().ToLower()) : true));
        }

        /// <summary>
        /// Uses the same match as the three-field AddressExists. When accountId is given, it also
        /// requires an open link to that account, meaning one whose EndDate is null.
        /// </summary>
        public static Address AddressExists(int? accountId, string addressName, string line1, string postcode, ZalroniaDataContext dc)
        {
            return dc.Addresses.Where(a => a.Deleted == false
                && (a.Name != null ? a.Name.Trim().ToUpper() : "") == (addressName != null ? addressName.Trim().ToUpper() : "")
                && (a.Line1 != null ? a.Line1.Trim().ToUpper() : "") == (line1 != null ? line1.Trim().ToUpper() : "")
                && (a.Postcode != null ? a.Postcode.Trim().ToUpper() : "") == (postcode != null ? postcode.Trim().ToUpper() : "")
                && (accountId != null ? a.AccountAddresses.Any(p => p.AccountId == accountId && p.EndDate == null) : true)).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same filter as the method above but returns only the id, or null.
        /// </summary>
        public static int? AddressIdExists(int? accountId, string addressName, string line1, string postcode, ZalroniaDataContext dc)
        {
            return dc.Addresses.Where(a => a.Deleted == false
                && (a.Name != null ? a.Name.Trim().ToUpper() : "") == (addressName != null ? addressName.Trim().ToUpper() : "")
                && (a.Line1 != null ? a.Line1.Trim().ToUpper() : "") == (line1 != null ? line1.Trim().ToUpper() : "")
                && (a.Postcode != null ? a.Postcode.Trim().ToUpper() : "") == (postcode != null ? postcode.Trim().ToUpper() : "")
                && (accountId != null ? a.AccountAddresses.Any(p => p.AccountId == accountId && p.EndDate == null) : true)).Select(a => (int?)a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Exact match on name and postcode, with no trimming or change of case, unlike the other
        /// existence checks.
        /// </summary>
        public static int? AddressIdExists(string addressName, string postcode, ZalroniaDataContext dc)
        {
            return dc.Addresses.Where(a => a.Deleted == false
                && a.Name == addressName
                && a.Postcode == postcode).Select(a => (int?)a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Joins the distinct emails of non-deleted contacts with commas, account contacts first
        /// and then address contacts. Duplicates are removed only within each list, so an email
        /// held by both appears twice: account {A} and address {A, B} give "A,A,B". first records
        /// whether anything has been written yet, and an empty string is returned when nothing was.
        /// </summary>
        public static string GetContactsForAutoComplete(int? accountId, int? addressId, ZalroniaDataContext dc)
        {
            var email = new StringBuilder();
            bool first = true;

            if (accountId.HasValue)
            {
                var account = dc.Accounts.FirstOrDefault(a => a.Id == accountId);
                if (account != null)
                {
                    // The filter drops empty strings but not null emails; the loop then skips the
                    // nulls.
                    var emails = account.Contacts.Where(a => a.Deleted == false
                                    && a.Email != "")
                                    .Select(a => a.Email).Distinct();

                    if (emails != null && emails.Count() > 0)
                    {
                        foreach (var item in emails)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                if (first)
                                {
                                    first = false;
                                    email.Append(item);
                                }
                                else
                                {
                                    email.Append("," + item);
                                }
                            }
                        }
                    }
                }
            }
            if (addressId.HasValue)
            {
                var address = dc.Addresses.FirstOrDefault(a => a.Id == addressId);
                if (address != null)
                {
                    // The address contacts use the same filter as the account ones, and first
                    // carries over, so a comma goes in front of the first address email only when
                    // an account email came before it.
                    var emails = address.Contacts.Where(a => a.Deleted == false
                                    && a.Email != "")
                                    .Select(a => a.Email).Distinct();

                    if (emails != null && emails.Count() > 0)
                    {
                        foreach (var item in emails)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                if (first)
                                {
                                    first = false;
                                    email.Append(item);
                                }
                                else
                                {
                                    email.Append("," + item);
                                }
                            }
                        }

                    }
                }
            }
            var response = first
                ? ""
                : email.ToString();
            return response;
        }

        /// <summary>
        /// Picks one email for the account and one for the address, and appends them in that order.
        /// On each side, a contact flagged to receive email invoices is preferred, and any contact
        /// with an email is the fallback. With onlyWithContactPreference set, both searches also
        /// require ContactPreferencesByEmail.
        /// </summary>
        public static string GetContactsForEmail(int? accountId, int? addressId, bool onlyWithContactPreference, ZalroniaDataContext dc)
        {
            var email = new StringBuilder();
            if (accountId.HasValue)
            {
                var account = dc.Accounts.FirstOrDefault(a => a.Id == accountId);
                if (account != null)
                {
                    //If there are contacts with the account that are to receive invoices via email, return these emails
                    var sentEmail = account.Contacts.Where(a => a.Deleted == false
                                    && ((onlyWithContactPreference ? a.ContactPreferencesByEmail : true))
                                    && a.Email != ""
                                    && a.ReceiveEmailInvoices)
                                    .Select(a => a.Email).Distinct().FirstOrDefault();
                    //else just return any emails with the account
                    if (string.IsNullOrEmpty(sentEmail))
                    {
                        sentEmail = account.Contacts.Where(a => a.Deleted == false
                                    && ((onlyWithContactPreference ? a.ContactPreferencesByEmail : true))
                                    && a.Email != "")
                                    .Select(a => a.Email).Distinct().FirstOrDefault();
                    }
                    // Appending a null string adds nothing, so a side with no usable email
                    // contributes nothing.
                    email.Append(sentEmail);
                }
            }
            if (addressId.HasValue)
            {
                var address = dc.Addresses.FirstOrDefault(a => a.Id == addressId);
                if (address != null)
                {
                    //If there are contacts with the address that are to receive invoices via email, return these emails
                    var sentEmail = address.Contacts.Where(a => a.Deleted == false
                        && a.Email != ""
                         && ((onlyWithContactPreference ? a.ContactPreferencesByEmail : true))
                         && a.ReceiveEmailInvoices)
                        .Select(a => a.Email).Distinct().FirstOrDefault();

                    //else just return any emails with the address
                    if (string.IsNullOrEmpty(sentEmail))
                    {
                        sentEmail = address.Contacts.Where(a => a.Deleted == false
                        && a.Email != ""
                         && ((onlyWithContactPreference ? a.ContactPreferencesByEmail : true)))
                        .Select(a => a.Email).Distinct().FirstOrDefault();
                    }
                    email.Append(sentEmail);
                }
            }
            return email.ToString();
        }

        /// <summary>
        /// Soft delete: the row stays in place with Deleted set, and it is saved before
        /// TransactionHelper removes the address's uninvoiced transactions using the store context.
        /// The log entry records the account id looked up after the delete. An unknown id does
        /// nothing.
        /// </summary>
        public static void DeleteAddress(int addressId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            var address = dc.Addresses.FirstOrDefault(a => a.Id == addressId);
            if (address != null)
            {
                address.Deleted = true;
                address.LastModified = DateTime.Now;
                address.LastModifiedUser = user;
                dc.SubmitChanges();
                TransactionHelper.DeleteUnInvoicedTransactions(null, addressId, user, dc, dcStore);
                LoggedDataHelper.Log(LogAction.Deleted, "Address " + address.AddressNo + " deleted", AccountAddressHelper.GetAccountIdForAddress(address.Id, dc), address.Id, address.Id.ToString(), LogType.Address, dc);
                if (address.AccountAddresses.Any(a => a.Account != null && a.Account.WebEnabled) && AppConfig.Value.WebPortalEnabled)
                    WebPortalHelper.SendAddress(addressId, user, dc);

                // The external send runs for every deleted address, whatever the web settings are.
                ExternalZalroniaLiveHelper.SendAddresses(addressId, dc, mc);
            }
        }

        /// <summary>
        /// Fills latitude and longitude from the geocoder, using the stored fields and the map
        /// settings. It does not submit, so the caller must call SubmitChanges to keep the
        /// position. A null geocoder result leaves the old values.
        /// </summary>
        public static void GeocodeAddressPosition(Address address, ZalroniaDataContext dc)
        {
            string url = SettingsHelper.LoadSetting("geocodeurl", dc);
            GeocodeType type = GeocodeHelper.GetType(SettingsHelper.LoadSetting("geocodetype", dc));
            string key = SettingsHelper.LoadSetting("mapkey", dc);
            var geocode = GeocodeHelper.GetPositionFromAddress(url, address.Name, address.Line1, address.Line2, address.Line3, address.Town, address.Postcode, "", SettingsHelper.LoadSetting("mapsearchcountry", dc), type, key);
            if (geocode != null)
            {
                address.Latitude = Convert.ToDecimal(geocode.Latitude);
                address.Longitude = Convert.ToDecimal(geocode.Longitude);
            }
        }

        /// <summary>
        /// Returns false for empty input or an unknown number. Deleted addresses are matched too.
        /// </summary>
        public static bool GetIsRestrictedOrderNoFromAddressNo(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            else
            {
                var address = dc.Addresses.FirstOrDefault(a => a.AddressNo == value);
                if (address != null)
                {
                    return address.RestrictedOrderNo;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same lookup as the method above, but returns the order reference flag.
        /// </summary>
        public static bool GetIsOrderRefRequiredFromAddressNo(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            else
            {
                var address = dc.Addresses.FirstOrDefault(a => a.AddressNo == value);
                if (address != null)
                {
                    return address.OrderRefRequired;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Soft-deletes every non-deleted address created within the given dates in one
        /// SubmitChanges; a null date leaves that end open. Portal updates are sent afterwards, one
        /// per address that has a web-enabled account.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc)
        {
            // Both date bounds are inclusive. With both dates null, every non-deleted address is
            // marked.
            var addressList = dc.Addresses.Where(a => a.Deleted == false
                && (fromDate == null || a.Created >= fromDate)
                && (toDate == null || a.Created <= toDate)).ToList();

            foreach (Address a in addressList)
            {
                a.Deleted = true;
                a.LastModified = DateTime.Now;
            }
            dc.SubmitChanges();

            // The portal sends run after the submit, so each address is already saved as deleted
            // when it is sent.
            foreach (Address a in addressList)
            {
                if (a.AccountAddresses.Any(b => b.Account != null && b.Account.WebEnabled) && AppConfig.Value.WebPortalEnabled)
                    WebPortalHelper.SendAddress(a.Id, user, dc);
            }
        }

        /// <summary>
        /// Returns an error message, or an empty string when the value is valid. When editing, Id
        /// is the access time's own id as text: if that row already holds exactly this value, it is
        /// treated as unchanged. Otherwise any non-deleted access time with the same value rejects
        /// it. Example: saving id 4 with its current value passes; giving id 5 the value of id 4
        /// fails.
        /// </summary>
        public static string ValidateAccessTime(string Id, string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var addressTypeId = Id.ToNullInt32();
                if (addressTypeId != null)
                {
                    var sameAccessTime = dc.AddressAccessTimes.Where(at => at.Id == addressTypeId && at.Value == value);
                    if (sameAccessTime.Any())
                    {
                        return "";//No Change
                    }
                }
                // The unchanged check ignores Deleted, but this check skips deleted rows, so a
                // value held only by a deleted row can be used again.
                var existingAccessTime = dc.AddressAccessTimes.Where(at => at.Deleted == false && at.Value == value);
                if (existingAccessTime.Any())
                {
                    return "This access time already exists";
                }
                else
                    return "";
            }
            else
                return "Access time value required";
        }

        /// <summary>
        /// Soft delete with a user and time stamp. An unknown id does nothing.
        /// </summary>
        public static void DeleteAccessTime(int id, string user, ZalroniaDataContext dc)
        {
            var accessTime = dc.AddressAccessTimes.SingleOrDefault(a => a.Id == id);
            if (accessTime != null)
            {
                accessTime.Deleted = true;
                accessTime.LastModified = DateTime.Now;
                accessTime.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Deleted sub groups are included.
        /// </summary>
        public static GroupingLevel1Sub Get_GroupingLevel1Sub_FromId(int? id, ZalroniaDataContext dc)
        {
            return dc.GroupingLevel1Subs.FirstOrDefault(a => a.Id == id);
        }

        /// <summary>
        /// Binds non-deleted sub groups, ordered by code, with a blank first item whose value is
        /// null so the list can show no selection. A null list does nothing.
        /// </summary>
        public static void Get_DropDownList_ForGroupingLevel1Sub(DropDownList drp, ZalroniaDataContext dc)
        {
            if (drp != null)
            {
                var groupingLevel1Sub = Get_GroupingLevel1Subs(null, "", dc);
                var result = groupingLevel1Sub.Select(a => new { Id = (int?)a.Id, a.Code }).OrderBy(a => a.Code).ToList();

                // The inserted item must have the same property names, types and order as the
                // projection, so that both share one anonymous type and the list accepts it.
                result.Insert(0, new { Id = (int?)null, Code = "" });

                drp.DataSource = result;

                drp.DataTextField = "Code";
                drp.DataValueField = "Id";
                drp.DataBind();
            }
        }

        /// <summary>
        /// Builds a deferred query that runs only when enumerated. Filters are added only for a
        /// given id or a non-blank code.
        /// </summary>
        public static IQueryable<GroupingLevel1Sub> Get_GroupingLevel1Subs(int? id, string code, ZalroniaDataContext dc)
        {
            var result = dc.GroupingLevel1Subs.Where(a => a.Deleted == false);
            if (id != null)
            {
                result = result.Where(a => a.Id == id);
            }
            if (!string.IsNullOrWhiteSpace(code))
            {
                result = result.Where(a => a.Code == code);
            }

            return result;
        }

        /// <summary>
        /// Soft delete with a user and time stamp. An unknown id does nothing.
        /// </summary>
        public static void DeleteAddressInvoiceSubGroup(int id, string user, ZalroniaDataContext dc)
        {
            var subGroup = Get_GroupingLevel1Sub_FromId(id, dc);
            if (subGroup != null)
            {
                subGroup.Deleted = true;
                subGroup.LastModified = DateTime.Now;
                subGroup.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Clones the entity with CloneHelper, then gives the copy the upper-cased site name, the
        /// next address number and fresh creation stamps. LastModifiedUser is set to an empty
        /// string. The copy is inserted and submitted at once. siteName must not be null; a null
        /// address returns null.
        /// </summary>
        public static Address CopyAddress(Address address, string siteName, string user, ZalroniaDataContext dc)
        {
            if (address != null)
            {
                Address newObj = CloneHelper.Clone(address);
                newObj.Name = siteName.ToUpper();
                newObj.AddressNo = SettingsHelper.GetNextAddressNo(dc).ToString();
                newObj.Created = DateTime.Now;
                newObj.CreatedBy = user;
                newObj.LastModifiedUser = "";
                newObj.LastModified = DateTime.Now;
                dc.Addresses.InsertOnSubmit(newObj);
                dc.SubmitChanges();
                return newObj;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns ExternalReference1 for the id, deleted rows included. A null or unknown id gives
        /// an empty string.
        /// </summary>
        public static string GetAddressExternalReference(int? addressId, ZalroniaDataContext dc)
        {
            if (addressId.HasValue)
            {
                var address = dc.Addresses.FirstOrDefault(a => a.Id == addressId);
                if (address != null)
                {
                    return address.ExternalReference1;
                }
                else
                {
                    return "";
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Reads only the FullAddressString column. A null id gives an empty string, but an unknown
        /// id gives null.
        /// </summary>
        public static string GetFullAddressStringById(int? addressId, ZalroniaDataContext dc)
        {
            if (addressId.HasValue)
            {
                return dc.Addresses.Where(a => a.Id == addressId.Value).Select(a => a.FullAddressString).FirstOrDefault();
            }
            else
                return "";
        }

        /// <summary>
        /// Text fields of a sub group, copied so they can be used without the entity.
        /// </summary>
        public class GroupingLevel1SubStrings
        {
            public string Code { get; set; }
            public string Description { get; set; }
            public string ExtraDescription1 { get; set; }
            public string ExtraDescription2 { get; set; }
            public string ExtraDescription3 { get; set; }
        }

        /// <summary>
        /// The address's own sub group wins. The passed sub group is used only when the address is
        /// null or has no sub group. Returns null when neither is available.
        /// </summary>
        public static GroupingLevel1SubStrings Get_GroupingLevel1SubStrings(Address address, GroupingLevel1Sub groupLevel1Sub)
        {
            if (address != null && address.GroupingLevel1Sub != null)
            {
                return new GroupingLevel1SubStrings()
                {
                    Code = address.GroupingLevel1Sub.Code,
                    Description = address.GroupingLevel1Sub.Description,
                    ExtraDescription1 = address.GroupingLevel1Sub.ExtraDescription1,
                    ExtraDescription2 = address.GroupingLevel1Sub.ExtraDescription2,
                    ExtraDescription3 = address.GroupingLevel1Sub.ExtraDescription3
                };
            }
            else
            if (groupLevel1Sub != null)
            {
                return new GroupingLevel1SubStrings()
                {
                    Code = groupLevel1Sub.Code,
                    Description = groupLevel1Sub.Description,
                    ExtraDescription1 = groupLevel1Sub.ExtraDescription1,
                    ExtraDescription2 = groupLevel1Sub.ExtraDescription2,
                    ExtraDescription3 = groupLevel1Sub.ExtraDescription3
                };
            }
            else
                return null;
        }

        /// <summary>
        /// Checks the first address with this number, deleted rows included. An unknown number
        /// gives false, because FirstOrDefault on bool returns false.
        /// </summary>
        public static bool IsAddressDeleted(string addressNo, ZalroniaDataContext dc)
        {
            return dc.Addresses.Where(a => a.AddressNo == addressNo).Select(a => a.Deleted).FirstOrDefault();
        }

        public class AccountAndSupplierResult
        {
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string SupplierCode { get; set; }
            public string SupplerName { get; set; }
        }

        /// <summary>
        /// Looks for an open account link (EndDate null) on the non-deleted address with this
        /// number, and projects the account and supplier fields inside the query. Returns null when
        /// there is no such link. With several open links, the one returned depends on database
        /// order.
        /// </summary>
        public static AccountAndSupplierResult GetAccountAndSupplierFromAddressNo(string addressNo, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.EndDate == null && a.Address.Deleted == false && a.Address.AddressNo == addressNo)
                .Select(a => new AccountAndSupplierResult
                {
                    AccountNo = a.Account.AccountNo,
                    AccountName = a.Account.Name,
                    SupplierCode = a.Account.Supplier.Code,
                    SupplerName = a.Account.Supplier.Name
                }).FirstOrDefault();
        }

        /// <summary>
        /// Exact match on Value among non-deleted access times. An unmatched value gives null.
        /// </summary>
        public static AddressAccessTime GetAccessTimeFromValue(string value, ZalroniaDataContext dc)
        {
            return dc.AddressAccessTimes.FirstOrDefault(a => a.Deleted == false && a.Value == value);
        }

        /// <summary>
        /// Returns DefaultOrderNo for the id, deleted rows included, or null when the id is
        /// unknown.
        /// </summary>
        internal static string GetCustomerOrderNoFromAddressId(int id, ZalroniaDataContext dc)
        {
            return dc.Addresses.Where(a => a.Id == id).Select(a => a.DefaultOrderNo).FirstOrDefault();
        }

        /// <summary>
        /// Flat data holder that pairs address columns with account, company and supplier columns.
        /// The account-side id and active members are nullable.
        /// </summary>
        public class AddressLookup
        {
            public int AddressId { get; set; }
            public string AddressNo { get; set; }
            public string Name { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Postcode { get; set; }
            public bool Live { get; set; }
            public string ExternalReference1 { get; set; }
            public bool AccountAddressExists { get; set; }
            public DateTime? AccountAddressEndDate { get; set; }
            public int? AccountId { get; set; }
            public bool? AccountActive { get; set; }
            public int? PrimaryAddressId { get; set; }
            public string AccountName { get; set; }
            public string AccountNo { get; set; }
            public int? CompanyId { get; set; }
            public string CompanyCode { get; set; }
            /// <summary>
            /// A sequence, so one row can carry several outlet ids.
            /// </summary>
            public IEnumerable<int> AddressOutletIds { get; set; }
            public int? AccountSupplierId { get; set; }
            public string AccountSupplierCode { get; set; }
        }
    }
}
