/*
 * A data holder for one item line of an order, carrying product, aggregate, slump, unit, outlet
 * and haulier codes with their descriptions, plus prices and delivery progress. Its only logic is
 * the derived flag IsConcreteItem, read from AggType, and four price fields are tagged so MVC
 * views render them with the Currency template.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.UI;

namespace FenbeNia.Models.Modules.RMC
{
    public class OrderInputItemsVM : BaseVM
    {
        #region Constructors

        /// <summary>
        /// The parameterless constructor lets MVC model binding create the object before it sets
        /// the properties.
        /// </summary>
        public OrderInputItemsVM() { }

        #endregion

        #region Properties

        public long? Id { get; set; }
        public long? OrderId { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public bool ProductDeleted { get; set; }

        public string AggType { get; set; }
        public string AggTypeDescription { get; set; }
        public string AggSize { get; set; }
        public string AggSizeDescription { get; set; }

        public string Slump { get; set; }

        public string UnitCode { get; set; }
        public string UnitCodeDescription { get; set; }
        public string OutletCode { get; set; }
        public string OutletDescription { get; set; }
        public string Haulier { get; set; }

        public string CustomerOrderNo { get; set; }

        public string Status { get; set; }
        public bool IsExtraProduct { get; set; }

        public string BatchCode { get; set; }

        /// <summary>
        /// True whenever AggType holds any text: null or "" give false, while " " gives true,
        /// because only emptiness is tested.
        /// </summary>
        public bool IsConcreteItem
        {
            get
            {
                return !string.IsNullOrEmpty(AggType);
            }
        }

        public bool BatchBookExists { get; set; }

        public int? ActualCemCont { get; set; }

        public decimal? Qty { get; set; }

        /// <summary>
        /// UIHint makes EditorFor and DisplayFor pick the template named Currency for this value,
        /// as for the three price fields below.
        /// </summary>
        [UIHint("Currency")]
        public decimal? ProductPrice { get; set; }

        [UIHint("Currency")]
        public decimal? HaulageUnitSell { get; set; }

        [UIHint("Currency")]
        public decimal? PPU { get; set; }

        [UIHint("Currency")]
        public decimal? Total { get; set; }

        public decimal? QuantityComplete { get; set; }
        public decimal? QuantityDispatched { get; set; }
        public int LoadsComplete { get; set; }
        public int LoadsDispatched { get; set; }    
        
        #endregion
    }
}
