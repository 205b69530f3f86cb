/*
 * Manages licences (permits) and the products and outlets they cover, using soft deletes
 * throughout. CreateUpdate saves the licence first so that it has an Id, then replaces its product
 * and outlet links. Both link methods revive or insert rows so that only the given ids stay
 * active. GetForLookup builds filtered list rows with edit and view page links. FindLicense picks
 * a licence that is valid at a given time for a given outlet and product and is still under its
 * transaction limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using FenbeNia.Users;
using Zalronia.DataBase;

namespace FenbeNia.Lookups
{
    public class LicenceHelper
    {
        public class LicenceParams
        {
            /// <summary>
            /// Both lists start empty rather than null, so CreateUpdate can pass them straight to
            /// the link methods.
            /// </summary>
            public LicenceParams()
            {
                ProductIds = new List<int>();
                OutletIds = new List<int>();
            }
            public string PermitNo { get; set; }
            public string Description { get; set; }
            public string IssuedBy { get; set; }
            public DateTime? IssuedDate { get; set; }
            public DateTime? ValidFrom { get; set; }
            public DateTime? ValidTo { get; set; }
            public int? Limit { get; set; }
            public List<int> ProductIds { get; set; }
            public List<int> OutletIds { get; set; }
        }
        /// <summary>
        /// DateSearchOn is compared case-insensitively with issueddate or validdates. It must not
        /// be null when FromDate or ToDate is set, since ToLower is called on it.
        /// </summary>
        public class LicencesSearchParams
        {
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get;set; }
            public string DateSearchOn { get; set; }
            public string PermitNo { get; set; }
            public int? OutletId { get; set; }
            public bool ValidOnly { get; set; }
            
        }
        public class LicencesOut
        {
            public int Id { get; set; }

            public string EditUrl { get; set; }
            public string ViewUrl { get; set; }
            public string PermitNo { get; set; }
            public string Description { get; set; }
            public DateTime? ValidFrom { get; set; }
            public DateTime? ValidTo { get; set; }
        }
        #region Search

        /// <summary>
        /// No Deleted check, so soft-deleted licences are returned too.
        /// </summary>
        public static Zalronia.DataBase.License Get(int id, ZalroniaDataContext dc)
        {
            return dc.Licenses.SingleOrDefault(l => l.Id == id);
        }
        /// <summary>
        /// Only product links that are not soft-deleted count.
        /// </summary>
        public static List<Product> GetProducts(int id, ZalroniaDataContext dc)
        {
            return dc.LicenceProducts.Where(lp=>!lp.Deleted && lp.LicenceId == id).Select(lp=>lp.Product).ToList();
        }
        public static List<LicencesOut> GetForLookup(LicencesSearchParams param,ZalroniaDataContext dc)
        {
            var licences = dc.Licenses.Where(l => !l.Deleted);

            // With any other DateSearchOn value, the dates are ignored.
            if (param.FromDate.HasValue)
            {
                if(param.DateSearchOn.ToLower() == "issueddate")
                {
                    licences = licences.Where(l => l.IssuedDate >= param.FromDate);
                }
                else if (param.DateSearchOn.ToLower() == "validdates")
                {
                    // The validdates option filters on ValidTo only, for both the start and the
                    // end of the range.
                    licences = licences.Where(l => l.ValidTo >= param.FromDate);
                }
            }
            if (param.ToDate.HasValue)
            {
                // The end date is moved one day forward and compared with less-than, so the whole
                // ToDate day is included. Example: ToDate of the 10th keeps values before the
                // 11th. The caller's param object is changed as well.
                param.ToDate = param.ToDate.Value.AddDays(1);
                if (param.DateSearchOn.ToLower() == "issueddate")
                {
                    licences = licences.Where(l => l.IssuedDate < param.ToDate);
                }
                else if (param.DateSearchOn.ToLower() == "validdates")
                {
                    licences = licences.Where(l => l.ValidTo < param.ToDate);
                }
            }
            
            if (!string.IsNullOrWhiteSpace(param.PermitNo))
            {
                licences = licences.Where(l => l.PermitNo == param.PermitNo);
            }
            if (param.OutletId.HasValue)
            {
                licences = licences.Where(l=>l.OutletLicences.Any(ol=>!ol.Deleted && ol.OutletId == param.OutletId));
            }
            if (param.ValidOnly)
            {
                // Keeps licences whose ValidFrom is strictly before today and whose ValidTo is
                // today or later.
                licences = licences.Where(l => l.ValidFrom < DateTime.Now.Date && l.ValidTo >= DateTime.Now.Date);
            }


            return licences.Select(l => 
                   new LicencesOut                    
                    {
                        Id = l.Id,
                        EditUrl = "/Administration/Lookups/Licences/CreateUpdateLicence.aspx?id=" + l.Id,
                        ViewUrl = "/Administration/Lookups/Licences/ViewLicence.aspx?id=" + l.Id,
                        PermitNo = l.PermitNo,
                        Description = l.Description,
                        ValidFrom = l.ValidFrom,
                        ValidTo = l.ValidTo
                    }).ToList();
            
        }
        #endregion
        #region Save
        /// <summary>
        /// Every active link is soft-deleted first. Each given id then either revives its existing
        /// row, even one deleted earlier, or gets a new row. Afterwards, exactly the given ids are
        /// active. The licence must already have an Id, because new rows copy it. Changes are saved
        /// once, at the end.
        /// </summary>
        public static void CreateUpdateLicenceProducts(License _licence, List<int> ids, string user, ZalroniaDataContext dc)
        {
            foreach (var item in _licence.LicenceProducts.Where(a => !a.Deleted))
            {
                item.Deleted = true;                
            }
            foreach (var id in ids)
            {
                var licenceProduct = _licence.LicenceProducts.FirstOrDefault(lp => lp.ProductId == id);
                if (licenceProduct == null)
                {
                    licenceProduct = new LicenceProduct
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        LicenceId = _licence.Id,
                        ProductId = id
                    };

                    dc.LicenceProducts.InsertOnSubmit(licenceProduct);
                }
                else
                {
                    licenceProduct.LastModified = DateTime.Now;
                    licenceProduct.LastModifiedBy = user;
                }

                licenceProduct.Deleted = false;
            }

            dc.SubmitChanges();
        }
        /// <summary>
        /// Works like CreateUpdateLicenceProducts, but for outlet links.
        /// </summary>
        public static void CreateUpdateOutletLicences(License _licence, List<int> ids, string user, ZalroniaDataContext dc)
        {
            foreach (var item in _licence.OutletLicences.Where(a => !a.Deleted))
            {
                item.Deleted = true;
            }
            foreach (var id in ids)
            {
                var outletLicence = _licence.OutletLicences.FirstOrDefault(lp => lp.OutletId == id);
                if (outletLicence == null)
                {
                    outletLicence = new OutletLicence
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        LicenceId = _licence.Id,
                        OutletId = id
                    };

                    dc.OutletLicences.InsertOnSubmit(outletLicence);
                }
                else
                {
                    outletLicence.LastModified = DateTime.Now;
                    outletLicence.LastModifiedBy = user;
                }

                outletLicence.Deleted = false;
            }

            dc.SubmitChanges();
        }
        /// <summary>
        /// A null id, or one that matches no licence, creates a new licence. The returned value is
        /// the new or existing Id.
        /// </summary>
        public static int? CreateUpdate(int? id, LicenceParams param, string user, ZalroniaDataContext dc)
        {
            var licence = dc.Licenses.SingleOrDefault(l => l.Id == id);
            if (licence != null)
            {
                licence.LastModified = DateTime.Now;
                licence.LastModifiedUser = user;

            }
            else
            {
                licence = new License();
                licence.Created = DateTime.Now;
                licence.CreatedBy = user;
                dc.Licenses.InsertOnSubmit(licence);
            }
            if (licence != null)
            {
                licence.PermitNo = param.PermitNo;
                licence.Description = param.Description;
                licence.IssuedBy = param.IssuedBy;
                licence.IssuedDate = param.IssuedDate;
                licence.ValidFrom = param.ValidFrom;
                licence.ValidTo = param.ValidTo;
                licence.Limit = param.Limit;
                // Saved before the links are written, because a new licence only gets its Id on
                // submit and the link rows need it.
                dc.SubmitChanges();
                CreateUpdateLicenceProducts(licence,param.ProductIds, user, dc); 
                CreateUpdateOutletLicences(licence, param.OutletIds, user, dc);               
                return licence.Id;
            }
            return null;
        }
        #endregion
        #region Delete
        /// <summary>
        /// Soft delete only. The product and outlet link rows are left as they are, and an unknown
        /// id is ignored.
        /// </summary>
        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            var licence = dc.Licenses.SingleOrDefault(l => l.Id == id);
            if (licence != null)
            {
                
                licence.Deleted = true;
                licence.LastModified = DateTime.Now;
                licence.LastModifiedUser = user;
                dc.SubmitChanges();
                
            }
        }
        #endregion
        #region Find
        /// <summary>
        /// Returns null unless both outletId and productId are given. A null ValidFrom or ValidTo
        /// leaves that side open. ValidFrom is inclusive and ValidTo exclusive. A licence with a
        /// Limit is used only while its non-deleted transaction items number fewer than the limit.
        /// For example, with a Limit of 5 and 5 items, the licence is skipped.
        /// </summary>
        public static License FindLicense(DateTime? EventDateTime,int? outletId,int? productId,ZalroniaDataContext dc)
        {
            License license =  null;
            if (outletId.HasValue && productId.HasValue)
            {
                license = dc.Licenses.FirstOrDefault(l =>!l.Deleted &&
                                                        (l.ValidFrom == null || l.ValidFrom <= EventDateTime) &&
                                                         (l.ValidTo == null || l.ValidTo > EventDateTime) &&
                                                          l.OutletLicences.Any(a => !a.Deleted && a.OutletId == outletId) &&
                                                           l.LicenceProducts.Any(a => !a.Deleted && a.ProductId == productId) &&
                                                         (l.Limit == null || l.TransactionItems.Count(a=>!a.Deleted) < l.Limit));
            }
            return license;
        }
        #endregion
    }
}
