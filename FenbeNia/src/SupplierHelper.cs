/*
 * Static lookup and maintenance helpers for supplier rows, haulier rows, supplier services,
 * statuses and groups, all run through a LINQ to SQL data context that the caller passes in. Most
 * reads select by code, id or name and skip rows whose Deleted flag is set, and the haulier
 * variants also require Haulier == true. The create/update methods find a live row by code, insert
 * one if there is none, overwrite its fields, call SubmitChanges, and then write an insert or
 * update log entry. Code lookups for the haulier "OWN" create that haulier on demand and then read
 * it back by Id. Deletes only set the Deleted flag, and a supplier delete can cascade to the
 * vehicle and outlet that share its code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Data;
using System.Data.Linq;
using System.Web;
using FenbeNia.Messaging;

namespace FenbeNia
{
    public class SupplierHelper
    {
        /// <summary>
        /// Compiled once and reused on every call. It returns the Id of the first live haulier with
        /// the given code. Because it projects a non-nullable Id before FirstOrDefault, a miss
        /// comes back as 0 rather than null, and GetHaulierIdFromCode turns that 0 into null.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledHaulierIdFromCode =
            CompiledQuery.Compile<ZalroniaDataContext, string, int?>(
                (dc, value) => (dc.Suppliers.Where(a => a.Deleted == false && a.Haulier == true && a.Code == value)
                    .Select(a => a.Id)
                    .FirstOrDefault()));



        /// <summary>
        /// Looks up a live haulier by the trimmed code. If none is found and the untrimmed value
        /// upper-cases to "OWN", it creates or refreshes that haulier and returns it. Example:
        /// "own" misses, so CreateUpdateHaulier("OWN", "own", ...) runs and the new row is re-read
        /// through GetHaulierFromId. It returns null for empty input or for any other code that
        /// does not match.
        /// </summary>
        public static Zalronia.DataBase.Supplier GetHaulierFromCode(string value, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                string Code = value.Trim();
                var returnval = dc.Suppliers.FirstOrDefault(a => a.Code == Code && a.Haulier == true && a.Deleted == false);
                if (returnval != null)
                {
                    return returnval;
                }
                // The comparison uses the untrimmed value, so " OWN " does not take this path even
                // though the lookup above used the trimmed code.
                if (value.ToUpper() == "OWN")
                {
                    int? haulierId = CreateUpdateHaulier(value.ToUpper(), value, user, dc);
                    if (haulierId.HasValue) return GetHaulierFromId(haulierId.Value, dc);
                }
            }
            return null;
        }

        /// <summary>
        /// Same flow as GetHaulierFromCode, except that the first lookup also matches deleted
        /// hauliers. The "OWN" fallback still creates or returns only a live haulier, because both
        /// CreateUpdateHaulier and GetHaulierFromId filter out deleted rows.
        /// </summary>
        public static Zalronia.DataBase.Supplier GetHaulierFromCodeIncludeDeleted(string value, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                string Code = value.Trim();
                var returnval = dc.Suppliers.FirstOrDefault(a => a.Code == Code && a.Haulier == true);
                if (returnval != null)
                {
                    return returnval;
                }
                if (value.ToUpper() == "OWN")
                {
                    int? haulierId = CreateUpdateHaulier(value.ToUpper(), value, user, dc);
                    if (haulierId.HasValue) return GetHaulierFromId(haulierId.Value, dc);
                }
            }
            return null;
        }

        /// <summary>
        /// Splits on commas and resolves each piece through GetSupplierIdFromCode, which trims it
        /// and skips deleted suppliers. Pieces that are empty or unknown are dropped, duplicates
        /// are kept in order, and a null value throws at Split. Example: "A, B,,ZZ" yields the ids
        /// of A and B if both exist.
        /// </summary>
        public static List<int> GetSupplierIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            List<int> ids = new List<int>();
            var items = value.Split(',');

            foreach (string item in items)
            {
                var supplierId = GetSupplierIdFromCode(item, dc);
                if (supplierId.HasValue)
                {
                    ids.Add(supplierId.Value);
                }
            }
            return ids;
        }


        /// <summary>
        /// Matches any live supplier with this exact code, haulier or not. Name is written to both
        /// ShortName and Name, Haulier is overwritten with isHaulier, and Live is forced to true
        /// even for an existing row. The log entry is written after SubmitChanges so that
        /// supplier.Id holds the stored row's Id.
        /// </summary>
        public static int? CreateUpdateSupplier(string code, string name, bool isHaulier, string user, ZalroniaDataContext dc)
        {
            var supplier = dc.Suppliers.FirstOrDefault(x => x.Deleted == false && x.Code == code);
            bool created = false;
            if (supplier == null)
            {
                // Created and Code are set only on a new row, so an update keeps the row's
                // original code and creation time.
                supplier = new Supplier() { Created = DateTime.Now, Code = code };
                dc.Suppliers.InsertOnSubmit(supplier);
                created = true;
            }
            supplier.ShortName = name;
            supplier.Name = name;
            supplier.Haulier = isHaulier;
            supplier.Live = true;
            supplier.LastModified = System.DateTime.Now;
            supplier.LastModifiedUser = user;
            dc.SubmitChanges();

            if (created)
            {
                LoggedDataHelper.Log(LogAction.Insert, "Supplier " + supplier.Code + " created by CreateUpdateSupplier() user " + user, supplier.AccountId, null, supplier.Id.ToString(), LogType.Supplier, dc, true);
            }
            else
            {
                LoggedDataHelper.Log(LogAction.Update, "Supplier " + supplier.Code + " updated by CreateUpdateSupplier() user " + user, supplier.AccountId, null, supplier.Id.ToString(), LogType.Supplier, dc, true);
            }

            return supplier.Id;
        }
        /// <summary>
        /// Unlike CreateUpdateSupplier, the match also requires Haulier. A live non-haulier
        /// supplier with the same code is not reused, and a second row with that code is inserted
        /// alongside it. Haulier and Live are always set to true.
        /// </summary>
        public static int? CreateUpdateHaulier(string code, string name, string user, ZalroniaDataContext dc)
        {
            var supplier = dc.Suppliers.FirstOrDefault(x => x.Deleted == false && x.Haulier && x.Code == code);
            bool created = false;
            if (supplier == null)
            {
                supplier = new Supplier() { Created = DateTime.Now, Code = code };
                dc.Suppliers.InsertOnSubmit(supplier);
                created = true;
            }
            supplier.ShortName = name;
            supplier.Name = name;
            supplier.Haulier = true;
            supplier.Live = true;
            supplier.LastModified = System.DateTime.Now;
            supplier.LastModifiedUser = user;
            dc.SubmitChanges();

            if (created)
            {
                LoggedDataHelper.Log(LogAction.Insert, "Haulier " + supplier.Code + " created by CreateUpdateHaulier() user " + user, supplier.AccountId, null, supplier.Id.ToString(), LogType.Supplier, dc, true);
            }
            else
            {
                LoggedDataHelper.Log(LogAction.Update, "Haulier " + supplier.Code + " updated by CreateUpdateHaulier() user " + user, supplier.AccountId, null, supplier.Id.ToString(), LogType.Supplier, dc, true);
            }

            return supplier.Id;
        }

        /// <summary>
        /// Matches the exact supplier code without trimming and takes the VatCodeId of the first
        /// live match. It returns null for empty input or when no supplier matches.
        /// </summary>
        public static int? GetVatCodeId(string supplierCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(supplierCode))
                return dc.Suppliers.Where(x => x.Code == supplierCode && x.Deleted == false).Select(x => x.VatCodeId).FirstOrDefault();
            return null;
        }

        /// <summary>
        /// Same create-or-update flow as the shorter overload, but the address fields are also
        /// overwritten. Passing null for an address line clears it on an existing supplier.
        /// </summary>
        public static int? CreateUpdateSupplier(string code, string name, string addressLine1, string addressLine2, string addressLine3, string town, string county, string postCode, bool isHaulier, string user, ZalroniaDataContext dc)
        {
            var supplier = dc.Suppliers.FirstOrDefault(x => x.Deleted == false && x.Code == code);
            bool created = false;
            if (supplier == null)
            {
                supplier = new Supplier() { Created = DateTime.Now, Code = code };
                dc.Suppliers.InsertOnSubmit(supplier);
                created = true;
            }
            supplier.ShortName = name;
            supplier.Name = name;
            supplier.Haulier = isHaulier;
            supplier.Live = true;
            supplier.Address1 = addressLine1;
            supplier.Address2 = addressLine2;
            supplier.Address3 = addressLine3;
            supplier.Town = town;
            supplier.County = county;
            supplier.Postcode = postCode;
            supplier.LastModified = System.DateTime.Now;
            supplier.LastModifiedUser = user;
            dc.SubmitChanges();

            if (created)
            {
                LoggedDataHelper.Log(LogAction.Insert, "Supplier " + supplier.Code + " created by CreateUpdateSupplier() user " + user, supplier.AccountId, null, supplier.Id.ToString(), LogType.Supplier, dc, true);
            }
            else
            {
                LoggedDataHelper.Log(LogAction.Update, "Supplier " + supplier.Code + " updated by CreateUpdateSupplier() user " + user, supplier.AccountId, null, supplier.Id.ToString(), LogType.Supplier, dc, true);
            }

            return supplier.Id;
        }



        /// <summary>
        /// Used to re-read a haulier after CreateUpdateHaulier has run. It returns null if the Id
        /// is deleted or is not a haulier.
        /// </summary>
        public static Zalronia.DataBase.Supplier GetHaulierFromId(int value, ZalroniaDataContext dc)
        {
            return dc.Suppliers.FirstOrDefault(a => a.Id == value && a.Haulier == true && a.Deleted == false);
        }

        public static Zalronia.DataBase.Supplier GetHaulierFromIdInclDeleted(int value, ZalroniaDataContext dc)
        {
            return dc.Suppliers.FirstOrDefault(a => a.Id == value && a.Haulier == true);
        }

        /// <summary>
        /// Returns the haulier's code, or null when the Id is not a live haulier.
        /// </summary>
        public static string GetHaulierCodeFromId(int value, ZalroniaDataContext dc)
        {
            return dc.Suppliers.Where(a => a.Id == value && a.Haulier == true && a.Deleted == false).Select(x => x.Code).FirstOrDefault();
        }

        /// <summary>
        /// A missing haulier and a haulier with Internal false both give false, because
        /// FirstOrDefault on the projected bool defaults to false. IsInternalSupplier keeps the two
        /// cases apart.
        /// </summary>
        public static bool IsInternalFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return dc.Suppliers.Where(a => a.Deleted == false && a.Haulier == true && a.Code == value).Select(a => a.Internal).FirstOrDefault();
            }
            return false;
        }

        /// <summary>
        /// Matches by Id only, so deleted suppliers and hauliers are both returned.
        /// </summary>
        public static Zalronia.DataBase.Supplier GetSupplierFromId(int value, ZalroniaDataContext dc)
        {
            return dc.Suppliers.SingleOrDefault(a => a.Id == value);
        }
        public static Zalronia.DataBase.Supplier GetSupplierFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return dc.Suppliers.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            }
            return null;
        }

        /// <summary>
        /// Exact name match on live suppliers, with no trimming, unlike GetSupplierIdFromName.
        /// </summary>
        public static Zalronia.DataBase.Supplier GetSupplierFromName(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return dc.Suppliers.FirstOrDefault(a => a.Name == value && a.Deleted == false);
            }
            return null;
        }
        /// <summary>
        /// Returns null when no live supplier has this Id, so callers can tell "not found" from
        /// "not internal".
        /// </summary>
        public static bool? IsInternalSupplier(int value, ZalroniaDataContext dc)
        {
            var supplier = dc.Suppliers.FirstOrDefault(a => a.Id == value && a.Deleted == false);
            if (supplier != null)
            {
                return supplier.Internal;
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string both when there is no live match and when the pay code is null,
        /// so callers never get null.
        /// </summary>
        public static string GetDefaultPayCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var s = dc.Suppliers.FirstOrDefault(x => x.Code == value && x.Deleted == false);
                if (s != null)
                {
                    return s.DefaultPayCode == null ? "" : s.DefaultPayCode;
                }
            }
            return "";
        }

        /// <summary>
        /// Reads the same WasteCarriersId as GetSupplierLicenseNo, but without trimming the code
        /// first.
        /// </summary>
        public static string GetCarrierRegFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var s = dc.Suppliers.FirstOrDefault(x => x.Code == value && x.Deleted == false);
                if (s != null)
                {
                    return s.WasteCarriersId == null ? "" : s.WasteCarriersId;
                }
            }
            return "";
        }


        /// <summary>
        /// Includes deleted suppliers. A missing Id, a missing row and a null code all give an
        /// empty string.
        /// </summary>
        public static string GetSupplierCodeFromId(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                var h = dc.Suppliers.SingleOrDefault(a => a.Id == id);
                if (h != null)
                {
                    return h.Code == null ? "" : h.Code;
                }
            }
            return "";
        }


        public static int? GetHaulierIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // The code is trimmed here before it reaches the compiled query.
                int? id = GetCompiledHaulierIdFromCode(dc, value.Trim());

                // Converts the compiled query's 0 for "no match" into null.
                return id == 0 ? null : id;
            }
            return null;
        }

        /// <summary>
        /// External means a live haulier whose Internal flag is false. An internal haulier with
        /// this code gives null, just as a missing one does.
        /// </summary>
        public static int? GetHaulierExternalIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var h = dc.Suppliers.FirstOrDefault(a => a.Code == value.Trim() && !a.Deleted && a.Haulier == true && a.Internal == false);
                if (h != null)
                {
                    return h.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Trims before matching, so " ABC " finds supplier ABC. The first live match wins.
        /// </summary>
        public static int? GetSupplierIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
                var s = dc.Suppliers.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (s != null)
                {
                    return s.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as GetSupplierIdFromCode, but matches on the exact trimmed name.
        /// </summary>
        public static int? GetSupplierIdFromName(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
                var s = dc.Suppliers.FirstOrDefault(a => a.Name == value && a.Deleted == false);
                if (s != null)
                {
                    return s.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as GetSupplierIdFromCode, but returns 0 instead of null when the input is empty or
        /// nothing matches.
        /// </summary>
        public static int GetSupplierIdFromCodeNonNull(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
                var s = dc.Suppliers.FirstOrDefault(a => a.Code == value && !a.Deleted);
                if (s != null)
                {
                    return s.Id;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the name of the first live supplier with the trimmed code. An empty string
        /// stands for "no match" and also for a null name.
        /// </summary>
        public static string GetSupplierNameFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
                var s = dc.Suppliers.FirstOrDefault(a => a.Code == value && !a.Deleted);
                if (s != null)
                {
                    return s.Name == null ? "" : s.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// Matches by Id including deleted rows, and returns an empty string in place of null.
        /// </summary>
        public static string GetSupplierNameFromId(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                var s = dc.Suppliers.SingleOrDefault(x => x.Id == id);
                if (s != null)
                {
                    return s.Name == null ? "" : s.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// Trimmed-code variant of GetCarrierRegFromCode.
        /// </summary>
        public static string GetSupplierLicenseNo(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
                var s = dc.Suppliers.FirstOrDefault(a => a.Code == value && !a.Deleted);
                if (s != null)
                {
                    return s.WasteCarriersId == null ? "" : s.WasteCarriersId;
                }
            }
            return "";
        }

        /// <summary>
        /// Returns null only when the code is empty or no live supplier matches. If the matched
        /// row's WCIdExpiry is null, Convert.ToDateTime yields DateTime.MinValue instead.
        /// </summary>
        public static DateTime? GetSupplierLicenseExp(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
                var s = dc.Suppliers.FirstOrDefault(a => a.Code == value && !a.Deleted);
                if (s != null)
                {
                    return Convert.ToDateTime(s.WCIdExpiry);
                }
            }
            return null;
        }


        /// <summary>
        /// Returns false for an empty code, for no live match, and for a supplier that is not
        /// internal.
        /// </summary>
        public static bool GetSupplierInternal(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
                var s = dc.Suppliers.FirstOrDefault(a => a.Code == value && !a.Deleted);
                if (s != null)
                {
                    return s.Internal;
                }
            }
            return false;
        }
        /// <summary>
        /// Matches hauliers whether or not they are deleted. A null SupplierSelfBill counts as not
        /// self-billed.
        /// </summary>
        public static bool IsSelfBilled(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var s = dc.Suppliers.FirstOrDefault(a => a.Code == code.Trim() && a.Haulier == true);
                if (s != null)
                {
                    return s.SupplierSelfBill.HasValue ? s.SupplierSelfBill.Value : false;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one map marker for supplier id. The same id is used as the store document
        /// LookupId, in string form, to find the newest price file under the given virtual path. It
        /// returns null when the supplier is missing or deleted. Services are limited to
        /// non-deleted links and ordered by code. The distance is worked out by BingGeocoder from
        /// the delivery point and the supplier's postcode and coordinates, using the country from
        /// the "mapsearchcountry" setting.
        /// </summary>
        public static MapHelper.MapMarkerDetails GetJobDetailsShortForMap(long id,
            string priceFilesVirtualPath,
            string delPostcode, string delLatitude, string delLongitude,
            GeocodeType geoCodeType, string geoCodeURL,
            string key, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext sdc)
        {
            // 0 means "no price file" here. It stays 0 when no virtual path is given, and also
            // when no document matches, because FirstOrDefault on the Id gives its default.
            long? priceFileId = 0;


            if (!string.IsNullOrEmpty(priceFilesVirtualPath))
            {
                // The path is compared case-insensitively. Among matching documents the highest
                // Version wins, and its Id becomes priceFileId.
                priceFileId = Convert.ToInt64(sdc.Documents.Where(x =>
                x.Deleted == false &&
                x.LookupId == id.ToString() &&
                x.Type == (int)Zalronia.Core.StoreType.PriceFile &&
                x.VirtualPath != null && x.VirtualPath.ToLower() == priceFilesVirtualPath.ToLower()
                ).OrderByDescending(x => x.Version).Select(x => x.Id).FirstOrDefault());
            }

            // Example: priceFileId 42 gives "/documents/db/viewdocument.ashx?id=42". When there is
            // no file the path is empty.
            string virtualPricesFilePath = priceFileId != 0 ? String.Format("/documents/db/viewdocument.ashx?id={0}", priceFileId) : "";
            string countryCode = SettingsHelper.LoadSetting("mapsearchcountry", dc);

            double? delLat = delLatitude.ToNullDouble();
            double? delLong = delLongitude.ToNullDouble();

            return dc.Suppliers.Where(s => s.Id == id && s.Deleted == false).Select(s => new MapHelper.MapMarkerDetails
            {
                SupplierId = id,
                SupplierCode = s.Code,
                SupplierName = s.Name,
                DeliveryAddressLine1 = s.Address1,
                DeliveryAddressPostcode = s.Postcode,
                Lat = s.Latitude,
                Long = s.Longitude,

                SupplierServices = s.SupplierServices.Where(x => x.Deleted == false).Select(x => new { Code = x.Service.Code, Service = x.Service.Description, Colour = x.Service.Colour }).Select(x => new SupplierHelper.CurrentService { Code = x.Code, Service = x.Service, Colour = x.Colour }).OrderBy(x => x.Code),
                Telephone = s.Telephone,
                Url = s.Url,
                VirtualPricesFilePath = virtualPricesFilePath,
                Live = s.Live,
                Notes = s.Notes,
                DistanceFromPostcode = BingGeocoder.GetRoundDistance(delPostcode, delLat, delLong, s.Postcode, (double?)s.Latitude, (double?)s.Longitude, geoCodeType, geoCodeURL, key, countryCode),
            }).FirstOrDefault();
        }

        /// <summary>
        /// True when a live supplier in any other company already uses this code. Rows in companyId
        /// itself are ignored.
        /// </summary>
        public static bool ExistsNotInCompany(string code, int companyId, ZalroniaDataContext dc)
        {
            return dc.Suppliers.Any(
                a => a.Code == code &&
                a.Deleted == false &&
                a.CompanyId != companyId
            );
        }

        /// <summary>
        /// An exact, case-sensitive comparison of the code with the "wbdefaultsupplier" setting.
        /// </summary>
        public static bool IsWeighbridgeDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("wbdefaultsupplier", dc) == code)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same check as IsWeighbridgeDefault, against the "wbnewdriverdefaultsupplier" setting.
        /// </summary>
        public static bool IsWeighbridgeNewVehicleDefault(string code, ZalroniaDataContext dc)
        {
            if (SettingsHelper.LoadSetting("wbnewdriverdefaultsupplier", dc) == code)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A soft delete: the row stays and only Deleted and the audit fields change. The lookup
        /// ignores the Deleted flag, so deleting an already deleted supplier refreshes its
        /// LastModified again. An unknown Id does nothing.
        /// </summary>
        public static void Delete(int id, string user, bool agencyEnabled, ZalroniaDataContext dc, ZalroniaMessageContext wm)
        {
            var s = dc.Suppliers.FirstOrDefault(a => a.Id == id);
            if (s != null)
            {
                s.Deleted = true;
                s.LastModified = System.DateTime.Now;
                s.LastModifiedUser = user;
                dc.SubmitChanges();
                
                // The supplier change is already submitted before the vehicle and outlet with the
                // same code are deleted. A failure in either of those calls does not roll it back.
                if(agencyEnabled)
                {
                    VehicleHelper.DeleteVehicle(s.Code, user, dc, wm);
                    OutletHelper.DeleteOutlet(s.Code, user, dc, wm);
                }
            }
        }


        /// <summary>
        /// A row in a marker's SupplierServices list. GetJobDetailsShortForMap fills Code, Service
        /// and Colour but leaves ForeColour unset.
        /// </summary>
        public class CurrentService
        {
            public string Code { get; set; }
            public string Service { get; set; }
            public string Colour { get; set; }
            public string ForeColour { get; set; }
        }

        /// <summary>
        /// Returns the codes of live statuses in SortOrder order.
        /// </summary>
        public static string[] GetStatuses(ZalroniaDataContext dc)
        {
            return dc.SupplierStatus.Where(qs => !qs.Deleted).OrderBy(qs => qs.SortOrder).Select(qs => qs.Code).ToArray();
        }

        /// <summary>
        /// Returns the Id of the first live status with this exact code, or null.
        /// </summary>
        public static int? GetStatusId(string code, ZalroniaDataContext dc)
        {
            var item = dc.SupplierStatus.Where(a => a.Code == code && a.Deleted == false).FirstOrDefault();
            if (item != null)
            {
                return item.Id;
            }
            return null;
        }

        /// <summary>
        /// Reads the comma list from the "shownonlivesuppluerstatusinpopsearch" setting and
        /// lower-cases it. Entries are not trimmed, so "a, b" gives "a" and " b". An empty setting
        /// gives an empty list.
        /// </summary>
        public static List<string> GetSupplierStatusCodesPermittedWhileNoteLive(ZalroniaDataContext dc)
        {
            string values = SettingsHelper.LoadSetting("shownonlivesuppluerstatusinpopsearch", dc);
            if (!string.IsNullOrEmpty(values))
            {
                return values.ToLower().Split(',').ToList();
            }
            return new List<string>();
        }
        /// <summary>
        /// Same parsing as the overload above, applied to a value the caller has already loaded.
        /// </summary>
        public static List<string> GetSupplierStatusCodesPermittedWhileNoteLive(string shownOnLiveSupplierStatusInPopSearch)
        {
            string values = shownOnLiveSupplierStatusInPopSearch;
            if (!string.IsNullOrEmpty(values))
            {
                return values.ToLower().Split(',').ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// Looks the supplier up by Id, not by code. The type is matched case-insensitively against
        /// "del", "exc" and "col", and cashSaleAccount picks the cash flag or the account flag.
        /// Example: "DEL" with cashSaleAccount true returns UnitDelChargeableCash. An unknown type
        /// or a missing supplier gives false.
        /// </summary>
        public static bool GetUnitOfSaleChargableFromCode(int supplierId, string type, bool cashSaleAccount, ZalroniaDataContext dc)
        {
            var item = dc.Suppliers.Where(a => a.Id == supplierId).Select(a => new
            {
                UnitDelChargeableCash = a.UnitDelChargeableCash,
                UnitDelChargeableAccount = a.UnitDelChargeableAccount,
                UnitExcChargeableCash = a.UnitExcChargeableCash,
                UnitExcChargeableAccount = a.UnitExcChargeableAccount,
                UnitColChargeableCash = a.UnitColChargeableCash,
                UnitColChargeableAccount = a.UnitColChargeableAccount
            }).FirstOrDefault();
            if (item != null)
            {
                switch (type.ToLower())
                {
                    case "del":
                        return cashSaleAccount ? item.UnitDelChargeableCash : item.UnitDelChargeableAccount;
                    case "exc":
                        return cashSaleAccount ? item.UnitExcChargeableCash : item.UnitExcChargeableAccount;
                    case "col":
                        return cashSaleAccount ? item.UnitColChargeableCash : item.UnitColChargeableAccount;
                    default:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Idempotent: if a live link already exists, its Id is returned unchanged and nothing is
        /// written. A new link is submitted at once so that ss.Id holds the stored row's Id on
        /// return.
        /// </summary>
        public static int? LinkSupplierService(int supplierId, int serviceId, string user, ZalroniaDataContext dc)
        {
            var ss = dc.SupplierServices.Where(x => x.SupplierId == supplierId && x.ServiceId == serviceId && x.Deleted == false).FirstOrDefault();
            if (ss == null)
            {
                ss = new SupplierService { SupplierId = supplierId, ServiceId = serviceId, Created = DateTime.Now, CreatedBy = user, Deleted = false };
                dc.SupplierServices.InsertOnSubmit(ss);
                ss.LastModified = System.DateTime.Now;
                ss.LastModifiedBy = user;
                dc.SubmitChanges();
            }
            return ss.Id;
        }

        /// <summary>
        /// Soft-deletes the live link between this supplier and service, if one exists. Otherwise
        /// it does nothing.
        /// </summary>
        public static void DeleteSupplierService(int supplierId, int serviceId, string user, ZalroniaDataContext dc)
        {
            var ss = dc.SupplierServices.Where(x => x.SupplierId == supplierId && x.ServiceId == serviceId && x.Deleted == false).FirstOrDefault();
            if (ss != null)
            {
                ss.LastModified = System.DateTime.Now;
                ss.LastModifiedBy = user;
                ss.Deleted = true;
                dc.SubmitChanges();
            }
        }




        /// <summary>
        /// Every property null stands for "not found". The Get_BasicDetails methods return this
        /// rather than null, so callers can read the properties without a null check.
        /// </summary>
        public class BasicDetails
        {
            public BasicDetails()
            {
                Id = null;
                Code = null;
                Name = null;
            }

            public int? Id { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// A blank or whitespace-only code skips the query. Deleted suppliers are excluded.
        /// </summary>
        public static BasicDetails Get_BasicDetails_FromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                return dc.Suppliers.Where(s => s.Code == code && s.Deleted == false)
                    .Select(s => new BasicDetails { Id = s.Id, Code = s.Code, Name = s.Name })
                    .FirstOrDefault() ?? new BasicDetails();
            }
            return new BasicDetails();
        }

        /// <summary>
        /// Unlike the code variant, deleted suppliers are included.
        /// </summary>
        public static BasicDetails Get_BasicDetails_FromId(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                return dc.Suppliers.Where(s => s.Id == id)
                    .Select(s => new BasicDetails { Id = s.Id, Code = s.Code, Name = s.Name })
                    .FirstOrDefault() ?? new BasicDetails();
            }
            return new BasicDetails();
        }

        /// <summary>
        /// Projecting the non-nullable Id makes a miss come back as 0, which is turned into null
        /// below.
        /// </summary>
        public static int? GetSupplierGroupIdFromCode(string code, ZalroniaDataContext dc)
        {
            int? id = dc.SupplierGroups.Where(x => x.Deleted == false && x.Code == code).Select(x => x.Id).FirstOrDefault();
            if (id == 0)
            {
                id = null;
            }
            return id;
        }

        /// <summary>
        /// Returns the first live group with this code, or null.
        /// </summary>
        public static SupplierGroup GetSupplierGroupFromCode(string code, ZalroniaDataContext dc)
        {
            var item = dc.SupplierGroups.Where(x => x.Deleted == false && x.Code == code).FirstOrDefault();
            return item;
        }

        /// <summary>
        /// Returns null when no id is given, when no supplier has that Id (deleted ones included),
        /// or when the supplier has no group.
        /// </summary>
        public static int? GetSupplierGroupIdFromSupplierId(int? id, ZalroniaDataContext dc)
        {
            int? ret = null;
            if (id.HasValue)
            {
                ret = dc.Suppliers.Where(x => x.Id == id).Select(x => x.SupplierGroupId).FirstOrDefault();
            }
            return ret;
        }
        /// <summary>
        /// No empty-input guard: the code is matched exactly against live suppliers. It returns
        /// null when none matches.
        /// </summary>
        public static DateTime? GetWCIdExpiryDateFromCode(string value, string username, ZalroniaDataContext dc)
        {
            return dc.Suppliers.Where(a => a.Deleted == false && a.Code == value).Select(a => a.WCIdExpiry).FirstOrDefault();
        }
    }

}
