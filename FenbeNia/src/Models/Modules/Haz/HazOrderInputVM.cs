/*
 * Carries the data for one hazardous order item between an MVC view and the code that handles it,
 * from outlet and product references through waste codes, container, pricing and sampling fields.
 * The nested HazButtonSettings decides which service buttons the view offers. It is filled in one
 * of three ways: by copying the full-service flags from a haz object, by setting every flag at
 * once, or by leaving every flag false.
 */
using FenbeNia.Modules.Haz;
using Zalronia.DataBase;
using System;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Web.UI;
using IValidatableObject = System.ComponentModel.DataAnnotations.IValidatableObject;
using System.Linq.Expressions;
using FenbeNia.Settings.Objects;

namespace FenbeNia.Models.Modules.Haz
{
    /// <summary>
    /// Input model for a hazardous order item, including the service buttons the view may show.
    /// </summary>
    public class HazOrderInputVM : BaseVM
    {
        /// <summary>
        /// ButtonSettings stays null after this constructor, so callers must assign it before a
        /// view reads its flags.
        /// </summary>
        public HazOrderInputVM()
        {
        }

        public int Id { get; set; }

        public long? SkipOrderId { get; set; }

        public int? OutletId { get; set; }

        public string OutletCode { get; set; }

        public int? ProductId { get; set; }

        public string Url { get; set; }

        public DateTime Created { get; set; }

        public string CreatedBy { get; set; }

        /// <summary>
        /// Show and Hide are separate flags, and nothing here keeps them opposite, so both may be
        /// true or both false.
        /// </summary>
        public bool Show { get; set; }
        public bool Hide { get; set; }

        public int ItemId { get; set; }
        public string ProductCode { get; set; }
        public string UnitCode { get; set; }
        /// <summary>
        /// Quantity is text while Qty below is a decimal, and neither is derived from the other
        /// here.
        /// </summary>
        public string Quantity { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// TotalPrice is stored as given, not computed from Price and a quantity.
        /// </summary>
        public decimal TotalPrice { get; set; }

        public string UNIdentificationNo { get; set; }

        public string EWCCode { get; set; }

        public int? UnitId { get; set; }
        /// <summary>
        /// These ids sit beside the EWCCode and UNIdentificationNo strings, and no link is enforced
        /// between the id and code forms.
        /// </summary>
        public int? EWCId { get; set; }
        public int? UNIdentificationId { get; set; }
        public int? ContainerId { get; set; }
        public string Container { get; set; }
        public bool ToTif { get; set; }
        public int? COMAHId { get; set; }
        public bool SampleRequired { get; set; }
        /// <summary>
        /// As a non-nullable DateTime, an unset SampleReceived holds DateTime.MinValue, whether or
        /// not SampleRequired is true.
        /// </summary>
        public DateTime SampleReceived { get; set; }
        public int? TaxCodeId { get; set; }

        public decimal Qty { get; set; }
        public bool Reload { get; set; }


        public HazButtonSettings ButtonSettings { get; set; }

        /// <summary>
        /// Which service buttons are offered for a hazardous order.
        /// </summary>
        public class HazButtonSettings
        {
            /// <summary>
            /// Parameterless constructor leaves every flag false.
            /// </summary>
            public HazButtonSettings()
            {

            }

            /// <summary>
            /// Copies the full-service allow flags from the haz object; ShowHazLight is not set
            /// here and stays false.
            /// </summary>
            public HazButtonSettings(HazObject haz)
            {
                // haz is read without a check, so a null argument throws NullReferenceException.
                AllowDelivery = haz.HazFullAllowDelivery;
                AllowCollection = haz.HazFullAllowCollection;
                AllowExchange = haz.HazFullAllowExchange;
                AllowReposition = haz.HazFullAllowReposition;
                AllowService = haz.HazFullAllowService;
                AllowWaitNLoad = haz.HazFullAllowWaitNLoad;
            }

            /// <summary>
            /// Sets every flag, ShowHazLight included, to the same value.
            /// </summary>
            public HazButtonSettings(bool SetAllSettings)
            {
                AllowDelivery = SetAllSettings;
                AllowCollection = SetAllSettings;
                AllowExchange = SetAllSettings;
                AllowReposition = SetAllSettings;
                AllowService = SetAllSettings;
                AllowWaitNLoad = SetAllSettings;
                ShowHazLight = SetAllSettings;
            }

            public bool AllowDelivery { get; set; }
            public bool AllowCollection { get; set; }
            public bool AllowExchange { get; set; }
            public bool AllowReposition { get; set; }
            public bool AllowService { get; set; }
            public bool AllowWaitNLoad { get; set; }
            /// <summary>
            /// ShowHazLight becomes true only through the bool constructor or direct assignment.
            /// </summary>
            public bool ShowHazLight { get; set; }
        }
    }
}
