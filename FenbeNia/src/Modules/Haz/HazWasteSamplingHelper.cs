/*
 * Haz waste sampling support: SamplingTestData is a flat id, code and description record, and
 * HazWasteSamplingHelper carries sampling context ids plus a list of test choices. Its methods
 * work on a ZalroniaDataContext passed in by the caller; CheckSampling reports whether an enquiry
 * exists, and LoadTests turns samples not marked deleted into drop-down items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class SamplingTestData
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
    public sealed class HazWasteSamplingHelper
    {
        public string EnquiryNo { get; set; }
        public string AccountNo { get; set; }
        public int? TicketId { get; set; }
        public int? JobId { get; set; }
        public int? AddressId { get; set; }
        public string ReasonForNotSampling { get; set; }
        public IList<SelectListItem> SamplingTests { get; set; }
        /// <summary>
        /// Fetches the first HazEnquiry with the given id and returns false when none is found,
        /// true otherwise.
        /// </summary>
        public bool CheckSampling(int? EnquiryId, ZalroniaDataContext dc)
        {
            HazEnquiry currenthazenq = dc.HazEnquiries.Where(e => e.Id == EnquiryId).FirstOrDefault();
            if (currenthazenq == null)
                return false;
            currenthazenq.AccountId.ToString();
            currenthazenq.Id.ToString();
            return true;
        }

        public List<SelectListItem> LoadTests(ZalroniaDataContext dc)
        {
            var hazSamples = dc.HazSamples.Where(h => h.Deleted != true);
            SamplingTestData test = new SamplingTestData();
            // Excludes rows whose Deleted is true, projects each sample to SamplingTestData and
            // runs the query with ToList before the items are built.
            var lst = dc.HazSamples.Where(hs => hs.Deleted != true).Select(hs => new SamplingTestData { Id = hs.Id, Code = hs.Code, Description = hs.Description }).ToList();
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item;
            // Maps each sample to a SelectListItem: Id 12 with Code "A1" becomes Value "12", Text
            // "A1"; Description is not shown.
            foreach (SamplingTestData el in lst)
            {
                item = new SelectListItem();
                item.Value = el.Id.ToString();
                item.Text = el.Code;
                list.Add(item);
            }
            return list;
        }

        public void SaveTest(ZalroniaDataContext dc)
        {

        }
    }
}
