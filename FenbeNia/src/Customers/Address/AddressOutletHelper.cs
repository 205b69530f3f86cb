/*
 * Reads and rewrites the links between an address and its outlets, which are kept in the
 * AddressOutlets table. Links are soft-deleted through a Deleted flag rather than removed. The two
 * getters either read a loaded address's own collection or query the context by address id.
 * CreateUpdate_AddressOutlets syncs the stored links to a given list of outlet ids and logs what
 * it removed and added. GetCountOfAddressOutlets counts live links.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;


namespace FenbeNia.Customers.Address
{

    public class AddressOutletHelper
    {
        /// <summary>
        /// When an address entity is passed, addressId is ignored and its loaded AddressOutlets
        /// collection is read instead; codes are joined with ", ", giving an empty string when
        /// nothing matches.
        /// </summary>
        public static String Get_AddressOutletCodes(int addressId, ZalroniaDataContext dc, Zalronia.DataBase.Address address = null)
        {
            if (address != null)
            {
                return String.Join(", ", address.AddressOutlets.Where(x => !x.Deleted && x.Outlet != null).Select(x => x.Outlet.Code).ToList());
            }
            else
            {
                return String.Join(", ", dc.AddressOutlets.Where(x => x.Deleted == false && x.AddressId == addressId && x.Outlet != null).Select(x => x.Outlet.Code).ToList());
            }
        }

        /// <summary>
        /// Same two paths and filters as Get_AddressOutletCodes, but returns the outlet ids.
        /// </summary>
        public static int[] Get_AddressOutletIds(int addressId, ZalroniaDataContext dc, Zalronia.DataBase.Address address = null)
        {
            if (address != null)
            {
                return address.AddressOutlets.Where(x => !x.Deleted && x.Outlet != null).Select(x => x.OutletId).ToArray();
            }
            else
            {
                return dc.AddressOutlets.Where(x => x.Deleted == false && x.AddressId == addressId && x.Outlet != null).Select(x => x.OutletId).ToArray();
            }

        }
        /// <summary>
        /// Makes the live links for the address match outletIds. For example, with live links to
        /// outlets 1 and 2 and outletIds [2, 3], the link to 1 is soft-deleted, the link to 2 is
        /// left alone, and a new row for 3 is inserted.
        /// </summary>
        public static void CreateUpdate_AddressOutlets(int addressId, List<int> outletIds, String user, ZalroniaDataContext dc)
        {
            // Only live links are loaded, so an outlet whose link was deleted earlier gets a new
            // row rather than having its old row restored.
            var addressOutlets = dc.AddressOutlets.Where(x => x.Deleted == false && x.AddressId == addressId).ToList();
            var rmvd = new List<String>();
            foreach (var item in addressOutlets.Where(x => !outletIds.Contains(x.OutletId)))
            {
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                if (item.Outlet != null)
                {
                    rmvd.Add(item.Outlet.Code);
                }
            }
            // Removals are logged and saved before any inserts, so they persist even if the insert
            // stage later fails.
            if (rmvd.Any())
            {
                LogHelper.Log(LogAction.Update, $"Outlet(s) {String.Join(", ", rmvd)} removed from address", null, addressId, addressId.ToString(), LogType.Customer, dc);
                dc.SubmitChanges();
            }

            var added = new List<String>();
            foreach (var item in outletIds)
            {
                var addressOutlet = addressOutlets.FirstOrDefault(x => x.OutletId == item);

                if (addressOutlet == null)
                {
                    addressOutlet = new AddressOutlet
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        AddressId = addressId,
                        OutletId = item
                    };
                    dc.AddressOutlets.InsertOnSubmit(addressOutlet);
                    // The outlet code is looked up by id for the log message while the new row is
                    // still only queued.
                    added.Add(OutletHelper.GetOutletCodeFromId(item, dc));
                }
            }

            if (added.Any())
            {
                // Here the save comes before the log, the reverse of the removal step.
                dc.SubmitChanges();
                LogHelper.Log(LogAction.New, $"Outlet(s) {String.Join(", ", added)} added to address", null, addressId, addressId.ToString(), LogType.Customer, dc);
            }
        }

        /// <summary>
        /// A null addressId counts live links across all addresses.
        /// </summary>
        public static int GetCountOfAddressOutlets(int? addressId, ZalroniaDataContext dc)
        {
            var query = dc.AddressOutlets.Where(a => a.Deleted == false);
            if (addressId != null)
            {
                query = query.Where(a => a.AddressId == addressId);
            }
            return query.Count();

        }
    }

}
