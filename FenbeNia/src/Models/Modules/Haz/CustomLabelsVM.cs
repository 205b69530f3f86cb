/*
 * Builds one page of the custom hazard labels that are not marked deleted. It narrows them by the
 * optional FromDate, ToDate and Search strings and sorts them newest first. Each row becomes a
 * LabelVM, and the page is stored in Labels. Set the filter properties before calling
 * GetPagedData, because GetInnerData reads them when the query is built.
 */
using FenbeNia;
using FenbeNia.Models.Modules.Haz;
using Zalronia.DataBase;
using PagedList;
using Zalronia.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.Models.Modules.Haz
{
    public class CustomLabelsVM
    {
        public CustomLabelsVM() {
          
        }

        public string EventCommand { get; set; }

        public int? EventId { get; set; }

        public string SortBy { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string Search { get; set; }

        public IPagedList<LabelVM> Labels { get; set; }

        public void GetPagedData(ZalroniaDataContext dc, int pageNo)
        {
            Labels = GetPData(dc, pageNo);
        }

        IPagedList<LabelVM> GetPData(ZalroniaDataContext dc, int pageNo)
        {
            IEnumerable<LabelVM> query = GetInnerData(dc);
            // The page size is fixed at 100 rows, and pageNo selects which block of 100 is
            // returned.
            return query.ToPagedList(pageNo, 100);
        }

        IEnumerable<LabelVM> GetInnerData(ZalroniaDataContext dc)
        {
            IQueryable<HazCustomLabel> q = dc.HazCustomLabels.Where(a => a.Deleted == false);
            if (!string.IsNullOrEmpty(FromDate))
            {
                // Convert.ToDateTime throws a FormatException if the text is not a valid date, so
                // a bad FromDate fails the whole call.
                DateTime _fromDate = Convert.ToDateTime(FromDate);
                q = q.Where(a => a.Created >= _fromDate);
            }

            if (!string.IsNullOrEmpty(ToDate))
            {
                // Adding one day and using a strict less-than keeps all of the ToDate day. A
                // ToDate of day D matches every record before midnight at the start of day D+1.
                DateTime _todate = Convert.ToDateTime(ToDate).AddDays(1);
                q = q.Where(a => a.Created < _todate);
            }

            if (!string.IsNullOrEmpty(Search))
            {

                // A row matches if the search text appears in either its Title or its UnNumber.
                q = q.Where(a => a.Title.Contains(this.Search) || a.UnNumber.Contains(this.Search));

            }

            // The rows are sorted before the projection, so the paging in GetPData works on a
            // stable newest-first order.
            IQueryable<LabelVM> _entities = q.OrderByDescending(a => a.Created).Select(a => new LabelVM
            {
                Id = a.Id,
                Created = a.Created.ToString(),
                CreatedBy = a.CreatedBy,
                Title = a.Title,
                UnNumber = a.UnNumber,
                UnNunmberDescription = a.UnNumberDescription,
                DisposalOutletCode = a.DisposalOutletCode,
                DisposalOutletDescription = a.DisposalOutletDescription,
            });

            return _entities;

        }
    }
}
