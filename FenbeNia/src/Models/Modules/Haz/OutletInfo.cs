/*
 * Pairs an optional location id, code and description with an optional activity id, code and
 * description, all as plain settable properties.
 */
using System.Web.Mvc;
using Zalronia.Core;

namespace FenbeNia.Models.Modules.Haz
{
    public class OutletInfo
    {
        public int? LocationId { get; set; }
        public string LocationCode { get; set; }
        public string LocationDescription { get; set; }
        public int? ActivityId { get; set; }
        public string ActivityCode { get; set; }
        public string ActivityDescription { get; set; }
    }
}
