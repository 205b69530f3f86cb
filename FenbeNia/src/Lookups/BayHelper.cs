/*
 * Reads and maintains bays and the outlets linked to them, all through the caller's
 * ZalroniaDataContext. Bays and bay-outlet links are soft-deleted with a Deleted flag rather than
 * removed. CreateUpdate saves a bay first and then hands it to CreateUpdateBayOutlets. That method
 * replaces the bay's active outlet set with the given ids and saves again.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Lookups
{
    public class BayHelper
    {
        public class CreateUpdateParam
        {
            public int? Id { get; set; }

            public string Code { get; set; }

            public string Description { get; set; }

            public List<int> OutletIds { get; set; }

            public string User { get; set; }
        }

        /// <summary>
        /// Compiled once per process and reused with each context passed in. It matches active bays
        /// only, and GetId turns a result of 0 into null.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledBayIdFromCode =
            CompiledQuery.Compile((ZalroniaDataContext dc, string value) => (int?) dc.Bays.Where(i => i.Deleted == false && i.Code == value).Select(i => i.Id).FirstOrDefault());

        public static Bay Get(int? id, ZalroniaDataContext dc)
        {
            // Includes deleted bays, whereas the code-based Get and GetDescription only see active
            // ones.
            return dc.Bays.SingleOrDefault(b => b.Id == id);
        }
        public static Bay Get(string code, ZalroniaDataContext dc)
        {
            return dc.Bays.FirstOrDefault(b => b.Code == code && b.Deleted == false);
        }

        /// <summary>
        /// The query is deferred and runs only when enumerated, so the context must still be usable
        /// at that point.
        /// </summary>
        public static IEnumerable<Bay> GetAll(ZalroniaDataContext dc)
        {
            return dc.Bays.Where(b => b.Deleted == false);
        }

        public static IEnumerable<Bay> GetAllIncludingDeleted(ZalroniaDataContext dc)
        {
            return dc.Bays;
        }

        public static IEnumerable<BayOutlet> GetAllBayOutlets(ZalroniaDataContext dc)
        {
            return dc.BayOutlets.Where(b => b.Deleted == false);
        }

        public static int? GetId(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                int? i = GetCompiledBayIdFromCode(dc, code);
                return i == 0 ? null : i;
            }
            return null;
            
        }
        public static string GetDescription(string code, ZalroniaDataContext dc)
        {
            return dc.Bays.Where(b => b.Code == code && b.Deleted == false).Select(b => b.Description).FirstOrDefault();
        }

        public static Bay CreateUpdate(CreateUpdateParam param, ZalroniaDataContext dc)
        {
            // A null param returns null and touches nothing. An Id that finds no bay leads to a
            // new bay being inserted.
            if (param != null)
            {
                var bay = Get(param.Id, dc);
                if (bay == null) //Create
                {
                    bay = new Bay
                    {
                        Created = DateTime.Now,
                        CreatedBy = param.User
                    };
                    dc.Bays.InsertOnSubmit(bay);
                }
                else //Update
                {
                    bay.LastModified = DateTime.Now;
                    bay.LastModifiedBy = param.User;
                }
                bay.Code = param.Code;
                bay.Description = param.Description;
                // The bay is saved before its outlets are handled, so that _bay.Id, which is
                // copied into each new BayOutlet, belongs to the stored bay.
                dc.SubmitChanges();

                CreateUpdateBayOutlets(bay, param.OutletIds, param.User, dc);

                return bay;
            }
            return null;
        }

        public static void CreateUpdateBayOutlets(Bay _bay, List<int> ids, string user, ZalroniaDataContext dc)
        {

            //First mark all as deleted for the given bay
            foreach (var obj in _bay.BayOutlets.Where(a => !a.Deleted))
            {
                obj.Deleted = true;
            }

            //Now go through the given ids and Create/Recover/Update
            foreach (var id in ids)
            {
                //indiscriminately marks it as not deleted, for creation, update or undeletion, but in each case it's not deleted
                var bayOutlet = _bay.BayOutlets.FirstOrDefault(bo => bo.OutletId == id);
                if (bayOutlet == null) //Create
                {
                    bayOutlet = new BayOutlet
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        BayId = _bay.Id,
                        OutletId = id
                    };
                    dc.BayOutlets.InsertOnSubmit(bayOutlet);
                }
                else //Undelete or Update
                {
                    bayOutlet.LastModified = DateTime.Now;
                    bayOutlet.LastModifiedBy = user;
                }

                bayOutlet.Deleted = false;
            }

            // A single save covers the deletions, creations and undeletions together.
            dc.SubmitChanges();
        }

    }
}
