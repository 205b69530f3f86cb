/*
 * Manages trade contracts, their items, and the links between bins and items (ProductContract
 * rows) through a LINQ to SQL data context passed in by the caller. The write paths follow a
 * shared pattern: edit entities, call SubmitChanges, write a LoggedDataHelper entry, then push the
 * change to the web portal. That push happens only when the account is WebEnabled and the
 * webportalenabled setting is true. Removal is layered: RemoveContract calls
 * RemoveAllBinsFromContractItem for each item, which ends each bin link and takes the bin off
 * schedules and future rounds, while UnScheduleAllBinsFromContractItem does the scheduling part
 * but keeps the links. Read-side helpers convert frequency codes, work out schedule limits and
 * scheduled days, build an HTML contract summary and gather purchase order data. Methods submit on
 * the context themselves, so callers share one context across related calls.
 */
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Net;

using Zalronia.Core;
using FenbeNia.Finance;
using FenbeNia.Invoice;
using FenbeNia.Modules.Trade;

namespace FenbeNia
{
	/// <summary>
	/// Holds static members and nested data classes only; apart from the compiled day-total query,
	/// nothing is kept between calls, and every method works through the contexts it is given.
	/// </summary>
	public class TradeContractHelper
	{

		/// <summary>
		/// Closed coded on purpose to remove any chance of query plans not using param sniffing.
		/// If you add any logic/wheres to this full supply all param sniffing options in the query for faster execution.
		/// </summary>
		public static readonly
				Func<ZalroniaDataContext, int, int, int, bool, int?,
				IEnumerable<DatCompiledOut>> GetCompiledDayTotal = CompiledQuery.Compile((ZalroniaDataContext dc, int roundTemplateId, int week, int day, bool customSchedule, int? contractItemId) =>
					dc.ScheduleLegBins.Where(a => a.Bin != null &&
										 a.Bin.ProductContracts.Any(t => t.BinId == a.BinId && t.Deleted == false && t.ContractItemId == contractItemId) &&
										 a.ScheduleLeg != null &&
										 a.ScheduleLeg.Schedule != null &&
										 a.ScheduleLeg.Schedule.RoundTemplateId == roundTemplateId &&
										 a.ScheduleLeg.Schedule.ScheduleDays.Any(b => b.Day == day) &&
										 a.ScheduleLeg.Schedule.ScheduleWeeks.Any(b => b.Week == week) &&
										 (customSchedule ? a.ScheduleLeg.Schedule.TradeContractItemId == contractItemId : true)).Select(a => new DatCompiledOut { Id = a.Id, TimeSlotId = a.TimeSlotId }));

		
		public static TradeContractItem GetContractItem(long id, ZalroniaDataContext dc)
		{
			// SingleOrDefault gives null when no item has this id and throws only if the id
			// matched more than one row.
			return dc.TradeContractItems.SingleOrDefault(tci => tci.Id == id);
		}
		

		public static string GetContractNoFromId(long id, ZalroniaDataContext dc)
		{
			// Projects just ContractNo, giving null when no contract has the id; deleted contracts
			// are not filtered out here, unlike GetManualContractRefFromId.
			return dc.TradeContracts.Where(tc => tc.Id == id).Select(tc => tc.ContractNo).FirstOrDefault();
		}
		

		/// <summary>
		/// Soft-deletes a contract in two stages: every item under it has its bins detached and is
		/// flagged deleted with invoicing turned off, then the contract row itself is flagged. The
		/// portal receives the contract and each item afterwards so it mirrors the deleted state.
		/// </summary>
		public static void RemoveContract(int contractId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			// Items are selected by contract id with no Deleted filter, so items deleted earlier
			// go through the same steps again and get restamped.
			var contractItems = dc.TradeContractItems.Where(c => c.TradeContract.Id == contractId);
			foreach (var item in contractItems)
			{
				//get active bins
				RemoveAllBinsFromContractItem(item.Id, user, dc, mc);

				// Invoice data is switched off together with the delete so the item stops
				// producing invoice lines; the bins were already detached by the call above, which
				// submits its own changes.
				item.Deleted = true;
				item.CreateInvoiceData = false;
				item.ModifiedDate = DateTime.Now;
				item.ModifiedBy = user;
			}
			// One submit covers all item flags; the contract is loaded only after it, so an id
			// with no contract still leaves its items deleted.
			dc.SubmitChanges();
			var contract = dc.TradeContracts.FirstOrDefault(a => a.Id == contractId);
			// With no contract found, no contract log is written and the portal step below is
			// skipped as well, since it also tests contract for null.
			if (contract != null)
			{
                contract.Deleted = true;
                contract.LastModified = DateTime.Now;
                contract.LastModifiedBy = user;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Deleted, "Contract " + contractId + " deleted", contract.AccountId, contract.AddressId, contractId.ToString(), LogType.TradeContract, dc, true);
			}

			// The portal push needs a loaded contract, an account flagged WebEnabled and the
			// global webportalenabled setting, read as false when it cannot be cast; the same
			// account and setting test guards each portal send in this class.
			if (contract != null && contract.Account != null && contract.Account.WebEnabled &&
				SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
			{
				FenbeNia.External.WebPortal.WebPortalHelper.SendTradeContract(contract.Id, user, dc, contract);
				// Items are sent without a Deleted filter, so the portal receives the items
				// flagged deleted above.
				foreach (var t in contract.TradeContractItems)
				{
					FenbeNia.External.WebPortal.WebPortalHelper.SendTradeContractItem(t.Id, user, dc, t);
				}
			}
		}

		/// <summary>
		/// Looks at only the first open link for the bin (not deleted, no ToDate, bin and item ids
		/// both set) and reports whether that item carries a positive unit price.
		/// </summary>
		public static bool HasContractItemGotCost(int binId, ZalroniaDataContext dc)
		{
			var pc = dc.ProductContracts.Where(b => b.Deleted == false &&
						b.ToDate.HasValue == false &&
						b.BinId.HasValue &&
						b.ContractItemId.HasValue &&
						b.BinId.Value == binId).FirstOrDefault();

			if (pc != null)
			{
				// OverridePricePerUnit wins whenever it has a value, even zero; PricePerUnit is
				// used only when there is no override, and 0 when neither is set. Example:
				// override 0 with PricePerUnit 12 gives 0, so the method returns false.
				var price = pc.TradeContractItem.OverridePricePerUnit.HasValue ?
						pc.TradeContractItem.OverridePricePerUnit.Value :
						pc.TradeContractItem.PricePerUnit.HasValue ?
							pc.TradeContractItem.PricePerUnit.Value :
							0m;
				// A negative price counts as no cost, the same as zero.
				if (price > 0)
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Sets all contract items as inactive.
        /// </summary>
        /// <param name="contractId">The contract Id.</param>
        /// <param name="user">The current user.</param>
        /// <param name="dc">The data context.</param>
        public static void MarkContractAsNotLive(int contractId, int? addressId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // No Deleted filter on items, so every item of the contract is unscheduled.
            var contractItems = dc.TradeContractItems.Where(c => c.TradeContract.Id == contractId);
            foreach (var item in contractItems)
            {
                // Unlike RemoveAllBinsFromContractItem, the bin links stay live; only template
                // schedules and future rounds lose the bins.
                UnScheduleAllBinsFromContractItem(item.Id, user, dc, mc);
                // Turning off invoice data is the only change made to the item itself; it stays
                // undeleted and keeps its quantities and prices.
                item.CreateInvoiceData = false;
            }
            dc.SubmitChanges();

            // addressId is used only for this log entry, and the account field of the entry is
            // left null.
            LoggedDataHelper.Log(LogAction.Updated, "Contract Marked Not Live", null, addressId, contractId.ToString(), LogType.TradeContract, dc, true);
        }



        public static string GetManualContractRefFromId(int tradeContractId, ZalroniaDataContext dc)
        {
            // Deleted contracts count as missing, and a missing contract gives an empty string
            // rather than null; a live contract whose ManuelContractRef is null still returns
            // null.
            var tc = dc.TradeContracts.Where(w => !w.Deleted && w.Id == tradeContractId).FirstOrDefault();
            if (tc != null)
            {
                return tc.ManuelContractRef;
            }
            return "";
        }

		

		/// <summary>
		/// Takes every live link of the item off template schedules and future rounds while leaving
		/// the links themselves active, so the bins stay assigned to the item and address.
		/// </summary>
		public static void UnScheduleAllBinsFromContractItem(int contractItemId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			// BinId.Value in the loop assumes every live link carries a bin id.
			var bins = dc.ProductContracts.Where(b => b.Deleted == false && b.ContractItemId == contractItemId);
			foreach (var bin in bins)
			{
				ScheduleHelper.RemoveBinFromAllSchedules(bin.BinId.Value, user, dc);
                RoundHelper.RemoveBinFromAllFutureRounds(bin.BinId.Value, DateTime.Now, user, dc, mc);
				// Logged against the link's address with no account and without the trailing flag
				// most other log calls in this class pass.
				LoggedDataHelper.Log(LogAction.Updated,"Bin "+ bin.BinId+" removed from all template schedules + future generated rounds", null, bin.AddressId, bin.BinId.ToString(), LogType.BinContract, dc);
			}
			// One submit after the loop sends everything queued on the shared context.
			dc.SubmitChanges();
		}

		

		/// <summary>
		/// Ends every live link of the item: each is flagged deleted, given ToDate now, and has
		/// AddressId moved into FromAddressId and then cleared, so the record keeps where the bin
		/// was. The bin also leaves schedules and future rounds, and each link is pushed to the
		/// portal when enabled.
		/// </summary>
		public static void RemoveAllBinsFromContractItem(int contractItemId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			var bins = dc.ProductContracts.Where(b => b.Deleted == false && b.ContractItemId == contractItemId);
			foreach (var bin in bins)
			{
				bin.LastModified = DateTime.Now;
				bin.LastModifiedBy = user;
				bin.Deleted = true;
				// FromAddressId has to be copied before AddressId is cleared; reversing these two
				// lines would lose the address, and the log below reads FromAddressId for that
				// reason.
				bin.FromAddressId = bin.AddressId;
				bin.AddressId = null;
				bin.ToDate = DateTime.Now;
				ScheduleHelper.RemoveBinFromAllSchedules(bin.BinId.Value, user, dc);
                RoundHelper.RemoveBinFromAllFutureRounds(bin.BinId.Value, DateTime.Now, user, dc, mc);

                LoggedDataHelper.Log(LogAction.Updated, "Bin " + bin.BinId + " removed from contract and all template schedules + future generated rounds", null, bin.FromAddressId, bin.BinId.ToString(), LogType.BinContract, dc, true);

				// The webportalenabled setting is loaded again for each link because the test sits
				// inside the loop.
				if (bin.TradeContractItem != null
					 && bin.TradeContractItem.TradeContract != null
					 && bin.TradeContractItem.TradeContract.Account != null
					 && bin.TradeContractItem.TradeContract.Account.WebEnabled
					 && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
				{
					FenbeNia.External.WebPortal.WebPortalHelper.SendProductContract(bin.Id, user, dc);
				}
			}
			dc.SubmitChanges();
		}

		/// <summary>
		/// Removes one bin link unless the bin has unresolved mobile collection data. A non-empty
		/// unresolved list is returned with nothing changed so the caller can prompt the user, and
		/// null means the removal went through. removeFromRounds also takes the bin off schedules
		/// and future rounds; removeFromAddress takes it off its address.
		/// </summary>
		public static List<CollectionHelper.UnresolvedCollectionData> RemoveSingleBinFromSingleContractItem(int productContractId, bool removeFromRounds, bool removeFromAddress, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			// Only a live link matches, and BinId.Value on the next line assumes one was found and
			// has a bin id.
			var binToRemove = dc.ProductContracts.FirstOrDefault(a => a.Id == productContractId && a.Deleted == false);

            List<CollectionHelper.UnresolvedCollectionData> unresolved = CollectionHelper.GetUnresolvedMobileDataCollection(binToRemove.BinId.Value, dc);
			if (unresolved != null && unresolved.Count > 0)
			{
				//we have unresolved data needs uploading as this could be the bin in another contract and collected against that contract,
				//if we just remove this bin and its scheduled it's collections will still sync, but will be against a different contract to the
				//one the original work order is for for QA, calling code will need to handle this and prompt user on front end.
				return unresolved;
			}

            // Account, address, item id and product code are captured before the link is changed,
            // so the log keeps the original address even though AddressId is cleared below.
            int? acId = binToRemove.TradeContractItem.TradeContract.AccountId;
            int? addId = binToRemove.AddressId;
            int? conItemId = binToRemove.ContractItemId;
            // The product code falls back to an empty string when the link has no product.
            string pcode = binToRemove.ProductId.HasValue ? binToRemove.Product.Code : "";

			binToRemove.LastModified = DateTime.Now;
			binToRemove.LastModifiedBy = user;
			binToRemove.Deleted = true;
			binToRemove.FromAddressId = binToRemove.AddressId;
			binToRemove.AddressId = null;
			binToRemove.ToDate = DateTime.Now;
			string extraDetailsForLog = "";
			if (removeFromRounds)
			{
				ScheduleHelper.RemoveBinFromAllSchedules(binToRemove.BinId.Value, user, dc);
				RoundHelper.RemoveBinFromAllFutureRounds(binToRemove.BinId.Value, DateTime.Now, user, dc, mc);
				extraDetailsForLog = ", schedules and future rounds";
			}
			if (removeFromAddress)
			{
				// This call is given the bin id, separate from clearing the link's own AddressId
				// above.
				BinHelper.RemoveBinFromAddress(user, binToRemove.BinId.Value, dc, mc);
				extraDetailsForLog = ", and address";
			}

			// The log is written before SubmitChanges, from the values captured earlier.
			LoggedDataHelper.Log(LogAction.Deleted, "Bin (" + binToRemove.BinId + ") of type " + pcode + " removed from contract item (" + conItemId + ")" + extraDetailsForLog, acId, addId, conItemId.ToString(), LogType.TradeContractItem, dc, true);
			dc.SubmitChanges();

			// Checked after the submit so the portal is sent the saved, deleted state of the link.
			if (binToRemove.TradeContractItem != null
				 && binToRemove.TradeContractItem.TradeContract != null
				 && binToRemove.TradeContractItem.TradeContract.Account != null
				 && binToRemove.TradeContractItem.TradeContract.Account.WebEnabled
				 && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
			{
				FenbeNia.External.WebPortal.WebPortalHelper.SendProductContract(binToRemove.Id, user, dc);
			}
			return null;
		}
		

		/// <summary>
		/// Creates a new live link from now between a bin, an address and a contract item, then
		/// makes the bin row itself point at that address when it still points elsewhere. The
		/// item's portal sync follows when enabled.
		/// </summary>
		public static void AddBinToContractItem(int binId, int addressId, int contractItemId, int? productId, string user, ZalroniaDataContext dc)
		{
			ProductContract item = new ProductContract();
			item.Created = DateTime.Now;
			item.CreatedBy = user;
			item.BinId = binId;
			item.AddressId = addressId;
			item.ContractItemId = contractItemId;
			item.FromDate = DateTime.Now;
			item.ProductId = productId;

			dc.ProductContracts.InsertOnSubmit(item);
			// Submitting first gives the new link its database id, which the portal send below is
			// given.
			dc.SubmitChanges();

			// A link whose bin cannot be loaded skips the address update without error.
			if (item.Bin != null && item.Bin.AddressId != addressId)
			{
				item.Bin.AddressId = addressId;
				item.Bin.LastModified = DateTime.Now;
				item.Bin.LastModifiedUser = user;
				dc.SubmitChanges();
			}

			//add to calc import work
			var contractItem = dc.TradeContractItems.FirstOrDefault(tci => tci.Id == contractItemId);
			// The item is loaded by id to reach its contract and account for the portal test.
			if (contractItem != null
				&& contractItem.TradeContract != null
				&& contractItem.TradeContract.Account != null
				&& contractItem.TradeContract.Account.WebEnabled
				&& SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
			{
				FenbeNia.External.WebPortal.WebPortalHelper.SendProductContract(item.Id, user, dc);
			}
		}

		/// <summary>
		/// Collects the notes of the contract items behind the given bins into one text block.
		/// BinHelper.GetTradeContractItem picks each bin's item; blank notes are skipped,
		/// &lt;br/&gt; breaks become newlines and each note added ends with a newline. Example: two
		/// bins whose items both carry the note Side entrance yield it once.
		/// </summary>
		public static string GetTradeContractItemNotesFromBinIds(List<int> binIds, ZalroniaDataContext dc)
		{
			string output = "";
			foreach (var binId in binIds)
			{
				TradeContractItem tradeContractItem = BinHelper.GetTradeContractItem(binId, dc);
				if (tradeContractItem != null && !string.IsNullOrWhiteSpace(tradeContractItem.Notes))
				{
					// A substring match against the text built so far, so a note contained inside
					// an earlier note is also skipped.
					if (!output.Contains(tradeContractItem.Notes))
					{
						output += tradeContractItem.Notes.Replace("<br/>", System.Environment.NewLine) + System.Environment.NewLine;
					}
				}
			}

			return output;
		}

		/// <summary>
		/// Copies an existing item into a new item on the same contract, unscheduled, undeleted and
		/// created by the given user. Pricing, quantities, notes and references are copied;
		/// ExcludeFromDOC is recomputed from the product code. Price bandings follow, then the
		/// portal is told about the new item.
		/// </summary>
		public static void DuplicateContractItem(int contractItemId, string user, ZalroniaDataContext dc)
		{
			TradeContractItem oldItem = dc.TradeContractItems.SingleOrDefault(a => a.Id == contractItemId);
			if (oldItem != null)
			{
				TradeContractItem newItem = new TradeContractItem
				{
					Created = DateTime.Now,
					CreatedBy = user,
					ContractId = oldItem.ContractId,
					BeenScheduled = false,
					Deleted = false,
					ScheduledFor = DateTime.Now,
					CreateInvoiceData = oldItem.CreateInvoiceData,
					CustomerOrderNo = oldItem.CustomerOrderNo,
					EmptyPPU = oldItem.EmptyPPU,
					EWCCodeId = oldItem.EWCCodeId,
					ExternalReference = oldItem.ExternalReference,
					Frequency = oldItem.Frequency,
					GroupedImport = oldItem.GroupedImport,
					HaulPrice = oldItem.HaulPrice,
					InternalNotes = oldItem.InternalNotes,
					LastRentalDate = oldItem.LastRentalDate,
					Notes = oldItem.Notes,
					OutletId = oldItem.OutletId,
					PayByWeight = oldItem.PayByWeight,
					PBWAbove = oldItem.PBWAbove,
					PBWRate = oldItem.PBWRate,
					PBWBuyOrSell = oldItem.PBWBuyOrSell,
					CHPBWAbove = oldItem.CHPBWAbove,
					CHPBWRate = oldItem.CHPBWRate,
					PricePerUnit = oldItem.PricePerUnit,
					ProdPrice = oldItem.ProdPrice,
					PriceId = oldItem.PriceId,
					PriceCHId = oldItem.PriceCHId,
					ProductPriceCH = oldItem.ProductPriceCH,
					OverridePricePerUnit = oldItem.OverridePricePerUnit,
					OverridePricePerUnitFrequency = oldItem.OverridePricePerUnitFrequency,
					ProductCompleteId = oldItem.ProductCompleteId,
					ProductCompletePPU = oldItem.ProductCompletePPU,
					ProductId = oldItem.ProductId,
					Qty = oldItem.Qty,
					QtyOfBins = oldItem.QtyOfBins,
					ReceiptRequired = oldItem.ReceiptRequired,
					ReimburseLevel = oldItem.ReimburseLevel,
					ReimburseUncollected = oldItem.ReimburseUncollected,
					Revenue = oldItem.Revenue,
					UnitOfSaleId = oldItem.UnitOfSaleId,
					VatCodeId = oldItem.VatCodeId,
					WasteTypeId = oldItem.WasteTypeId,
					VATCode = oldItem.VATCode,
					WeeklyValue = oldItem.WeeklyValue,
					WeekNo = oldItem.WeekNo,
					ZoneId = oldItem.ZoneId,
					SalesRepId = oldItem.SalesRepId,
					SupplierId = oldItem.SupplierId,
					ExcludeFromDOC = oldItem.Product != null
									  ? ProductHelper.SetIfExcludedProduct(oldItem.Product.Code, dc)
									  : false,
					EmptyMinCountBy = oldItem.EmptyMinCountBy
				};

				//if this was added and invoicing for contract have been run, it will need new schedule
				//back set it, this will will cause it to schedule properly given chosen frequency
				//otherwise invoicing will complain saying all scheduled

				if (oldItem.TradeContract.InvoiceFrom.HasValue)
				{
					// ScheduledFor starts as now and moves to the contract's InvoiceFrom, or when
					// that is unset its StartDate, if that date is still ahead. Example:
					// InvoiceFrom next month puts ScheduledFor there; an InvoiceFrom already past
					// keeps now, and StartDate is then not looked at.
					if (oldItem.TradeContract.InvoiceFrom > DateTime.Now)
					{
						newItem.ScheduledFor = oldItem.TradeContract.InvoiceFrom;
					}
				}
				else if (oldItem.TradeContract.StartDate > DateTime.Now)
				{
					newItem.ScheduledFor = oldItem.TradeContract.StartDate;
				}

				dc.TradeContractItems.InsertOnSubmit(newItem);
				// Saved first, so the item already exists with its id when bandings and the portal
				// send refer to it.
				dc.SubmitChanges();
				// Bandings are copied only when at least one live banding exists; each copy keeps
				// amounts, quantity range, period and price id and gets fresh created stamps.
				if (oldItem.PriceBandings.Any(a => !a.Deleted))
				{
					foreach (var priceBanding in oldItem.PriceBandings)
					{
						newItem.PriceBandings.Add(new PriceBanding
						{
							AccountPrice = priceBanding.AccountPrice,
							CashPrice = priceBanding.CashPrice,
							BandingPeriodId = priceBanding.BandingPeriodId,
							FromQuantity = priceBanding.FromQuantity,
							ToQuantity = priceBanding.ToQuantity,
							Created = DateTime.Now,
							CreatedBy = user,
							PriceId = priceBanding.PriceId
						});
					}
					dc.SubmitChanges();
				}

				//add to calc import work
				if (newItem.TradeContract != null
					&& newItem.TradeContract.Account != null
					&& newItem.TradeContract.Account.WebEnabled
					&& SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
				{
					// null is passed as the last argument, where RemoveContract passes the item
					// entity.
					FenbeNia.External.WebPortal.WebPortalHelper.SendTradeContractItem(newItem.Id, user, dc, null);
				}
			}
		}

		/// <summary>
		/// Creates or updates one contract item from the parameter object and returns its id. The
		/// item is found by ContractItemId, or by ExternalRef within the contract when
		/// FindViaExternalRef is set, otherwise created; from then on a non-null ContractItemId
		/// means update. Old values are kept before overwriting so changes can be logged, the item
		/// is saved, bin products, collection notes and bin waste types are brought in line, and
		/// bins are optionally taken from stock or created to meet the quantity.
		/// </summary>
		public static int CreateUpdateContractItem(CreateUpdateContractItemParam param, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
		{
			// Each holds the old value when its field changed; null, or empty for the frequency,
			// means unchanged, and each drives one log entry after the save.
			int? productIdChanged = null;
			int? qtyBinsRequiresChangeFrom = null;
			decimal? liftsPerWeekChangedFrom = null;
			int? overrideFreqChangedFrom = null;
			string frequencyChangeFrom = "";
			decimal? overridePPUChangedFrom = null;
			bool notesAdded = false;
			// Bins still needed beyond the item's live links; worked out only on update.
			int extraQty = 0;
			TradeContractItem _titem = null;

			if (param.ContractItemId != null)
			{
				_titem = dc.TradeContractItems.SingleOrDefault(a => a.Id == param.ContractItemId);
			}
			else
			{
				if (param.FindViaExternalRef && !string.IsNullOrWhiteSpace(param.ExternalRef))
				{
					//do a double check to see if we can find it based on ref first if so save that instead
					_titem = dc.TradeContractItems.FirstOrDefault(a => a.ContractId == param.ContractId && a.ExternalReference == param.ExternalRef);
					if (_titem != null)
					{
						// Writing the found id back into param makes the rest of the method, which
						// tests param.ContractItemId, treat this as an update.
						param.ContractItemId = _titem.Id;
					}
				}

				//if not set new
				if (_titem == null)
				{
					_titem = new TradeContractItem();
					_titem.ContractId = param.ContractId;
					_titem.Created = DateTime.Now;
					_titem.CreatedBy = user;
				}
			}

			// Only for an existing item, since a new item has no earlier product to compare.
			if (param.ContractItemId != null && _titem.ProductId != param.ProductId)
			{
				productIdChanged = _titem.ProductId;
			}

			_titem.Deleted = false;
			// Product, DOC exclusion and VAT code are all derived from param.ProductId on every
			// save, whether or not it changed.
			_titem.Product = ProductHelper.GetProductFromId(param.ProductId, dc);
			_titem.ExcludeFromDOC = _titem.Product != null ? ProductHelper.SetIfExcludedProduct(_titem.Product.Code, dc) : false;
			_titem.WasteTypeId = param.WasteTypeId;
			_titem.OutletId = param.OutletId;
			_titem.UnitOfSaleId = param.UnitId;
			_titem.ZoneId = param.ZoneId;
			_titem.CustomerOrderNo = param.CustomerOrderRef;
			// HaulPrice is reset to 0 on every save, whatever it held before.
			_titem.HaulPrice = 0m;
			_titem.ScheduledFor = param.ScheduledFor;
			_titem.LastRentalDate = param.RentalEndDate;
			_titem.ReceiptRequired = param.RecieptRequired == null ? false : param.RecieptRequired.Value;
			_titem.VatCodeId = ProductHelper.GetProductVATCodeIdFromId(param.ProductId, dc);
			_titem.SignatureRequired = param.SigRequired;
			_titem.MaxCollections = param.MaxCollections;
			_titem.MaxPrice = param.MaxPrice;
			_titem.PBWTimePeriod = param.PBWTimePeriod;
			_titem.PBWChargeUpToDate = param.PBWChargeUpToDate;
			_titem.PBWPayPerTon = param.PBWPayPerTon;
			_titem.PBWIncludeZeroWeightCollections = param.PBWIncludeZeroWeightCollections;
			_titem.EmptyMinCountBy = param.EmptyBinCalculateBy;
			if (param.ContractItemId != null)
			{
				// Notes are appended to the item's notes, joined with <br/>, unless RemoveNotes is
				// true, in which case they replace them. Example: existing A and new B give
				// A<br/>B. An empty param.Notes leaves the notes alone and does not count as notes
				// added.
				if (param.Notes != "")
				{
					if (_titem.Notes != "")
					{
						if (param.RemoveNotes == false)
						{
							_titem.Notes = _titem.Notes + "<br/>" + param.Notes;
						}
						else
						{
							_titem.Notes = param.Notes;
						}
					}
					else
					{
						_titem.Notes = param.Notes;
					}
					notesAdded = true;
				}
				// Internal notes follow the same append-or-replace rule under RemoveInternalNotes,
				// but they do not set notesAdded and are not pushed to collections.
				if (param.InternalNotes != "")
				{
					if (_titem.InternalNotes != "")
					{
						if (param.RemoveInternalNotes == false)
						{
							_titem.InternalNotes = _titem.InternalNotes + "<br/>" + param.InternalNotes;
						}
						else
						{
							_titem.InternalNotes = param.InternalNotes;
						}
					}
					else
					{
						_titem.InternalNotes = param.InternalNotes;
					}
				}
				// Any change in bin quantity marks the item modified and records the old quantity
				// for the log.
				if (_titem.QtyOfBins != param.QtyProducts)
				{
					_titem.ModifiedFlag = true;
					qtyBinsRequiresChangeFrom = _titem.QtyOfBins;
				}
				// Extra bins are worked out only when the quantity rises or the call comes from an
				// import, and are measured against live links rather than the old quantity.
				// Example: QtyOfBins 3 raised to 5 with 3 live links gives extraQty 2; an import
				// asking for 5 with 4 live links gives 1 even though the quantity is unchanged.
				if (param.QtyProducts > _titem.QtyOfBins || param.FromImport)
				{
					int currentQty = _titem.ProductContracts.Count(a => a.ToDate == null && a.Deleted == false);
					if (param.QtyProducts > currentQty)
					{
						extraQty = param.QtyProducts - currentQty;
					}
				}
				// Lifts per week, override frequency and frequency only count as changes on an
				// item attached to a contract; the two frequencies also need an existing value.
				if (_titem.Qty != param.LiftsPerWeek && _titem.TradeContract != null)
				{
					_titem.ModifiedFlag = true;
					liftsPerWeekChangedFrom = _titem.Qty;
				}
				if (_titem.OverridePricePerUnitFrequency != null && _titem.TradeContract != null)
				{
					if (_titem.OverridePricePerUnitFrequency != param.OverrideFreq)
					{
						_titem.ModifiedFlag = true;
						overrideFreqChangedFrom = _titem.OverridePricePerUnitFrequency;
					}
				}
			}
			else
			{
				_titem.Notes = param.Notes;
				_titem.InternalNotes = param.InternalNotes;
			}
			_titem.QtyOfBins = param.QtyProducts;
			_titem.Qty = param.LiftsPerWeek;
			_titem.ProdPrice = param.PPU;
			_titem.ProductPriceCH = param.CHPPU;
			_titem.PricePerUnit = param.PPU;
			_titem.PriceId = param.PriceId;
			_titem.PriceCHId = param.PriceCHId;
			if (_titem.Frequency != null && _titem.TradeContract != null)
			{
				if (_titem.Frequency != param.Frequency)
				{
					_titem.ModifiedFlag = true;
					frequencyChangeFrom = _titem.Frequency;
				}
			}
			_titem.Frequency = param.Frequency;
			// A changed override price is logged but, unlike the fields above, does not set
			// ModifiedFlag.
			if (_titem.OverridePricePerUnit != param.OverridePPU && _titem.TradeContract != null)
			{
				overridePPUChangedFrom = _titem.OverridePricePerUnit;
			}
			_titem.OverridePricePerUnit = param.OverridePPU;
			_titem.OverridePricePerUnitFrequency = param.OverrideFreq;
			_titem.EmptyEnabled = param.EmptyEnabled;
			_titem.EmptyMinCount = param.EmptyMinCount;
			_titem.EmptyPPU = param.EmptyPPU;
			_titem.EmptyPPUAsPercentage = param.EmptyPPUAsPercent;
			// Nullable flags from param are read as false when absent; CreateInvoiceData is the
			// exception and defaults to true.
			_titem.PayByWeight = param.PayByWeight == null ? false : param.PayByWeight.Value;
			_titem.PBWAbove = param.PBWAbove;
			_titem.PBWRate = param.PBWRate;
			_titem.PBWByCompletedBins = param.PBWByCompletedBins;
			_titem.PBWEmail = param.PBWEmail;
			_titem.CHPBWAbove = param.CHPBWAbove;
			_titem.CHPBWRate = param.CHPBWRate;
			// ToDefaultedChar is given 'S' as the default for the buy/sell code.
			_titem.PBWBuyOrSell = param.PBWBuyOrSell.ToDefaultedChar('S');
			_titem.EWCCodeId = param.EwcCodeId;
			_titem.ProductCompleteId = param.ProductCompleteId;
			_titem.ProductCompletePPU = param.ProductCompletePPU;
			_titem.ReimburseUncollected = param.ReimburseUncollected;
			_titem.ReimburseLevel = param.ReimburseLevel;
			_titem.CreateInvoiceData = param.CreateInvoiceData == null ? true : param.CreateInvoiceData.Value;
			_titem.CreateZeroValueInvoiceData = param.CreateZeroValueInvoiceData == null ? false : param.CreateZeroValueInvoiceData.Value;
			_titem.SelfContainedCharge = param.SelfContainedCharge;
			_titem.SelfChargeUptoDate = param.SelfContainedChargeUpto;
			_titem.ExternalReference = param.ExternalRef;
			_titem.CertificateOfDestructionRequired = param.CertificateOfDestructionReq;
			_titem.Revenue = param.Revenue;
			_titem.SalesRepId = param.SalesRepId;
			_titem.ScheduleWeeks = param.ScheduleWeeks;
			_titem.ScheduleStartDate = param.ScheduleStart;
			_titem.SupplierId = param.SupplierId;
			_titem.SingleRecordQty = param.SingleRecordQty;
			_titem.ExcludeAutoAgencyCompletion = param.AgencyExcludeAutoCompleteCollections;

			// LinkedChargeType must be numeric text when present, as Convert.ToInt32 throws
			// otherwise; null or empty stores 0.
			if (!string.IsNullOrEmpty(param.LinkedChargeType))
			{
				_titem.LinkedBuildType = Convert.ToInt32(param.LinkedChargeType);
			}
			else
			{
				_titem.LinkedBuildType = 0;
			}

			bool submitChanges = false;
			// New items are queued for insert and later logged as created; existing items have
			// their field changes written by LogAllTableChanges first, while the edits are still
			// pending, and are logged as updated.
			if (param.ContractItemId == null)
			{
				dc.TradeContractItems.InsertOnSubmit(_titem);
				submitChanges = true;
			}
			else
			{
				LogHelper.LogAllTableChanges(_titem.Id, LogTableType.TradeContractItem, param.Res, dc);
			}

			_titem.ModifiedBy = user;
			_titem.ModifiedDate = DateTime.Now;
			// This submit saves the item itself; the steps after it work on the saved item and
			// submit again where needed.
			dc.SubmitChanges();

			if (submitChanges)
			{
				// The log reads TradeContract and Product from the saved item, so both have to
				// resolve here.
				LoggedDataHelper.Log(LogAction.Created,
						 string.Format("Contract No: {0}, Item Product: {1}, Qty of Bins: {2} - Created",
						 _titem.TradeContract.ContractNo, _titem.Product.Description, _titem.QtyOfBins), _titem.TradeContract.AccountId,
						 _titem.TradeContract.AddressId, _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}
			else
			{
				LoggedDataHelper.Log(LogAction.Updated,
						 string.Format("Contract No: {0}, Item Product: {1}, Qty of Bins: {2} - Updated",
						 _titem.TradeContract.ContractNo, _titem.Product.Description, _titem.QtyOfBins), _titem.TradeContract.AccountId,
						 _titem.TradeContract.AddressId, _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}

			// When the product changed, every open bin link takes the new product, as do its bin
			// and the collections recorded against the old product at that address.
			if (productIdChanged != null)
			{
				//need to update all collections
				var bins = _titem.ProductContracts.Where(a => a.BinId != null && a.ToDate == null);
				foreach (var bin in bins)
				{
					if (bin.BinId != null)
					{
						bin.Bin.ProductId = param.ProductId;
					}
					bin.ProductId = param.ProductId;
					// AddressId.Value and BinId.Value assume open links keep both ids.
					CollectionHelper.UpdateCollectionProductId(bin.AddressId.Value, bin.BinId.Value, productIdChanged.Value, param.ProductId, dc);
				}
				dc.SubmitChanges();
				LoggedDataHelper.Log(LogAction.Updated, string.Format("Contract item {0} bins have been updated to product type {1}", _titem.Id, _titem.ProductId), _titem.TradeContract.AccountId,
						 _titem.TradeContract.AddressId, _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}

			//if new notes added we need to add notes to future collections
			if (notesAdded)
			{
				// Only the notes from param are sent, not the merged text; RemoveNotes tells the
				// helper whether they replace what future collections already hold.
				CollectionHelper.AddNewContractNotesToExistingFutureCollections(_titem.Id,
																																			 param.Notes,
																																			 DateTime.Now,
																																			 user,
																																			 param.RemoveNotes == null ? false : param.RemoveNotes.Value,
																																			 dc,
																																			 mc);
			}

			// Each recorded change writes its own entry against the contract's account and
			// address, showing old and new values.
			if (qtyBinsRequiresChangeFrom != null)
			{
				string logMessage = string.Format("Modified Flag set true: old Qty of bins:{0} new Qty of bins:{1}", qtyBinsRequiresChangeFrom, param.QtyProducts);
				LoggedDataHelper.Log(LogAction.Updated,
						 logMessage, _titem.TradeContract.AccountId,
						 _titem.TradeContract.AddressId, _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}
			if (liftsPerWeekChangedFrom != null)
			{
				string logMessage = string.Format("Modified Flag set true: old Qty:{0} new Qty:{1}", liftsPerWeekChangedFrom, param.LiftsPerWeek);
				LoggedDataHelper.Log(LogAction.Updated,
						 logMessage, _titem.TradeContract.AccountId,
						 _titem.TradeContract.AddressId, _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}
			if (!string.IsNullOrWhiteSpace(frequencyChangeFrom))
			{
				string logMessage = string.Format("Modified Flag set true: old Freq:{0} new Freq:{1}", frequencyChangeFrom, param.Frequency);
				LoggedDataHelper.Log(LogAction.Updated,
						 logMessage, _titem.TradeContract.AccountId,
						 _titem.TradeContract.AddressId, _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}
			if (overrideFreqChangedFrom != null)
			{
				string logMessage = string.Format("Modified Flag set true: old Override Freq:{0} new Override Freq:{1}", overrideFreqChangedFrom, param.OverrideFreq);
				LoggedDataHelper.Log(LogAction.Updated,
						 logMessage, _titem.TradeContract.AccountId,
						 _titem.TradeContract.AddressId, _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}
			if (overridePPUChangedFrom != null)
			{
				LoggedDataHelper.Log(LogAction.Updated,
						 "Override PPU changed was " + overridePPUChangedFrom.ToString() + ", now " + param.OverridePPU.ToString(),
						 _titem.TradeContract.AccountId, _titem.TradeContract.AddressId,
						 _titem.Id.ToString(), LogType.TradeContractItem, dc, true);
			}
			// On update, bins on live links whose waste type differs from the item's take the
			// item's waste type, so a waste type change reaches the containers.
			if (param.ContractItemId != null)
			{
				//changed container so change it on the bins
				var bins = _titem.ProductContracts.Where(a => !a.Deleted && a.Bin != null && a.Bin.WasteTypeId != _titem.WasteTypeId).Select(a => a.Bin);
				foreach (var b in bins)
				{
					b.WasteTypeId = _titem.WasteTypeId;
				}
				dc.SubmitChanges();
			}

			// How many bins to supply: on update only the shortfall found above, on create the
			// full QtyOfBins. Example: a new item with QtyOfBins 4 asks for 4; an update raising 4
			// to 6 with 4 live links asks for 2.
			int countForCalc = 0;
			if (param.ContractItemId != null)
			{
				countForCalc = extraQty;
			}
			else
			{
				// QtyOfBins was just set from param.QtyProducts, so Value is present here.
				countForCalc = _titem.QtyOfBins.Value;
			}
			// Bins are supplied only on request and when neither the frequency nor the override
			// frequency is code 5, which WorkOutFreq renders as Monthly.
			if (param.CreateBinsForAddress && _titem.Frequency != "5" && _titem.OverridePricePerUnitFrequency != 5)
			{
				//attach any non assigned bins to this address;
				List<Bin> bins = new List<Bin>();

				//see if any from the same outlet as this contract item first
				if (_titem.ProductId != null && _titem.Outlet != null && _titem.Outlet.LocationId != null)
				{
					// Stock is searched only when the item has a product and its outlet has a
					// location; the contract then has to have an address, since AddressId.Value is
					// read.
					bins = BinStockHelper.GetBinsFromStock(countForCalc,
																param.RFID,
																_titem.ProductId.Value,
																_titem.WasteTypeId,
																_titem.Outlet.LocationId.Value,
																_titem.TradeContract.AddressId.Value,
																user,
																dc);
				}

				int? locchoice = null;
				if (_titem.Outlet != null && _titem.Outlet.LocationId != null)
				{
					locchoice = _titem.Outlet.LocationId;
				}
				// Whatever stock could not cover is made up with new bins. Example: 3 needed and 1
				// from stock creates 2.
				while (countForCalc > bins.Count)
				{
					// New bins carry the item's product and waste type, the outlet location when
					// known, and the customer-supplied flag from param.
					bins.Add(BinHelper.CreateBin(user, "", "", "", _titem.ProductId, _titem.WasteTypeId, true, locchoice, param.IsBinCustomerSupplied, dc));
					//the extra bins added here will all be customer supplied too as model passed has param bin cust supplied
				}

				foreach (var bin in bins)
				{
					// Each bin is put on the contract's address and then linked to the item from
					// now.
					BinHelper.AddBinToAddress(user, _titem.TradeContract.AddressId.Value, bin.Id, dc);
					// bin.ProductId.Value assumes every supplied bin has a product.
					AddBinToContractItem(bin.Id, _titem.TradeContract.AddressId.Value, _titem.Id, bin.ProductId.Value,
						user, dc);
				}
			}

			//add to calc import work
			if (_titem.TradeContract != null
					&& _titem.TradeContract.Account != null
					&& _titem.TradeContract.Account.WebEnabled
					&& SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
			{
				FenbeNia.External.WebPortal.WebPortalHelper.SendTradeContractItem(_titem.Id, user, dc, null);
			}

			// The id is filled in for new items as well, because SubmitChanges has run.
			return _titem.Id;
		}
		

		/// <summary>
		/// Turns a numeric frequency code 0 to 8 into its display name; any other text, including
		/// names that are already readable, comes back unchanged. Example: "2" gives Fortnightly
		/// and "Weekly" gives Weekly.
		/// </summary>
		public static string WorkOutFreq(string value)
		{
			if (value == "0" || value == "1" || value == "2" || value == "3" || value == "4" || value == "5" || value == "6" || value == "7" || value == "8")
			{
				switch (Convert.ToInt16(value))
				{
					case 0:
						return "Daily";
					case 1:
						return "Weekly";
					case 2:
						return "Fortnightly";
					case 3:
						return "3 Weeks";
					case 4:
						return "4 Weeks";
					case 5:
						return "Monthly";
					case 6:
						return "On Request";
					case 7:
						return "Yearly";
					case 8:
						return "Once Off";
					default:
						return "";
				}
			}
			else
			{
				return value;
			}
		}

		/// <summary>
		/// Reverse of WorkOutFreq: names map to codes 0 to 8, accepting both spaced and unspaced On
		/// Request and Once Off, and an empty string gives 5. Any other value goes to
		/// Convert.ToInt16, so "3" gives 3 and non-numeric text throws.
		/// </summary>
		public static int WorkOutFreqInt(string value)
		{
			if (value == "" || value == "Daily" || value == "Weekly" || value == "Fortnightly" || value == "3 Weeks" || value == "4 Weeks" || value == "Monthly" || value == "OnRequest" || value == "On Request" || value == "Yearly" || value == "OnceOff" || value == "Once Off")
			{
				switch (value)
				{
					case "Daily":
						return 0;
					case "Weekly":
						return 1;
					case "Fortnightly":
						return 2;
					case "3 Weeks":
						return 3;
					case "4 Weeks":
						return 4;
					case "Monthly":
						return 5;
					case "OnRequest":
					case "On Request":
						return 6;
					case "Yearly":
						return 7;
					case "OnceOff":
					case "Once Off":
						return 8;
					default:
						// Only the empty string reaches this default, since every other listed
						// name has its own case.
						return 5;
				}
			}
			else
			{
				return Convert.ToInt16(value);
			}
		}

		/// <summary>
		/// Takes a frequency name, not a code, and gives the wording shown after a price. Codes and
		/// unknown names give an empty string, so a code should go through WorkOutFreq first.
		/// Example: "Monthly" gives per month.
		/// </summary>
		public static string GetFrequencyFriendlyString(string frequency)
		{
			switch (frequency)
			{
				case "Daily":
					return "per day";
				case "Weekly":
					return "per week";
				case "Fortnightly":
					return "per fortnight";
				case "3 Weeks":
					return "every 3 weeks";
				case "4 Weeks":
					return "every 4 weeks";
				case "Monthly":
					return "per month";
				case "OnRequest":
				case "On Request":
					return "on request";
				case "Yearly":
					return "per year";
				case "OnceOff":
				case "Once Off":
					return "once";
				default:
					return "";
			}
		}
		

		/// <summary>
		/// Decides whether the bins of the item behind this bin already fill the item's schedule
		/// allowance. The allowance starts as QtyOfBins times lifts and is scaled by frequency over
		/// the operational weeks; the count is every template slot without a time slot held by any
		/// live bin of that item. True once the count reaches the allowance; false below it or when
		/// the bin has no live link.
		/// </summary>
		public static bool HasReachedScheduleBinsLimit(int BinId, int? week, ZalroniaDataContext dc)
		{
			var bin = dc.ProductContracts.FirstOrDefault(a => a.BinId == BinId && a.Deleted == false);
			if (bin != null)
			{
				// Both values are cast to int, so a fractional lift count such as 1.5 is truncated
				// to 1 before multiplying.
				int qtyMethod1 = (int)bin.TradeContractItem.QtyOfBins * (int)bin.TradeContractItem.Qty;
				// An override frequency replaces the item frequency and is stored as a number,
				// which is why each case below accepts both the name and its code.
				string freq = bin.TradeContractItem.OverridePricePerUnitFrequency == null ? bin.TradeContractItem.Frequency : bin.TradeContractItem.OverridePricePerUnitFrequency.Value.ToString();
				// Operational weeks come from the item's ScheduleWeeks, or else the
				// tradeweeksincollectioncycle setting with 2 as the fallback passed to CastAsInt.
				int operationalWeeks = bin.TradeContractItem.ScheduleWeeks != null ? bin.TradeContractItem.ScheduleWeeks.Value : SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("tradeweeksincollectioncycle", dc), 2);
				// The week filter applies only to weekly items; every other frequency counts slots
				// across all weeks.
				if (freq != "Weekly" && freq != "1")
				{
					week = null;
				}
				// Frequencies without a case here, such as Monthly, On Request, Yearly or Once
				// Off, keep the base product.
				switch (freq)
				{
					case "Daily":
					case "0":
						// Daily means one lift per day across the cycle. Example: 2 bins, 1 lift
						// and 2 operational weeks give 2 × 7 × 2 = 28.
						qtyMethod1 = qtyMethod1 * (7 * operationalWeeks);
						break;
					case "Weekly":
					case "1":
						qtyMethod1 = qtyMethod1;
						break;
					case "Fortnightly":
					case "2":
						// Integer division gives the whole periods in the cycle, and fewer than
						// one keeps the base. Example: 2 bins, 1 lift and 4 weeks give 2 × 2 = 4;
						// with 1 week, 1 / 2 = 0, so the allowance stays 2.
						int n1 = operationalWeeks / 2;
						qtyMethod1 = n1 < 1 ? qtyMethod1 : qtyMethod1 * n1;
						break;
					case "3 Weeks":
					case "3":
						int n2 = operationalWeeks / 3;
						qtyMethod1 = n2 < 1 ? qtyMethod1 : qtyMethod1 * n2;
						break;
					case "4 Weeks":
					case "4":
						int n3 = operationalWeeks / 4;
						qtyMethod1 = n3 < 1 ? qtyMethod1 : qtyMethod1 * n3;
						break;
				}
				//we need to work out how many bins are currently showing as scheduled and are within date range
				int qtyScheduled = 0;
				var itemBins = bin.TradeContractItem.ProductContracts.Where(a => a.Deleted == false);
				foreach (var itemBin in itemBins)
				{
					// Only slots without a time slot are counted, and a bin held in several
					// schedules counts once per slot.
					var containers = dc.ScheduleLegBins.Where(b => b.BinId == itemBin.BinId && b.TimeSlotId == null);
					if (week != null)
					{
						containers = containers.Where(b => b.ScheduleLeg.Schedule.ScheduleWeeks.Any(a => a.Week == week));
					}
					qtyScheduled += containers.Select(b => b.Id).Count();
				}

				// Reaching the allowance exactly counts as reached.
				if (qtyScheduled < qtyMethod1)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// First live contract whose ManuelContractRef equals orderNo, or null.
		/// </summary>
		public static TradeContract GetOrderFromManuelContractRef(string orderNo, ZalroniaDataContext dc)
		{
			return dc.TradeContracts.Where(x => x.ManuelContractRef == orderNo && x.Deleted == false).FirstOrDefault();
		}

		/// <summary>
		/// Ends every live link of the bin across all items the same way
		/// RemoveAllBinsFromContractItem does, but leaves schedules and rounds alone and writes one
		/// log for the bin rather than one per link.
		/// </summary>
		public static void RemoveBinFromContractItems(int binId, string user, ZalroniaDataContext dc)
		{
			var allItems = dc.ProductContracts.Where(b => b.Deleted == false && b.BinId == binId);
			foreach (var item in allItems)
			{
				item.Deleted = true;
				item.LastModified = DateTime.Now;
				item.LastModifiedBy = user;
				item.ToDate = DateTime.Now;
				item.FromAddressId = item.AddressId;
				item.AddressId = null;
				if (item.TradeContractItem != null
					 && item.TradeContractItem.TradeContract != null
					 && item.TradeContractItem.TradeContract.Account != null
					 && item.TradeContractItem.TradeContract.Account.WebEnabled
					 && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
				{
					FenbeNia.External.WebPortal.WebPortalHelper.SendProductContract(item.Id, user, dc);
				}
			}
			dc.SubmitChanges();
			LoggedDataHelper.Log(LogAction.Deleted, "Bin (" + binId + ") of RemoveBinFromContractItems()", null, null, binId.ToString(), LogType.BinContract, dc);
		}

		/// <summary>
		/// Unit price on the bin's open link: the override price when set, otherwise PricePerUnit,
		/// which may itself be null. Null also when the bin has no open link.
		/// </summary>
		public static decimal? GetContractUnitPrice(int binId, ZalroniaDataContext dc)
		{
			var userBin = dc.ProductContracts.Where(b => b.Deleted == false &&
				b.BinId == binId &&
				b.ToDate == null).FirstOrDefault();
			if (userBin != null)
			{
				return userBin.TradeContractItem.OverridePricePerUnit.HasValue ?
					userBin.TradeContractItem.OverridePricePerUnit :
					userBin.TradeContractItem.PricePerUnit;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Applies the account's direct debit choice to each of its live contracts, switching each
		/// contract's invoice type to its paired type and recording any change of the flag.
		/// </summary>
		public static void UpdateLiveContractsDirectDebitFlag(int accountId, bool directDebit, string user, ZalroniaDataContext dc)
		{
			var contracts = dc.TradeContracts.Where(a => a.Deleted == false && a.Live == true && a.AccountId == accountId);
			foreach (var c in contracts)
			{
				// Only a real change of the flag is logged and restamps modified date and user;
				// the invoice type mapping and flag assignment below run either way.
				if (c.DirectDebit != directDebit)
				{
					LoggedDataHelper.LogValue(LogTableType.TradeContract, c.Id.ToString(), "Direct Debit", c.DirectDebit ? "Yes" : "No", directDebit ? "Yes" : "No", user, dc);
					c.LastModified = DateTime.Now;
					c.LastModifiedBy = user;
				}

				// Turning direct debit on maps 1→0, 5→4, 17–23→24–30 and 2→31; 3, 4 and unlisted
				// types stay as they are. Turning it off maps the same pairs back. A contract with
				// no invoice type only gets the flag.
				if (c.InvoiceTypeId.HasValue && directDebit)
				{
					switch (c.InvoiceTypeId.Value)
					{
						case 1:
							c.InvoiceTypeId = 0;
							break;
						case 5:
							c.InvoiceTypeId = 4;
							break;
						case 17:
							c.InvoiceTypeId = 24;
							break;
						case 18:
							c.InvoiceTypeId = 25;
							break;
						case 19:
							c.InvoiceTypeId = 26;
							break;
						case 20:
							c.InvoiceTypeId = 27;
							break;
						case 21:
							c.InvoiceTypeId = 28;
							break;
						case 22:
							c.InvoiceTypeId = 29;
							break;
						case 23:
							c.InvoiceTypeId = 30;
							break;
						case 2:
							c.InvoiceTypeId = 31;
							break;
						case 3:
							//Intentionally empty, this invoice type cannot have direct debit
							break;
						case 4:
							//Intentionally empty, this invoice type cannot have direct debit
							break;
					}
				}
				else if (c.InvoiceTypeId.HasValue && !directDebit)
				{
					switch (c.InvoiceTypeId.Value)
					{
						case 0:
							c.InvoiceTypeId = 1;
							break;
						case 4:
							c.InvoiceTypeId = 5;
							break;
						case 24:
							c.InvoiceTypeId = 17;
							break;
						case 25:
							c.InvoiceTypeId = 18;
							break;
						case 26:
							c.InvoiceTypeId = 19;
							break;
						case 27:
							c.InvoiceTypeId = 20;
							break;
						case 28:
							c.InvoiceTypeId = 21;
							break;
						case 29:
							c.InvoiceTypeId = 22;
							break;
						case 30:
							c.InvoiceTypeId = 23;
							break;
						case 31:
							c.InvoiceTypeId = 2;
							break;
					}
				}
				c.DirectDebit = directDebit;

				// Each contract is submitted on its own inside the loop.
				dc.SubmitChanges();
			}
		}

		/// <summary>
		/// Builds purchase order data for one collection from the item its bin is currently linked
		/// to, creating the order record through PurchaseOrderHelper. An unknown or deleted
		/// collection gives an empty details object; a collection whose bin has no open link gives
		/// null.
		/// </summary>
		public static PurchaseOrderHelper.PurchaseOrderDetails GeneratePOData(long collectionId, bool setAsPrinted, string user, CompanyInformation companyInfo, ZalroniaDataContext dc)
		{
			var poData = new PurchaseOrderHelper.PurchaseOrderDetails();
			var collection = dc.Collections.FirstOrDefault(a => a.Id == collectionId && !a.Deleted);
			if (collection != null)
			{
				// The open link is chosen by bin, not by collection, so the item, contract and
				// supplier used are those the bin is on now.
				var bin = dc.ProductContracts.FirstOrDefault(a => a.BinId == collection.BinId && !a.ToDate.HasValue && !a.Deleted && a.TradeContractItem != null);
				if (bin != null)
				{
					var item = bin.TradeContractItem;
					if (item != null)
					{
						//type is Po
						poData.POId = PurchaseOrderHelper.CreatePurchaseOrder(item.TradeContract.SupplierId, collectionId, collectionId.ToString(), setAsPrinted, OperationJobType.TradeCollection, user, dc);
						// The job creator comes from the collection, while the raiser of the order
						// is the calling user.
						poData.JobCreatedBy = collection.CreatedBy;
						poData.PORaisedBy = user;
						poData.SupplierToContact = item.TradeContract.Supplier.Code;
						poData.SiteContactName = item.TradeContract.Contact;
						poData.SiteContactNo = item.TradeContract.Telephone;
						poData.CustomerOrderNo = item.CustomerOrderNo;
						poData.CompanyFrom = companyInfo;
						//Invoice emails
						string contactName = "";
						string contactNumber = "";
						string contactEmail = "";
						string contactFax = "";
						// The supplier contact is the first live one with a non-empty email who
						// receives emailed invoices; without one the contact fields stay empty.
						var contact = item.TradeContract.Supplier.Contacts.Where(a => !a.Deleted && a.Email != "" && a.ReceiveEmailInvoices).FirstOrDefault();
						if (contact != null)
						{
							contactName = contact.FirstName + " " + contact.Surname;
							contactNumber = contact.OfficeTel;
							contactEmail = contact.Email;
							contactFax = contact.Fax;
						}
						var compTo = new CompanyInformation
						{
							Name = item.TradeContract.Supplier.Name,
							Address1 = item.TradeContract.Supplier.Address1,
							Address2 = item.TradeContract.Supplier.Address2,
							Address3 = item.TradeContract.Supplier.Address2,
							Town = item.TradeContract.Supplier.Town,
							County = item.TradeContract.Supplier.County,
							Postcode = item.TradeContract.Supplier.Postcode,
							ContactName = contactName,
							Phone = contactNumber,
							Email = contactEmail,
							Fax = contactFax
						};
						poData.CompanyTo = compTo;
						//work order
						//Ideally we want the PO Date to show as the Collection.Round.Date
						//but is it possible that the Collection.RequestedDate is set but
						//the Collection.RoundId (Round) is not
						//(thinking of Round-less Trade Collections)
						if (collection.RoundId.HasValue){
							// The round date takes precedence; the requested date is used only
							// when there is no round, and Date stays unset when neither applies.
							poData.Date = collection.Round.Date.HasValue
								? collection.Round.Date.Value.ToShortDateString()
								: "";
						}else if (collection.RequestedDate.HasValue){
							poData.Date = collection.RequestedDate.HasValue
								? collection.RequestedDate.Value.ToShortDateString()
								: "";
						}
						
						// The collection id serves as the PO number, as it did for the reference
						// passed to CreatePurchaseOrder.
						poData.PONumber = collection.Id.ToString();
						poData.Notes = collection.Notes;
						//end company
						var endComp = new CompanyInformation
						{
							Name = item.TradeContract.Address.Name,
							Address1 = item.TradeContract.Address.Line1,
							Address2 = item.TradeContract.Address.Line2,
							Address3 = item.TradeContract.Address.Line3,
							Address4 = item.TradeContract.Address.County,
							Town = item.TradeContract.Address.Town,
							Postcode = item.TradeContract.Address.Postcode,
							ContactName = item.TradeContract.Contact,
							Phone = item.TradeContract.Telephone,
							Email = item.TradeContract.Email,
							PremisesCode = "",
							SicCode = "",
						};
						poData.EndCompany = endComp;
						//Items
						string wasteType = "";
						if (collection.WasteTypeId.HasValue)
						{
							// The waste type id is looked up as a product, so its description
							// comes from product data.
							wasteType = ProductHelper.GetProductDescriptionFromId(collection.WasteTypeId.Value, dc);
						}
						var itemInfo = new PurchaseOrderHelper.PurchaseOrderItemDetails
						{
							Product = collection.Product != null ? collection.Product.Description : "",
							Qty = "1",
							Unit = "One Off Collection",
							UnitLong = "One Off Collection",
							WasteType = wasteType,
							EWCCode = collection.EWCCode != null ? collection.EWCCode.Code : "",
							TonnageCharge = ""
						};
						// A live collection price wins; otherwise the item's override price, then
						// its PricePerUnit, then an empty string.
						var collectionprice = collection.CollectionPrices.FirstOrDefault(a => !a.Deleted);
						if (collectionprice != null)
						{
							itemInfo.Price = collectionprice.Price.HasValue ? collectionprice.Price.ToString() : "";
						}
						else
						{
							//not found so try pick one up from price the bin is currently on
							itemInfo.Price = item.OverridePricePerUnit.HasValue ? item.OverridePricePerUnit.ToString() : item.PricePerUnit.HasValue ? item.PricePerUnit.ToString() : "";
						}
						poData.Items.Add(itemInfo);
					}
				}
				else
				{
					return null;
				}
			}
			return poData;
		}
		

		/// <summary>
		/// Bulk soft delete. Contracts created within the optional date range are deleted with
		/// their items, action events and bins, while the bins' schedule slots and the round
		/// template orders pointing at them are removed outright. After that, every live
		/// suspension, duty of care, doc run tracker, self-contained charge item and run tracker,
		/// round, collection and collection price is flagged deleted with no date filter.
		/// </summary>
		public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc)
		{
			// Read once up front rather than per contract.
			bool isWebEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
			// A null bound becomes true in the query, so passing both bounds as null selects every
			// live contract.
			var contracts = dc.TradeContracts.Where(a => a.Deleted == false && ((fromDate != null) ? a.Created >= fromDate : true) && ((toDate != null) ? a.Created <= toDate : true));
			foreach (var contract in contracts)
			{
				foreach (var c in contract.TradeContractItems)
				{
					c.Deleted = true;
					foreach (var a in c.ActionEvents)
					{
						a.LastModified = DateTime.Now;
						a.LastModifiedBy = user;
						a.Deleted = true;
					}
					// Only links with a bin are followed; the ProductContract rows themselves are
					// not flagged deleted here.
					foreach (var b in c.ProductContracts.Where(pc => pc.Bin != null))
					{
						b.Bin.Deleted = true;
						b.Bin.LastModified = DateTime.Now;
						b.Bin.LastModifiedUser = user;
						foreach (var sLeg in b.Bin.ScheduleLegBins)
						{
							//remove any custom schedules we had, if the bins were only deleted not template schedules
							var cust = dc.RoundTemplateOrders.Where(a => a.ScheduleLegBinId == sLeg.Id);
							// Round template orders are deleted and submitted before their
							// schedule slots, so no order is left referring to a slot that has
							// gone.
							dc.RoundTemplateOrders.DeleteAllOnSubmit(cust);
						}
						dc.SubmitChanges();
						dc.ScheduleLegBins.DeleteAllOnSubmit(b.Bin.ScheduleLegBins);
						dc.SubmitChanges();
					}
				}
				contract.LastModified = DateTime.Now;
				contract.LastModifiedBy = user;
				contract.Deleted = true;
				dc.SubmitChanges();

				// Portal sync runs after the contract is saved, so the portal is sent the deleted
				// contract and items.
				if (isWebEnabled && contract.Account != null && contract.Account.WebEnabled)
				{
					FenbeNia.External.WebPortal.WebPortalHelper.SendTradeContract(contract.Id, user, dc, contract);
					foreach (var t in contract.TradeContractItems)
					{
						FenbeNia.External.WebPortal.WebPortalHelper.SendTradeContractItem(t.Id, user, dc, t);
					}
				}
			}
			// From here on nothing is limited to the chosen contracts or dates: every live row of
			// each table is flagged.
			foreach (var susp in dc.Suspensions.Where(a => a.Deleted == false))
			{
				susp.Deleted = true;
				susp.LastModified = DateTime.Now;
				susp.LastModifiedBy = user;
			}
			dc.SubmitChanges();
			foreach (var duty in dc.DutyofCares.Where(a => a.Deleted == false))
			{
				duty.Deleted = true;
				duty.LastModified = DateTime.Now;
				duty.LastModifiedBy = user;
			}
			dc.SubmitChanges();
			foreach (var tracker in dc.DocRunTrackers.Where(a => a.Deleted == false))
			{
				tracker.Deleted = true;
				// Trackers get only a modified date, not a modifying user.
				tracker.LastModified = DateTime.Now;
			}
			dc.SubmitChanges();
			foreach (var chargeItem in dc.SelfContainedChargeItems.Where(a => a.Deleted == false))
			{
				chargeItem.Deleted = true;
				chargeItem.LastModified = DateTime.Now;
				chargeItem.LastModifiedBy = user;
			}
			dc.SubmitChanges();
			foreach (var runTracker in dc.SelfContainedChargeRunTrackers.Where(a => a.Deleted == false))
			{
				runTracker.Deleted = true;
				runTracker.LastModified = DateTime.Now;
				runTracker.LastModifiedBy = user;
			}
			dc.SubmitChanges();
			//rounds are flagged as deleted too, so duplicated rounds can be cleared in bulk
			foreach (var round in dc.Rounds.Where(a => a.Deleted == false))
			{
				round.Deleted = true;
				round.LastModified = DateTime.Now;
				round.LastModifiedBy = user;
				//needs to flag all collections as deleted too that's under these rounds
				foreach (var col in round.Collections)
				{
					col.Deleted = true;
					col.LastModified = DateTime.Now;
					col.LastModifiedBy = user;
					foreach (var item in col.CollectionPrices)
					{
						item.Deleted = true;
						item.LastModified = DateTime.Now;
						item.LastModifiedBy = user;
					}
				}
			}
			dc.SubmitChanges();
		}

		/// <summary>
		/// Splits the comma list and maps each piece through InvoiceBase.GetInvoiceFrequencyType,
		/// keeping order and duplicates. Pieces are not trimmed, so "Weekly, Monthly" passes "
		/// Monthly" with its leading space.
		/// </summary>
		public static List<int> GetFrequencyIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
		{
			List<int> output = new List<int>();
			string[] split = value.Split(',');
			foreach (var str in split)
			{
				int id = InvoiceBase.GetInvoiceFrequencyType(str);
				output.Add(id);
			}

			return output;
		}

		/// <summary>
		/// The item's ScheduleWeeks wins; defaultWeeksCycle is returned when no item matches or it
		/// has none.
		/// </summary>
		public static int GetContractItemWeeks(int? contractItemId, int defaultWeeksCycle, ZalroniaDataContext dc)
		{
			var item = dc.TradeContractItems.FirstOrDefault(a => a.Id == contractItemId);
			if (item != null && item.ScheduleWeeks.HasValue)
			{
				return item.ScheduleWeeks.Value;
			}
			return defaultWeeksCycle;
		}

		/// <summary>
		/// Takes the first live item of the contract and reports its outlet code plus a company id
		/// and code. The company comes from the item's outlet when the
		/// retrievecompanyviaoutletfortrade setting is on (true when unset) and the outlet has one,
		/// otherwise from the contract's account. With no live item, or no company either way,
		/// those fields keep their defaults.
		/// </summary>
		public static ReportFileParams GetCompanyCodeForContract(long contractId, ZalroniaDataContext dc)
		{
			ReportFileParams output = new ReportFileParams();

			TradeContractItem item = dc.TradeContractItems.FirstOrDefault(a => a.Deleted == false && (long?)a.ContractId == contractId);
			if (item != null)
			{
				output.Outlet = item.Outlet != null ? item.Outlet.Code : null;
				//retrieve details from here first as if using outlets for bins these contract items should be using same outlet
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletfortrade", dc), true)
					&& item.Outlet != null && item.Outlet.Company != null)
				{
					output.CompanyId = item.Outlet.Company.Id;
					output.CompanyCode = item.Outlet.Company.CompanyCode;
				}
				//retrieve details via account instead
				else if (item.TradeContract != null && item.TradeContract.Account != null && item.TradeContract.Account.Company != null)
				{
					output.CompanyId = item.TradeContract.Account.Company.Id;
					output.CompanyCode = item.TradeContract.Account.Company.CompanyCode;
				}
			}
			return output;
		}



		/// <summary>
		/// Method to return the contract details, mainly used on invoice screens to add to the top of an invoice so the user knows which contract something is from
		/// </summary>
		/// <param name="id">The contract id from the database</param>
		/// <param name="dc">Database context class to run the query/ get the data from</param>
		/// <returns>A string holding the details to be display in a span element</returns>
		public static string GetContractDetailsString(long id, System.Resources.ResourceManager globalRes, bool viewPricesInAccountAddressOrders, ZalroniaDataContext dc)
		{
			// Stays empty when no contract has the id; otherwise holds a header table, an items
			// table when live items exist, and a clearing div.
			StringBuilder sbContractDetails = new StringBuilder();

			TradeContract tc = dc.TradeContracts.FirstOrDefault(a => a.Id == id);
			if (tc != null)
			{
				HtmlStringHelper helper = new HtmlStringHelper();
				

				#region Table
				sbContractDetails.AppendLine(helper.Get_TagStart("div", "tbLeft", "width:80%;"));
				sbContractDetails.AppendLine(helper.Get_TagStart("table", "genericTable full-width"));
				sbContractDetails.AppendLine(helper.Get_TagStart("tr"));
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = "Contract No" }));
				// Text from the database goes through WebUtility.HtmlEncode before it is placed in
				// the markup.
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = helper.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/Modules/Trade/Contracts/Contract.aspx?Id={0}", tc.Id), Content = WebUtility.HtmlEncode(tc.ContractNo), Attributes = "target='_blank'" }) }));
				sbContractDetails.AppendLine(helper.Get_TagEnd("tr"));

				sbContractDetails.AppendLine(helper.Get_TagStart("tr"));
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = "Account" }));
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = helper.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/Customers/Accounts/AccountDetails.aspx?accountId={0}", tc.AccountId), Content = tc.Account != null ? WebUtility.HtmlEncode(tc.Account.Name) : "", Attributes = "target='_blank'" }) }));
				sbContractDetails.AppendLine(helper.Get_TagEnd("tr"));

				sbContractDetails.AppendLine(helper.Get_TagStart("tr"));
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = "Address" }));
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = helper.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/Customers/Addresses/AddressDetails.aspx?AddressId={0}", tc.AddressId), Content = tc.Address != null ? WebUtility.HtmlEncode(tc.Address.Name) : "", Attributes = "target='_blank'" }) }));
				sbContractDetails.AppendLine(helper.Get_TagEnd("tr"));

				// This row is built from a raw HTML string rather than helper tags, with the order
				// reference encoded.
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("tr") { Content = string.Format("<td>Cust Order No</td><td>{0}</td>", WebUtility.HtmlEncode(tc.CustomerOrderRef)) }));
				sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("tr") { Content = "<td colspan='2'>&nbsp;</td>" }));

				sbContractDetails.AppendLine(helper.Get_TagEnd("table"));
				sbContractDetails.AppendLine(helper.Get_TagEnd("div"));
				#endregion

				var items = tc.TradeContractItems.Where(tci => !tci.Deleted);
				if (items.Any())
				{
					sbContractDetails.AppendLine(helper.Get_TagStart("div", "full-width", "max-height:230px; overflow-y:auto;"));
					sbContractDetails.AppendLine(helper.Get_TagStart("table", "genericTableRow full-width"));
					sbContractDetails.AppendLine(helper.Get_TagStart("tr"));
					sbContractDetails.AppendLine(helper.Get_Tag("th", "", "", "", ""));
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Product" }));
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Waste Type" }));
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Unit" }));
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Outlet" }));                    
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-center", Style= "width:120px", Content = "Qty" }));
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-center", Style = "width:120px", Content = "Lifts Per Freq" }));
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-center", Style = "width:120px", Content = "Frequency" }));
                    sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-center", Style = "width:120px", Content = "Qty Assigned" }));
                    // The two price columns are added in the header and in each row under the same
                    // flag, so the column counts stay aligned.
                    if(viewPricesInAccountAddressOrders)
                    {
                        sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-right", Content = "Buy PPU" }));
                        sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-right", Content = "PPU" }));                        
                    }
					sbContractDetails.AppendLine(helper.Get_TagEnd("tr"));
					foreach (TradeContractItem tci in items)
					{
						//this needs to stay as is work orders using it in address and account orders and does not want flag check
						//in there on query
						int qtyAssigned = tci.ProductContracts.Count(a => !a.Deleted);
						Product waste = null;
						if (tci.WasteTypeId.HasValue)
						{
							waste = ProductHelper.GetProductFromId(tci.WasteTypeId.Value, dc);
						}
						sbContractDetails.AppendLine(helper.Get_TagStart("tr"));
						sbContractDetails.AppendLine(helper.Get_TagStart("td"));
						sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/Modules/Trade/Contracts/ViewContractItem.aspx?contractId={0}&id={1}", tc.Id, tci.Id), Alt = "View", Title = "View", Attributes = "target='_blank' border='0'" }));
						sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/Modules/Trade/Contracts/AddEditContractItem.aspx?contractId={0}&id={1}", tc.Id, tci.Id), Alt = "Edit", Title = "Edit", Attributes = "target='_blank' border='0'" }));
						sbContractDetails.AppendLine(helper.Get_TagEnd("td"));
                        sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") {  Content = tci.Product != null ? WebUtility.HtmlEncode(tci.Product.Code) : "" }));
                        sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") {  Content = waste != null ? WebUtility.HtmlEncode(waste.Code) : "" }));
                        sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") {  Content = tci.UnitOfSale != null ? WebUtility.HtmlEncode(tci.UnitOfSale.Code) : "" }));
                        sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") {  Content = tci.Outlet != null ? WebUtility.HtmlEncode(tci.Outlet.Code) : "" }));
						sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-center", Content = tci.QtyOfBins }));
						sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-center", Content = tci.Qty }));
						sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-center", Content = WebUtility.HtmlEncode(tci.Frequency) }));
						sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-center", Content = qtyAssigned.ToString() + "/" + tci.QtyOfBins.ToString() }));
                        if(viewPricesInAccountAddressOrders)
                        {
                            sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-right", Content = string.Format("{0:C}", tci.ProductPriceCH) }));
                            // Shows the override price when set, otherwise PricePerUnit, in the
                            // current culture's currency format.
                            sbContractDetails.AppendLine(helper.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-right", Content = string.Format("{0:C}", tci.OverridePricePerUnit != null ? tci.OverridePricePerUnit : tci.PricePerUnit) }));                            
                        }
						sbContractDetails.AppendLine(helper.Get_TagEnd("tr"));
						// A second row with the scheduled days is added only when
						// GetBinScheduleDays finds any.
						string scheduledDays = GetBinScheduleDays(tci, dc);
						if (scheduledDays != string.Empty)
						{
							sbContractDetails.AppendLine(helper.Get_TagStart("tr"));
							sbContractDetails.AppendLine(helper.Get_TagStart("td"));
							sbContractDetails.AppendLine(helper.Get_TagEnd("td"));
							// colspan=10 is passed in the tag name so the cell spans the remaining
							// columns.
							sbContractDetails.AppendLine(helper.Get_TagStart("td colspan=10"));
							sbContractDetails.AppendLine(scheduledDays);
							sbContractDetails.AppendLine(helper.Get_TagEnd("td"));
							sbContractDetails.AppendLine(helper.Get_TagEnd("tr"));
						}
					}
					sbContractDetails.AppendLine(helper.Get_TagEnd("table"));
					sbContractDetails.AppendLine(helper.Get_TagEnd("div"));
				}
				sbContractDetails.AppendLine("<div style='clear:both;'></div>");
			}
			return sbContractDetails.ToString();
		}



		/// <summary>
		/// Works out what days the round bins for the contract are scheduled on for a round/schedule template.
		/// Called in the GetContractDetailsString() method.
		/// </summary>
		/// <param name="contractItem">The <see cref="TradeContractItem"/> we are retrieving</param>
		/// <param name="dc">Database context class to query/ get the data from</param>
		/// <returns>Returns a 'string' of all the round days track: "Scheduled Days: "</returns>
		private static string GetBinScheduleDays(TradeContractItem contractItem, ZalroniaDataContext dc)
		{
			// Empty when the item's bins sit on no template schedule; otherwise a line such as
			// Scheduled Days: Monday, Wednesday.
			string output = "";
			//check that this contid has been used no customise schedules first, if it has soft schedule can be different for
			//just bins here, also want to use the contract id just in case it's been removed from the round schedule the first name
			//given to the schedule is the same name as contract no for this reason
			bool customSchedule = dc.TradeContractItems.FirstOrDefault(a => a.Id == contractItem.Id).ScheduleWeeks.HasValue;
			// Each matching slot contributes one day, the first grouped day key of its schedule;
			// Distinct below removes repeats across slots.
			var scheduleDays = dc.ScheduleLegBins
				.Where(a => a.Bin != null &&
					a.Bin.ProductContracts.Any(
						b => b.ContractItemId == contractItem.Id && b.Deleted == false && b.ToDate == null) &&
					a.ScheduleLeg != null &&
					a.ScheduleLeg.Schedule != null &&
					a.ScheduleLeg.Schedule.RoundTemplate != null &&
					(customSchedule ? a.ScheduleLeg.Schedule.TradeContractItemId == contractItem.Id : true))
				.Select(a => a.ScheduleLeg.Schedule.ScheduleDays.GroupBy(b => b.Day).Select(c => c.Key).First());
			List<int> scheduleDaysInt = scheduleDays.Distinct().ToList();
			if (scheduleDaysInt != null && scheduleDaysInt.Count() > 0)
			{
				output = "Scheduled Days: ";
				StringBuilder sb = new StringBuilder();
				foreach (int scheduleDay in scheduleDaysInt)
				{
					//schedule days start at 1 while the culture day names start at 0
					var localDay = (scheduleDay != 0) ? scheduleDay - 1 : 0;
					// Schedule day 1 maps to DayNames index 0, which is Sunday in .NET, and 0 also
					// maps to index 0. Example: day 2 gives Monday.
					sb.Append(
						CultureInfo.CurrentCulture.DateTimeFormat.DayNames[localDay]);
					sb.Append(", ");
				}
				// Trim drops the final space and TrimEnd the final comma, so "Monday, Tuesday, "
				// becomes "Monday, Tuesday".
				output += (sb.ToString()).Trim().TrimEnd(',');
			}
			return output;
		}

		/// <summary>
		/// 0, 1 and 2 name the pay-by-weight period; any other value falls back to Day.
		/// </summary>
		public static string GetPBWPeriodString(int value)
		{
			switch (value)
			{
				case 0:
					return "Day";
				case 1:
					return "Week";
				case 2:
					return "Month";
				default:
					return "Day";
			}
		}

		/// <summary>
		/// Blank input returns null without querying; otherwise the id of the first live contract
		/// with that number is returned.
		/// </summary>
		public static int? GetContractIdFromContractNo(string contractNo, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrWhiteSpace(contractNo))
			{
				return dc.TradeContracts.Where(a => a.ContractNo == contractNo && a.Deleted == false).Select(a => a.Id).FirstOrDefault();
			}
			return null;
		}

		/// <summary>
		/// Splits a comma list of contract numbers and looks each one up; pieces are not trimmed,
		/// so spaces after commas stay part of the number.
		/// </summary>
		public static List<int> GetContractIdsFromNoCommaString(string value, ZalroniaDataContext dc)
		{
			List<int> output = new List<int>();
			if (!string.IsNullOrWhiteSpace(value))
			{
				string[] split = value.Split(',');
				foreach (var str in split)
				{
					int? id = GetContractIdFromContractNo(str, dc);
					if (id != null)
					{
						output.Add(id.Value);
					}
				}
			}

			return output;
		}

		/// <summary>
		/// Reads only the ContractId column of the matching item.
		/// </summary>
		public static int? GetContractIdFromItemId(int tradeContractItemId, ZalroniaDataContext dc)
		{
			return dc.TradeContractItems.Where(a => a.Id == tradeContractItemId).Select(a => a.ContractId).FirstOrDefault();
		}

		///<summary>
		///This method is specifically designed to use the compiled query in this class.
		///</summary>
		public static DayTotalOut GetDayTotal(int roundTemplateId, int week, int day, bool customSchedule,  int? contractItemId, ZalroniaDataContext dc)
		{
			// Runs the compiled query for one template, week and day; when customSchedule is true
			// only schedules tied to contractItemId count. Count is the number of matching
			// schedule slots and TimeSlots the distinct time slot codes among them.
			DayTotalOut output = new DayTotalOut();
			// ToList runs the query once, so the count and the time slot loop share the same
			// results.
			var results = GetCompiledDayTotal(dc, roundTemplateId, week, day, customSchedule, contractItemId).ToList();
			output.Count = results.Count();
			foreach (var ti in results.Where(a => a.TimeSlotId != null).Select(a => a.TimeSlotId).Distinct())
			{
				output.TimeSlots.Add(TimeSlotHelper.GetTimeSlotCodeFromId(ti.Value, dc));
			}
			
			return output;
		}

		/// <summary>
		/// Result of GetDayTotal; TimeSlots starts as an empty list so callers can add to it
		/// straight away.
		/// </summary>
		public class DayTotalOut
		{
			public int Count { get; set; }
			public List<string> TimeSlots { get; set; }

			public DayTotalOut()
			{
				TimeSlots = new List<string>();
			}
		}



		/// <summary>
		/// Internal class for outputting the query results in the <see cref="TradeContractHelper.GetCompiledDayTotal"/> method call
		/// </summary>
		public class DatCompiledOut
		{			
			/// <summary>
			/// Id of the matching schedule slot row; TimeSlotId is null when the slot has no time
			/// slot.
			/// </summary>
			public int Id { get; set; }
			public int? TimeSlotId { get; set; }
		}

		/// <summary>
		/// Input for CreateUpdateContractItem; most properties are copied straight onto the item.
		/// </summary>
		public class CreateUpdateContractItemParam
		{
			public int ContractId { get; set; }
			/// <summary>
			/// Null creates a new item unless FindViaExternalRef finds one; a value means update,
			/// and the method overwrites it when a match by reference is found.
			/// </summary>
			public int? ContractItemId { get; set; }
			/// <summary>
			/// When true, bins are taken from stock or created to cover the new quantity.
			/// </summary>
			public bool CreateBinsForAddress { get; set; }
			public bool? CreateInvoiceData { get; set; }
			public bool? CreateZeroValueInvoiceData { get; set; }
			public int? ProductCompleteId { get; set; }
			public decimal? ProductCompletePPU { get; set; }
			public bool? Purchase { get; set; }
			public decimal? PurchaseAbove { get; set; }
			public decimal? PurchaseRate { get; set; }
			public int? PurchaseProductId { get; set; }
			public bool? PayByWeight { get; set; }
			public decimal? PBWAbove { get; set; }
			public decimal? PBWRate { get; set; }
			public string PBWBuyOrSell { get; set; }
			public int? PBWTimePeriod { get; set; }
			public DateTime? PBWChargeUpToDate { get; set; }
			public decimal? CHPBWAbove { get; set; }
			public decimal? CHPBWRate { get; set; }
			public bool PBWByCompletedBins { get; set; }
			public string PBWEmail { get; set; }
			public int ProductId { get; set; }
			public int? WasteTypeId { get; set; }
			public int? OutletId { get; set; }
			public int? UnitId { get; set; }
			public int? ZoneId { get; set; }
			public int? EwcCodeId { get; set; }
			public int? SalesRepId { get; set; }
			public int? SupplierId { get; set; }
			/// <summary>
			/// Frequency name or code stored on the item; "5" stops bin creation.
			/// </summary>
			public string Frequency { get; set; }
			/// <summary>
			/// Numeric override frequency; 5 also stops bin creation, and a non-null value replaces
			/// Frequency in HasReachedScheduleBinsLimit.
			/// </summary>
			public int? OverrideFreq { get; set; }
			/// <summary>
			/// Target bin count stored as QtyOfBins and compared with live links to find how many
			/// extra bins to supply.
			/// </summary>
			public int QtyProducts { get; set; }
			/// <summary>
			/// Stored as the item's Qty and multiplied by QtyOfBins for the schedule allowance.
			/// </summary>
			public int LiftsPerWeek { get; set; }
			public decimal PPU { get; set; }
			public decimal? CHPPU { get; set; }
			public decimal? OverridePPU { get; set; }
			public int? PriceId { get; set; }
			public int? PriceCHId { get; set; }
			public int? MaxCollections { get; set; }
			public decimal? MaxPrice { get; set; }
			public bool EmptyEnabled { get; set; }
			public int? EmptyMinCount { get; set; }
			public decimal? EmptyPPU { get; set; }
			public bool EmptyPPUAsPercent { get; set; }
			public DateTime? ScheduledFor { get; set; }
			public int? ScheduleWeeks { get; set; }
			public DateTime? ScheduleStart { get; set; }
			public bool SelfContainedCharge { get; set; }
			public DateTime? SelfContainedChargeUpto { get; set; }
			public bool ReimburseUncollected { get; set; }
			public int? ReimburseLevel { get; set; }
			public bool CertificateOfDestructionReq { get; set; }			
			public bool SigRequired { get; set; }
			public bool? RecieptRequired { get; set; }
			/// <summary>
			/// On update, appended with &lt;br/&gt; unless RemoveNotes is true; an empty string
			/// leaves the existing notes.
			/// </summary>
			public string Notes { get; set; }
			public string InternalNotes { get; set; }
			public string CustomerOrderRef { get; set; }
			/// <summary>
			/// Together with ExternalRef, lets a create call match an existing item of the same
			/// contract by external reference.
			/// </summary>
			public bool FindViaExternalRef { get; set; }
			public string ExternalRef { get; set; }
			/// <summary>
			/// Numeric text or empty; stored as LinkedBuildType, with 0 for empty.
			/// </summary>
			public string LinkedChargeType { get; set; }
			public string RFID { get; set; }
			public DateTime? RentalEndDate { get; set; }
			public decimal? Revenue { get; set; }
			/// <summary>
			/// Makes the extra-bin count be worked out even when the quantity did not rise.
			/// </summary>
			public bool FromImport { get; set; }

			/// <summary>
			/// Passed to LogHelper.LogAllTableChanges on update.
			/// </summary>
			public System.Resources.ResourceManager Res { get; set; }

			public bool AgencyExcludeAutoCompleteCollections { get; set; }

			public bool ExcludeFromDOC { get; set; }

			public bool PBWPayPerTon { get; set; }

			public bool PBWIncludeZeroWeightCollections { get; set; }

			public Nullable<int> SingleRecordQty { get; set; }

			public  Nullable<int> EmptyBinCalculateBy { get; set; }

			public Nullable<bool> RemoveInternalNotes { get; set; }
			public Nullable<bool> RemoveNotes { get; set; }
			/// <summary>
			/// Passed to BinHelper.CreateBin for each bin the method creates.
			/// </summary>
			public bool IsBinCustomerSupplied { get; set; }
		}

		public class GetTradeContractItemsParams
		{
			public int? AccountPriceGroupId { get; set; }
			public int? TradeContractInvoiceTypeId { get; set; }			
			public int? ProductId { get; set; }
			public int? ProductTypeId { get; set; }
			public int? WasteTypeId { get; set; }			
			public string TradeContractNo { get; set; }

			public List<int> AccountIds { get; set; }
			public List<int> AddressIds { get; set; }
			public List<int> ExcludedAccountIds { get; set; }
			public List<int> ExcludedAddressIds { get; set; }
			public List<int> ExcludedContractIds { get; set; }
			public Nullable<int> QuantityGreaterThan { get; set; }
		}
	}
}
