/*
 * Performs startup data checks. For every EARegionalType value, it asks WasteReturnsHelper to
 * ensure system defaults exist, then ensures product defaults and excluded products through
 * ProductHelper.
 */
namespace FenbeNia
{
    using System;
    using System.Linq;
    using Zalronia.Core;
    using Zalronia.DataBase;
    using Core = Zalronia.Core;

    public class StartUpChecksHelper
    {
        public static void RunChecks(bool skipModuleEnabled, bool materialModuleEnabled, bool tradeModuleEnabled, ZalroniaDataContext dc)
        {
            // Enum.GetValues covers every defined regional type, so any type added to the enum is
            // checked as well.
            foreach(var e in Enum.GetValues(typeof(EARegionalType)))
            {                
                WasteReturnsHelper.CheckSystemDefaultsExist((EARegionalType)e, dc);
            }
            
            ProductHelper.CheckSystemDefaultsExist(dc);
            ProductHelper.InsertExludedProducts(dc);
        }

        /// <summary>
        /// Makes the PaymentType row whose Id equals position carry type; a row already matching
        /// both changes nothing. If that row holds a different type, it is renamed, saved and the
        /// switch logged. If no row has that Id, a new row with type is inserted without setting
        /// its Id.
        /// </summary>
        private static void RunPaymentLocationIn(string type, int position, ZalroniaDataContext dc)
        {
            PaymentType pT = dc.PaymentTypes.Where(a => a.Type == type && a.Id == position).FirstOrDefault();

            if (pT == null)
            {
                PaymentType toSwitch = dc.PaymentTypes.Where(a => a.Id == position).FirstOrDefault();

                if (toSwitch != null)
                {
                    string fromType = toSwitch.Type;

                    toSwitch.Type = type;

                    toSwitch.LastModified = DateTime.Now;
                    toSwitch.LastModifiedBy = "sqlCheck";
                    dc.SubmitChanges();

                    LogHelper.Log(Core.LogAction.ChangedPaymentType, String.Format("Payment type switched from {0} to {1} on record {2}", fromType, toSwitch.Type, toSwitch.Id), null, null, toSwitch.Id.ToString(), Core.LogType.General, dc);
                }
                else
                {
                    dc.PaymentTypes.InsertOnSubmit(new PaymentType()
                    {
                        Type = type,
                        Description = "",
                        LastModified = DateTime.Now,
                        LastModifiedBy = "sqlCheck"
                    });

                    dc.SubmitChanges();
                }
            }
        }
    }
}
