/*
 * Looks up the first non-deleted address haulage rate row for an address and outlet, optionally
 * narrowed by hauler and buy pay code, and returns its three costs, or an object whose costs are
 * all null when no row matches.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class AddressHaulageRateHelper
    {

        public class AddressHaulage
        {

            public decimal? Cost1      { get; set; }
            public decimal? Cost2      { get; set; }
            public decimal? Cost3      { get; set; }
        }

        public static AddressHaulage GetRates(int? addressId, int outletId, int zoneId, int productId, int? haulerId, char? buyPayCode, char? sellPayCode, string vehicleType, ZalroniaDataContext dc)
        {
            AddressHaulage rates = new AddressHaulage();

            // A null haulerId or buyPayCode makes its condition true, so that filter is dropped
            // rather than matching rows whose column is null.
            var addressHaulageRate = dc.AddressHaulageRates.Where(l => l.Deleted == false && 
                                                                       l.AddressId == addressId &&
                                                                       (haulerId != null ? l.SupplierId == haulerId : true) &&
                                                                       (buyPayCode != null ? l.PayCode == buyPayCode : true) &&
                                                                       l.OutletId == outletId
                                                                       ).FirstOrDefault();

            // With no match, the returned costs stay null rather than zero.
            if(addressHaulageRate != null)
            {
                rates.Cost1 = addressHaulageRate.Cost1;
                rates.Cost2 = addressHaulageRate.Cost2;
                rates.Cost3 = addressHaulageRate.Cost3;
            }

            return rates;
        }
    }
}
