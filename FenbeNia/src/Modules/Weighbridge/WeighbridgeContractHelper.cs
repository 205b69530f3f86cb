/*
 * Creates or updates weighbridge contracts and soft-deletes them. Codes passed in are resolved to
 * ids through the other helpers, and each call commits through the given data context.
 */
using System;
using System.Linq;
using FenbeNia.Finance;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Weighbridge {
    public class WeighbridgeContractHelper {
        /// <summary>
        /// A null or unknown contractId inserts a new contract. Every field, including the supplied
        /// weight, is overwritten on each call. The Id is read after SubmitChanges, so a new row
        /// returns its stored key.
        /// </summary>
        public static int CreateUpdateContract(int? contractId, string account, string product, decimal total, decimal totalSupplied, decimal ppu, string outlet, ContractPriceUnitType ppunit,
            string currency, string user, ZalroniaDataContext dc)
        {
            var contract = dc.WeighbridgeContracts.FirstOrDefault(a => a.Id == contractId);

            if (contract == null)
            {
                contract = new WeighbridgeContract { Created = DateTime.Now, CreatedBy = user };
                dc.WeighbridgeContracts.InsertOnSubmit(contract);
            }

            contract.LastModified = DateTime.Now;
            contract.LastModifiedBy = user;
            contract.AccountId = AccountHelper.GetAccountIdFromAccountNo(account, dc, false);
            contract.ProductId = ProductHelper.GetProductIdFromCode(product, dc);
            contract.OutletId = OutletHelper.GetOutletIdFromCode(outlet, dc);
            contract.WeightTotal = total;
            contract.WeightSupplied = totalSupplied;
            contract.PricePerTonne = ppu;
            contract.PricePerTonneUnit = (int)ppunit;
            contract.CurrencyId = CurrencyHelper.GetCurrencyIdFromCode(currency, dc);

            dc.SubmitChanges();

            return contract.Id;
        }

        /// <summary>
        /// Marks the contract deleted rather than removing the row, and records who did it. Unknown
        /// ids are ignored.
        /// </summary>
        public static void DeleteContract(int contractId, string user, ZalroniaDataContext dc) {
            var contract = dc.WeighbridgeContracts.FirstOrDefault(a => a.Id == contractId);

            if (contract != null) {
                contract.LastModified = DateTime.Now;
                contract.LastModifiedBy = user;
                contract.Deleted = true;

                dc.SubmitChanges();
            }
        }
    }
}
