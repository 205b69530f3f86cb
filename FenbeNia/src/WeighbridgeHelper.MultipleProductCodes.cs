/*
 * Builds a text summary of job items: a "Job Items" heading followed by one "Product: code Qty: n"
 * line per item. Material jobs and RMC jobs go through identical steps, and any list with fewer
 * than two items yields an empty string.
 */
using ZalroniaDataBase = Zalronia.DataBase;
using System.Web;
using System.Collections.Generic;
using log4net;
using System.Text;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {

        internal static string GetMaterialMultipleProductCode(List<MaterialJobItem> items)
        {
            // The count includes null entries, so two nulls pass this test yet produce only the
            // heading line.
            if (items.Count > 1)
            {
                StringBuilder str = new StringBuilder();
                str.AppendLine("Job Items");
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        // Items without a ProductId get an empty code, giving a line such as
                        // "Product:  Qty: 3".
                        string productCode = item.ProductId.HasValue ? item.Product.Code : "";
                        str.AppendLine("Product: " + productCode + " Qty: " + item.Qty);
                    }
                }
                return str.ToString();
            }
            return "";
        }

        /// <summary>
        /// Same steps as the material version, but private, so only this class can call it.
        /// </summary>
        private static string GetRMCMultipleProductCode(List<RMCJobItem> items)
        {
            if (items.Count > 1)
            {
                StringBuilder str = new StringBuilder();
                str.AppendLine("Job Items");
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        string productCode = item.ProductId.HasValue ? item.Product.Code : "";
                        str.AppendLine("Product: " + productCode + " Qty: " + item.Qty);
                    }
                }
                return str.ToString();
            }
            return "";
        }
    }
}
