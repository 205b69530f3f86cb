/*
 * Creates nominal code records and nominal parameter rows through the supplied data context,
 * committing each insert at once. AddNominal returns the new code's Id, which can then be passed
 * as nominalId to AddNominalParameter.
 */
using System;
using Zalronia.DataBase;

namespace FenbeNia.Lookups
{
    public class NominalsHelper
    {
        /// <summary>
        /// Input for AddNominal. Its properties ending in CCC are copied to the entity's properties
        /// ending in CC, and AccOrCash may be null.
        /// </summary>
        public class NewNominal
        {
            public string Username { get; set; }
            public bool? AccOrCash { get; set; }
            public int Order { get; set; }
            public string ProdSaleNomAc { get; set; }
            public string ProdSaleNomCCC { get; set; }
            public string ProdSaleNomDep { get; set; }
            public string ProdCostNomAc { get; set; }
            public string ProdCostNomCCC { get; set; }
            public string ProdCostNomDep { get; set; }
            public string HaulSellNomAc { get; set; }
            public string HaulSellNomCCC { get; set; }
            public string HaulSellNomDep { get; set; }
            public string HaulCostNomAc { get; set; }
            public string HaulCostNomCCC { get; set; }
            public string HaulCostNomDep { get; set; }
            public string TaxSellNomAc { get; set; }
            public string TaxSellNomCCC { get; set; }
            public string TaxSellNomDep { get; set; }
            public string TaxCostNomAc { get; set; }
            public string TaxCostNomCCC { get; set; }
            public string TaxCostNomDep { get; set; }
        }

        /// <summary>
        /// Stamps the row with local time and the given username, then saves it in the same call.
        /// Adding several parameters therefore means one SubmitChanges per parameter, and a null
        /// nominalId is stored as given.
        /// </summary>
        public static void AddNominalParameter(int? nominalId, string type, string value, string code, string username, ZalroniaDataContext dc)
        {
            var parameter = new NominalParamater
            {
                Created = DateTime.Now,
                CreatedBy = username,
                NominalCodeId = nominalId,
                Type = type,
                Code = code,
                Value = value
            };

            dc.NominalParamaters.InsertOnSubmit(parameter);
            // SubmitChanges saves every pending change tracked by dc, not only this parameter.
            dc.SubmitChanges();

        }

        /// <summary>
        /// Copies each NewNominal value one to one onto a new NominalCode, with no validation or
        /// defaulting.
        /// </summary>
        public static int AddNominal(NewNominal nn, ZalroniaDataContext dc)
        {
            var nom = new NominalCode
            {
                Created = DateTime.Now,
                CreatedBy = nn.Username,
                ACorCS = nn.AccOrCash,
                Order = nn.Order,
                ProdSaleNomAc = nn.ProdSaleNomAc,
                ProdSaleNomCC = nn.ProdSaleNomCCC,
                ProdSaleNomDep = nn.ProdSaleNomDep,
                ProdCostNomAc = nn.ProdCostNomAc,
                ProdCostNomCC = nn.ProdCostNomCCC,
                ProdCostNomDep = nn.ProdCostNomDep,
                HaulSellNomAc = nn.HaulSellNomAc,
                HaulSellNomCC = nn.HaulSellNomCCC,
                HaulSellNomDep = nn.HaulSellNomDep,
                HaulCostNomAc = nn.HaulCostNomAc,
                HaulCostNomCC = nn.HaulCostNomCCC,
                HaulCostNomDep = nn.HaulCostNomDep,
                TaxSellNomAc = nn.TaxSellNomAc,
                TaxSellNomCC = nn.TaxSellNomCCC,
                TaxSellNomDep = nn.TaxSellNomDep,
                TaxCostNomAc = nn.TaxCostNomAc,
                TaxCostNomCC = nn.TaxCostNomCCC,
                TaxCostNomDep = nn.TaxCostNomDep
            };

            dc.NominalCodes.InsertOnSubmit(nom);
            // This also saves any other changes dc already holds.
            dc.SubmitChanges();
            // Id is read after SubmitChanges, so it reflects the saved row.
            return nom.Id;
        }
    }
}
