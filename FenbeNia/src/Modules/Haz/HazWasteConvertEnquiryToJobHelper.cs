/*
 * Builds a status message from EnquiryId, then looks up the HazEnquiry with that Id; set EnquiryId
 * before calling.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public sealed class HazWasteConvertEnquiryToJobHelper
    {
        public int EnquiryId { get; set; }
        public string ReturnStatus { get; set; }

        public void HazWasteConvertEnquiryToJob(ZalroniaDataContext dc)
        {
            // Set before the lookup, e.g. EnquiryId 42 gives "Enquiry, 42, converted to a job."
            ReturnStatus = "Enquiry, " + EnquiryId.ToString() + ", converted to a job.";


            HazEnquiry enquiry = dc.HazEnquiries.FirstOrDefault(e => e.Id == this.EnquiryId);
        }
    }
}
