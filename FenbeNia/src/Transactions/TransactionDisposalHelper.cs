/*
 * Fills in a new disposal transaction. The header details come from the account, the address, an
 * existing trade disposal ticket and the address's project phase, and the method then builds the
 * transaction's single item. The item takes the Disposal product, the Col sales unit, the waste
 * type, the outlet, the company and the round schedule, and its quantity is the net weight divided
 * by 1000. When the outlet, net weight and waste type are all known, a tiered price lookup gives a
 * unit price for the item's cost, scaled by quantity or by net weight according to a setting. The
 * finished item is added to the transaction's items, and the header timestamp, total price and
 * notes are set from the parameters last.
 */
using System;
using System.Linq;
using FenbeNia.Modules.Trade;
using FenbeNia.Prices;
using Zalronia.Core;
using DataBase = Zalronia.DataBase;

namespace FenbeNia.Transactions
{
   public class TransactionDisposalHelper : TransactionBase
    {
       /// <summary>
       /// Works on transNew in place and returns nothing; every lookup and helper call goes through
       /// the same data context dc.
       /// </summary>
       public static void Create(bool updateMode, Zalronia.DataBase.Transaction transNew, long? ticketId, Zalronia.Core.Transaction.EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, DataBase.ZalroniaDataContext dc)
       {
           var singlequantity = 1;
           // Net weights are divided by this to get the item quantity, so a net weight of 2500
           // gives a quantity of 2.5.
           var unitToTonnes = 1000;

           // Read once up front, with false passed as the default. It decides whether the cost
           // below is the unit price times the quantity or the unit price times the raw net
           // weight.
           var overrideDisposalCost = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("trade_disposals_disposalcostisbytonne", dc), false);

           // A new system ticket number is taken on every call.
           transNew.TicketNo = SettingsHelper.GetNextSystemTicketNo(dc).ToString();
           // This is set early so the project phase lookup below can use it. When no override is
           // given the current time is used, and the timestamp falls back to now again at the end.
           transNew.EventTimestamp = paramaters.OverrideEventTimestamp ?? DateTime.Now;

           if (paramaters.AccountId != null)
           {
               // If no account is found, WebEnabled and Broker become false and the manager fields
               // keep whatever they held. AddAccountAddress is still called with the null account.
               var account = AccountHelper.GetAccountFromAccountId((int)paramaters.AccountId, dc);
               transNew.WebEnabled = account != null ? account.WebEnabled : false;
               transNew.Broker = account != null ? account.Broker : false;
               if (account?.AccountManager != null)
               {
                   transNew.AccountManagerCode = account.AccountManager.Code;
                   transNew.AccountManagerName = account.AccountManager.Name;
               }
               AddAccountAddress(transNew, account, paramaters.AddressId, null, dc);
           }

           if (paramaters.AddressId != null)
           {
               var address = AddressHelper.GetAddressFromAddressId((int)paramaters.AddressId, dc);
               if (address != null)
               {
                   // A missing address type is passed as an empty code, while the type id is
                   // passed as it is.
                   SetCollectionAddressValues(transNew, address.Id, address.AddressNo, address.Name, address.Line1, address.Line2, address.Line3, address.Town, address.County, address.Postcode, address.AddressType != null ? address.AddressType.Code : "", address.AddressTypeId);

                   // sales rep
                   if (address.SalesRep != null)
                   {
                       transNew.SalesRepId = address.SalesRepId;
                       transNew.SalesRepCode = address.SalesRep.Code;
                       transNew.SalesRepName = address.SalesRep.Name;
                   }

                   // report group
                   if (address != null)
                   {
                       transNew.AddressReportGroupId = address.AddressReportGroupId;
                       transNew.AddressReportGroupCode = address.AddressReportGroup?.Code ?? "";
                       transNew.AddressReportGroupDescription = address.AddressReportGroup?.Description ?? "";
                   }
               }
           }
           transNew.CustomerOrderNo = paramaters.CustomerOrderNo;

           // Declared outside the ticket block so the round's template and schedule can be copied
           // onto the item later.
           DataBase.Round round = null;
           if (ticketId != null)
           {
               // If no disposal matches ticketId, the round, vehicle and driver fields are left
               // untouched.
               var live = dc.TradeDisposals.FirstOrDefault(a => a.Id == ticketId);
               var vehicle = (DataBase.Vehicle)null;
               if (live?.Vehicle != null)
               {
                   vehicle = live.Vehicle;
               }
               if (live?.Round != null)
               {
                   round = live.Round;
                   transNew.RoundId = live.Round.Id;
                   transNew.Round = live.Round.Description;
                   if (live.Round.RoundType != null)
                   {
                       transNew.RoundTypeCode = live.Round.RoundType.Code;
                       transNew.RoundType = live.Round.RoundType.Description;
                   }

                   if (live.Round.Driver != null)
                   {
                       transNew.VehicleDriver = live.Round.Driver.Name;
                   }
                   // The vehicle on the disposal record comes first, and the round's vehicle is
                   // used only when the record has none.
                   if (vehicle == null && live.Round.Vehicle != null)
                   {
                       vehicle = live.Round.Vehicle;
                   }
               }
               if(vehicle != null)
                {
                    transNew.VehicleId = vehicle.Id;
                    transNew.VehicleReg = vehicle.Registration;
                }
           }

           // project phase
           if (transNew.AddressId != null && transNew.EventTimestamp != null)
           {
               // AddressId is not assigned directly in this method, so it comes from the account
               // and address steps above or from the incoming transaction. The phase is chosen for
               // the timestamp set near the top.
               var projectPhase = ProjectPhaseHelper.Get_AddressProjectPhase_ForDate((int)transNew.AddressId, (DateTime)transNew.EventTimestamp, dc);
               if (projectPhase != null)
               {
                   transNew.ProjectPhaseId = projectPhase.Id;
                   transNew.ProjectPhaseCode = projectPhase.Code;
                   transNew.ProjectPhaseDescription = projectPhase.Description;
                   transNew.ProjectPhaseSmartWasteId = projectPhase.SmartWasteProjectPhaseId;
               }
           }

           // The item starts as one unit and is not flagged for invoicing. The quantity is
           // replaced below only when a positive net weight is given.
           var transItem = new DataBase.TransactionItem { TransactionId = transNew.Id, Created = DateTime.Now, CreatedBy = user, Quantity = (decimal)singlequantity, EventItemTypeId = 9 };

           transItem.CreateInvoice = false;

           // set the company
           if (paramaters.OutletId != null)
           {
               // The company and the outlet are looked up separately from the same OutletId.
               var company = CompanyHelper.GetCompanyFromOutletId(paramaters.OutletId, dc);
               if (company != null)
               {
                   transItem.CompanyId = company.Id;
                   transItem.CompanyCode = company.CompanyCode;
               }
           }

           // get round settings
           if (round != null)
           {
               transItem.RoundTemplateName = round.RoundTemplate != null ? round.RoundTemplate.Description : "";


               // The week and day strings are filled only when the schedule has entries, so a
               // round without a schedule leaves them unset.
               if (round.Schedule != null && round.Schedule.ScheduleWeeks.Count > 0)
               {
                   transItem.RoundWeek = TradeHelper.GetScheduleWeeksString(round.Schedule);
               }

               if (round.Schedule != null && round.Schedule.ScheduleDays.Count > 0)
               {
                   transItem.RoundDay = TradeHelper.GetScheduleDaysString(round.Schedule);
               }
           }

           var product = ProductHelper.GetOrCreateProductFromCode("Disposal", "Disposal", user, dc);
           if (product != null)
           {
               transItem.ProductId = product.Id;
               transItem.ProductCode = product.Code;
               transItem.ProductDescription = product.Description;
               transItem.SingleInvoiceType = product.SingleInvoiceType;
               if (product.ProductType != null)
               {
                   transItem.ProductGroupCode = product.ProductType.Code;
                   transItem.ProductGroupDesc = product.ProductType.Description;
                   transItem.ProductGroupId = product.ProductType.Id;
               }
           }

           if (paramaters.WasteTypeId != null)
           {
               var wasteType = ProductHelper.GetProductFromId((int)paramaters.WasteTypeId, dc);
               if (wasteType != null)
               {
                   transItem.WasteType = wasteType.Code;
                   transItem.WasteTypeDescription = wasteType.Description;
               }
           }

           if (paramaters.OutletId != null)
           {
               var outlet = OutletHelper.GetOutletFromId((int)paramaters.OutletId, dc);
               if (outlet != null)
               {
                   transItem.OutletId = outlet.Id;
                   transItem.OutletCode = outlet.Code;
                   transItem.Outlet = outlet.Name;
                   if (outlet.Location != null)
                   {
                       transItem.LocationId = outlet.LocationId;
                       transItem.LocationCode = outlet.Location.Code;
                       transItem.LocationDescription = outlet.Location.Description;
                   }
                   if (outlet.ActivityCode != null)
                   {
                       transItem.ActivityId = outlet.ActivityId;
                       transItem.ActivityCode = outlet.ActivityCode.Code;
                       transItem.ActivityDescription = outlet.ActivityCode.Description;
                   }

                   // third party number
                   transNew.ThirdPartyContractNo = outlet.ThirdPartyContractNo;
               }
           }

           // get a unit of sale
           var unit = UnitOfSaleHelper.GetOrCreateUnitFromCode("Col", "Col", user, dc);
           if (unit != null)
           {
               transItem.UnitOfSaleCode = unit.Code;
               transItem.UnitOfSaleDescription = unit.Description;
           }


           // A null, zero or negative net weight leaves the quantity at 1, but all three weights
           // are still copied as given.
           if (paramaters.OverrideWeightNet != null && paramaters.OverrideWeightNet > 0)
               transItem.Quantity = paramaters.OverrideWeightNet/unitToTonnes;   
           transItem.Netweight = paramaters.OverrideWeightNet;
           transItem.Tareweight = paramaters.OverrideWeightTare;
           transItem.Grossweight = paramaters.OverrideWeightGross;

           transItem.UnitPrice = paramaters.OverridePrice;
           transItem.TotalPrice = paramaters.OverridePrice;
           // Pricing needs all three of these values; if any is missing, TotalCostPrice is left
           // unset.
           if (transItem.OutletId != null && transItem.Netweight != null && paramaters.WasteTypeId != null)
           {
               var priceUnit = UnitOfSaleHelper.GetOrCreateUnitFromCode("KG", "Tonnes", user, dc);
               // The tonnage quantity worked out above is passed, together with the outlet, the
               // account and the address.
               var price = PriceHelper.GetPriceWithLevels((int)paramaters.WasteTypeId, priceUnit.Id, transItem.OutletId, null, transNew.AccountId, transNew.AddressId, transItem.Quantity, dc);

               // A returned price whose Id is 0 counts as no price.
               if (price != null && price.Id != 0)
               {
                   decimal unitPrice;
                   // CashSale is read from transNew as it was passed in, and null counts as false,
                   // so the account price is the default.
                   if (!transNew.CashSale.GetValueOrDefault())
                   {
                       unitPrice = price.PriceAccount.GetValueOrDefault();
                   }
                   else
                   {
                       unitPrice = price.PriceCash.GetValueOrDefault();
                   }

                   // With a unit price of 80 and a net weight of 2500, a true setting gives 80 ×
                   // 2.5 = 200 and a false one gives 80 × 2500 = 200000.
                   if (overrideDisposalCost)
                   {
                       transItem.TotalCostPrice = unitPrice * transItem.Quantity;
                   }
                   else
                   {
                       transItem.TotalCostPrice = unitPrice * transItem.Netweight;
                   }
               }
           }
           // The exemption check uses the address found by CollectionAddressNo, which the address
           // steps above may have set. The rate is taken for today's date, not for the event
           // timestamp.
           transItem.VatCode = VATCodeHelper.VatCodeExemptChecker(AddressHelper.GetAddressFromAddressNo(transNew.CollectionAddressNo, dc), product, null);
           transItem.VatRate = FinanceHelper.GetVatRate(null, transItem.VatCode, DateTime.Now.Date, dc);

           // A null OverrideNotes leaves the text ending after the colon and space that follow the
           // charge type.
           transItem.Notes = $"{schType.ToString()} : {paramaters.OverrideNotes}";
           transItem.InvoiceNotes = paramaters.InvoiceItemNotes;
           // ProductPrice is not assigned in this method, so when it is null the override price
           // times the quantity is used. For example, 50 × 2.5 gives 125, while the header
           // TotalPrice below stays at 50.
           transItem.TotalProductPrice = (transItem.ProductPrice ?? transItem.UnitPrice) * transItem.Quantity;
           transNew.TransactionItems.Add(transItem);
           transNew.EventTimestamp = paramaters.OverrideEventTimestamp != null ? paramaters.OverrideEventTimestamp : DateTime.Now;
           transNew.TotalPrice = paramaters.OverridePrice;
           transNew.Notes = paramaters.OverrideNotes;
       }
    }
}
