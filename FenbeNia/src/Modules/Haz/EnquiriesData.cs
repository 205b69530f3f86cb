/*
 * Plain data holder carrying an enquiry's integer Id, EnquiryNo, an optional AccountId, and the
 * UNNo and UNShippingNo strings.
 */
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class EnquiriesData
    {
        public int Id { get; set; }
        public string EnquiryNo { get; set; }
        public int? AccountId { get; set; }
        public string UNNo { get; set; }
        public string UNShippingNo { get; set; }
    }


}
