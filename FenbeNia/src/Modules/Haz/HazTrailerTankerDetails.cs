/*
 * Flattens one haz order's trailer tanker, coupling and hose settings into a plain object. The
 * data-context constructor looks up the order and copies its values, while the parameterless one
 * leaves every property at its default.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class HazTrailerTankerDetails
    {
        public int HazOrderId { get; set; }
        public int? TrailerTankerId { get; set; }
        public string TrailerTankerCode { get; set; }
        public int? CouplingId { get; set; }
        public string CouplingCode { get; set; }
        public decimal? CouplingDiameter { get; set; }
        public int? HoseTypeId { get; set; }
        public string HoseTypeDescription { get; set; }
        public decimal? HoseTypeDiameter { get; set; }
        public decimal? HoseTypeLength { get; set; }
        public bool SolventAccepted { get; set; }
        public bool VacuumLoad { get; set; }
        public bool TopLoad { get; set; }
        public string Description { get; set; }

        public HazTrailerTankerDetails()
        {
        }

        /// <summary>
        /// Deleted orders count as missing, and if no order matches, every property keeps its
        /// default, so HazOrderId stays 0 and the flags stay false.
        /// </summary>
        public HazTrailerTankerDetails(int hazOrderId, ZalroniaDataContext dc)
        {
            HazOrder hazOrder = dc.HazOrders.Where(a => !a.Deleted && a.Id == hazOrderId).FirstOrDefault();

            if (hazOrder != null)
            {
                HazOrderId = hazOrder.Id;

                if (hazOrder.TrailerTypeId != null)
                {
                    TrailerTankerId = hazOrder.TrailerTanker.Id;
                    TrailerTankerCode = hazOrder.TrailerTanker.Code;
                }

                // The linked coupling and hose records are read only when their key is set, so
                // their Id and code or description stay null otherwise.
                if (hazOrder.CouplingsId != null)
                {
                    CouplingId = hazOrder.Coupling.Id;
                    CouplingCode = hazOrder.Coupling.Code;
                }

                // Copied even when no coupling is linked, so a diameter can appear without a
                // coupling code.
                CouplingDiameter = hazOrder.CouplingDiameter;

                if (hazOrder.HoseTypeId != null)
                {
                    HoseTypeId = hazOrder.HoseType.Id;
                    HoseTypeDescription = hazOrder.HoseType.Description;
                }

                HoseTypeDiameter = hazOrder.HoseTypeDiameter;
                HoseTypeLength = hazOrder.HoseTypeLength;
                SolventAccepted = hazOrder.SolventAccepted;
                VacuumLoad = hazOrder.VacuumLoad;
                TopLoad = hazOrder.TopLoad ;
            }
        }
    }
}
