using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Zalronia.Core;
using FenbeNia.Messaging;
using FenbeNia.External;
using FenbeNia.External.WebPortal;

namespace FenbeNia
{
	public class SuspensionHelper
	{
		public class GetSuspensionsParams
		{
			public DateTime? FromDate { get; set; }
			public DateTime? ToDate { get; set; }
			public int? AccountId { get; set; }
			public int? AddressId { get; set; }
			public List<int> ExcludedAccountIds { get; set; }
			public List<int> SuspensionIds { get; set; }
		}

		/// <summary>
		/// Live suspensions matching every filter given; a null filter (or an empty id list)
		/// leaves that filter out. The date window keeps suspensions whose From..To overlaps
		/// FromDate..ToDate, both ends included.
		/// </summary>
		public static IQueryable<Suspension> GetSuspensions(GetSuspensionsParams param, ZalroniaDataContext dc)
		{
			var suspensions = dc.Suspensions.Where(s => s.Deleted == false);

			if (param.FromDate.HasValue)
			{
				DateTime fromDate = param.FromDate.Value.Date;
				suspensions = suspensions.Where(s => s.To >= fromDate);
			}
			if (param.ToDate.HasValue)
			{
				DateTime toDate = param.ToDate.Value.Date.AddDays(1);
				suspensions = suspensions.Where(s => s.From < toDate);
			}
			if (param.AccountId.HasValue)
			{
				suspensions = suspensions.Where(s => s.AccountId == param.AccountId);
			}
			if (param.AddressId.HasValue)
			{
				suspensions = suspensions.Where(s => s.AddressId == param.AddressId);
			}
			if (param.ExcludedAccountIds != null && param.ExcludedAccountIds.Count > 0)
			{
				suspensions = suspensions.Where(s => s.AccountId == null || !param.ExcludedAccountIds.Contains(s.AccountId.Value));
			}
			if (param.SuspensionIds != null && param.SuspensionIds.Count > 0)
			{
				suspensions = suspensions.Where(s => param.SuspensionIds.Contains(s.Id));
			}

			return suspensions;
		}

		public static bool IsCollectionSuspended(Collection collection, ZalroniaDataContext dc)
		{
            TradeContractItem tradeContractItem = CollectionHelper.GetTradeContractItem(collection.Id, dc);

            // A collection with no trade contract item or no dated round is never treated as
            // suspended, not even by an address-wide suspension.
            if (tradeContractItem != null && collection.Round != null && collection.Round.Date.HasValue)
            {
                // A suspension with live items for this bin on the round date counts even when
                // that date lies outside its From/To range. It matches on either the account or
                // the address.
                var groupSuspended = dc.Suspensions.Where(a => a.Deleted == false &&
                                                               (a.AccountId == collection.AccountId || a.AddressId == collection.AddressId) &&
                                                               a.TradeContractItemId == tradeContractItem.Id &&
                                                               a.SuspensionItems.Any(b => b.Deleted == false && b.BinId == collection.BinId && b.Date == collection.Round.Date))
                                                               .Any();
                if (groupSuspended)
                {
                    return true;
                }

                // Range check on the round date. An item-level suspension counts here only if it
                // has no live items and no live by-date rows, which makes it blanket. A
                // contract-level suspension counts when its item is null, and an account- or
                // address-wide one counts when both ids are null.
                return (from s in dc.Suspensions
                        where
                        (s.AccountId == collection.AccountId || s.AddressId == collection.AddressId) &&
                        s.Deleted == false &&
                        s.From <= collection.Round.Date.Value &&
                        s.To >= collection.Round.Date.Value &&
                        ((s.TradeContractItemId == tradeContractItem.Id && (
                                    (s.SuspensionItems.Any(t => t.Deleted == false) == false &&
                                     s.SuspensionByDates.Any(t => t.Deleted == false) == false) 
                                    ))

                        || (s.TradeContractId == tradeContractItem.ContractId && s.TradeContractItemId == null)
                        || ( s.TradeContractId == null && s.TradeContractItemId == null)
                        )
                        select s
                        ).Any();
            }
            else
            {
                return false;
            }
        }

		/// <summary>
		/// For each contract item with a positive suspended count, collections are ordered by
		/// CollectionId. The first N stay active and the rest are suspended. With Bins = 2 and five
		/// collections, the two lowest ids stay active and three are suspended. Groups with a null
		/// or zero count keep their existing flag. The list is changed in place and returned.
		/// </summary>
		public static List<CollectionData> CheckSuspensionByDate(List<CollectionData> collections, DateTime date, int addressId, ZalroniaDataContext dc)
		{
			foreach (int groupId in collections.Where(a=>a.TradeContractItemId.HasValue).Select(a=>a.TradeContractItemId.Value).Distinct())
			{
				int? suspensionBinCount = GetSuspendedDayCount(date, addressId, groupId, dc);

				if(suspensionBinCount != null && suspensionBinCount > 0)
				{
					int count = 0;
					foreach (CollectionData collection in collections.Where(a => a.TradeContractItemId == groupId).OrderBy(a=>a.CollectionId).ToList())
					{
						if (count >= suspensionBinCount)
						{
							collection.Suspended = true;
						}
						else
						{
							collection.Suspended = false;
						}

						count++;
					}
				}
			}

			return collections;
		}

		public static int? GetSuspendedDayCount(DateTime date, int addressId, int contractItemId, ZalroniaDataContext dc)
		{
			// Null when no row matches. If several rows match, the query has no ordering, so which
			// Bins value is returned is not fixed.
			return dc.SuspensionByDates.Where(s => s.Suspension != null && s.Suspension.AddressId == addressId  && s.Date == date && s.Deleted == false && s.Suspension.Deleted == false && s.Suspension.From <= date && s.Suspension.To >= date && s.Suspension.TradeContractItemId==contractItemId).Select(s => s.Bins).FirstOrDefault();
		}

		public static bool DoesAddressHaveSuspensions(int addressId, int accountId, DateTime date, ZalroniaDataContext dc)
		{
			return dc.Suspensions.Where(a => a.Deleted == false && (a.AddressId == addressId || a.AccountId == accountId) && a.From <= date && a.To >= date).Any();
		}

		public static bool IsAddressProductSuspended(int addressId, int? productId, DateTime? date, ZalroniaDataContext dc)
		{
			// Contract-only suspensions (contract set, item null) are not counted by this
			// overload. A null date matches nothing, so it returns false.
			return (dc.Suspensions.Where(s => s.Deleted == false && date >= s.From && date <= s.To && s.AddressId == addressId && ((s.TradeContractItemId.HasValue == false && s.TradeContractId.HasValue == false) || (s.TradeContractItemId.HasValue == true && s.TradeContractItem.ProductId == productId))).Select(s => s.Id).Count()>0);
		}

		public static bool IsAddressProductSuspended(int addressId, int? productId, DateTime? date, int? tradeContractId, ZalroniaDataContext dc)
		{
			return !String.IsNullOrEmpty(AddressProductSuspended(addressId, productId, date, tradeContractId, dc));
		}


		/// <summary>
		/// Resends every uncompleted collection at the address on a mobile vehicle with a round
		/// after today, whatever the suspension's dates. Today's rounds are excluded.
		/// </summary>
		public static void CheckForMobileCollections(Suspension susp, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
		{
			var mobileCollections = dc.Collections.Where(a => a.Deleted == false && a.AddressId == susp.AddressId && a.CompletedCollectionId.HasValue == false && a.Round != null && a.Round.Date.HasValue && a.Round.Date > DateTime.Today && a.Round.Vehicle!=null && a.Round.Vehicle.IsMobile);

			foreach (Collection collection in mobileCollections)
			{
				ExternalTradeHelper.SendCollection(collection.Id, user, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update, false);
			}
		}

		/// <summary>
		/// Returns the matching item count as text when bin-specific items exist for the date.
		/// Otherwise it returns "Comb Susp" when a linked contract item is suspended, then "All
		/// Susp" for address-wide, contract-only or blanket product suspensions, or "" when none
		/// apply. Callers test for empty, so the order of these checks decides the label, not
		/// whether the address is suspended.
		/// </summary>
		public static string AddressProductSuspended(int addressId, int? productId, DateTime? date, int? tradeContractId, ZalroniaDataContext dc)
		{
			//An address can be suspended a variety of ways.

			//1/ The suspension is created without specifying a trade contract or a trade contract group (contract item) at all - it is just for the entire address
			//2/ The suspension is for a trade contract group, but just a 'blanket' suspension, so it suspends all products without specifying what quantity
			//3/ The suspension is for a trade contract group and specifies how many collections of that product to suspend

			//Determine if a suspension exists at all
			var suspensions = dc.Suspensions.Where(s => s.Deleted == false && date >= s.From && date <= s.To && s.AddressId == addressId);

			if (suspensions.Count() > 0)
			{
				//How many suspensions with no trade item/contract specified
				int noContractSuspensionCount = suspensions.Where(s => s.TradeContractItemId.HasValue == false && s.TradeContractId.HasValue == false).Count();

				//How many suspensions just for a trade contract
				int tradeContractSuspensionCount = tradeContractId.HasValue ? suspensions.Where(s => s.TradeContractItemId.HasValue == false && s.TradeContractId == tradeContractId).Count() : 0;

				//How many suspensions for a trade contract group and product specified, but just 'blanket' suspension
				int blanketProductSuspensionCount = suspensions.Where(s => s.TradeContractItemId.HasValue == true && s.TradeContractItem.ProductId == productId && s.SuspensionItems.Count == 0).Count();

				// The ids are materialised so Contains is sent to SQL as an IN list.
				List<int> suspIds = suspensions.Select(s => s.Id).ToList();
				//How many suspensions for a trade contract group that specify how many collections to suspend, however they must match the item type
				int suspItemCount = dc.SuspensionItems.Where(s => s.Deleted == false && s.Date == date && s.BinId.HasValue && s.Bin.AddressId == addressId && s.Bin.ProductId == productId 
																					&& suspIds.Contains(s.SuspensionId.Value) && s.Suspension.TradeContractItemId.HasValue == true
																					&& s.Suspension.TradeContractItem.ProductId == productId).Count();

				//Now determine whether it is suspended given the criteria above
				int blanketSuspCount = (from i2 in dc.TradeContractItemLinks
										  where i2.Deleted == false && i2.TradeContractItem.Deleted==false && i2.TradeContractItem1.Deleted==false
										  && (tradeContractId == null || i2.TradeContractItem.ContractId == tradeContractId)
										  && (i2.TradeContractItem.ProductId == productId || i2.TradeContractItem1.ProductId == productId)
										  && i2.TradeContractItem.Suspensions.Any(a => date >= a.From && date <= a.To && a.Deleted == false && a.AddressId == addressId) == true
										  orderby i2.Id
										  select (from s in i2.TradeContractItem.Suspensions where date >= s.From && date <= s.To && s.Deleted==false && s.AddressId == addressId select s)
									  ).Count();


				if (suspItemCount > 0)
				{
					return suspItemCount.ToString();
				}
				else if (blanketSuspCount > 0)
				{
					return "Comb Susp";
				}
				else if ((noContractSuspensionCount + blanketProductSuspensionCount + tradeContractSuspensionCount) > 0)
				{
					return "All Susp";
				}
				else
				{
					return "";
				}

			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// This overload has no contract or linked-item checks and returns "All" rather than "All
		/// Susp". Do not compare labels across the two overloads.
		/// </summary>
		public static string AddressProductSuspended(int addressId, int? productId, DateTime? date, ZalroniaDataContext dc)
		{
			//An address can be suspended a variety of ways.

			//1/ The suspension is created without specifying a trade contract or a trade contract group (contract item) at all - it is just for the entire address
			//2/ The suspension is for a trade contract group, but just a 'blanket' suspension, so it suspends all products without specifying what quantity
			//3/ The suspension is for a trade contract group and specifies how many collections of that product to suspend

			//Determine if a suspension exists at all
			var suspensions = dc.Suspensions.Where(s => s.Deleted == false && date >= s.From && date <= s.To && s.AddressId == addressId);

			if (suspensions.Count() > 0)
			{
				//How many suspensions with no trade item/contract specified
				int noContractSuspensionCount = suspensions.Where(s => s.TradeContractItemId.HasValue == false && s.TradeContractId.HasValue == false).Count();

				//How many suspensions for a trade contract group and product specified, but just 'blanket' suspension
				int blanketProductSuspensionCount = suspensions.Where(s => s.TradeContractItemId.HasValue == true && s.TradeContractItem.ProductId == productId && s.SuspensionItems.Count == 0).Count();

				List<int> suspIds = suspensions.Select(s => s.Id).ToList();
				//How many suspensions for a trade contract group that specify how many collections to suspend, however they must match the item type
				int suspItemCount = dc.SuspensionItems.Where(s => s.Deleted == false && s.Date == date && s.BinId.HasValue && s.Bin.AddressId == addressId && s.Bin.ProductId == productId
																					&& suspIds.Contains(s.SuspensionId.Value) && s.Suspension.TradeContractItemId.HasValue == true
																					&& s.Suspension.TradeContractItem.ProductId == productId).Count();

				//Now determine whether it is suspended given the criteria above

				if (suspItemCount > 0)
				{
					return suspItemCount.ToString();
				}
				else if ((noContractSuspensionCount + blanketProductSuspensionCount) > 0)
				{
					return "All";
				}
				else
				{
					return "";
				}

			}
			else
			{
				return "";
			}
		}

		public static bool IsAddressProductSuspendedC(int addressId, int? productId, DateTime? date, ZalroniaDataContext dc)
		{
			string suspended = AddressProductSuspended(addressId, productId, date, dc);

			if (!String.IsNullOrEmpty(suspended))
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		public static void RemoveBinFromSuspension(int binId, int scheduleId, ZalroniaDataContext dc)
		{
			var dates = dc.SuspensionItems.Where(s => s.BinId.HasValue && s.BinId == binId && s.ScheduleLegBin.ScheduleLeg.ScheduleId==scheduleId);

			// The count is taken before the delete, because the same query would return zero
			// afterwards. It drives the log entry.
			int count = dates.Count();

			// Hard delete of matching rows, including ones already flagged Deleted. This is
			// submitted at once.
			dc.SuspensionItems.DeleteAllOnSubmit(dates);
			dc.SubmitChanges();

			if (count > 0)
			{
				LoggedDataHelper.Log(LogAction.Deleted, "Advanced suspension deleted when bin was deleted from schedule", null, null, binId.ToString(), LogType.Schedule, dc, true);
			}
		}

		public static List<Suspension> GetAccountAddressSuspensions(int? accountId, int? addressId, DateTime fromDate, DateTime toDate, ZalroniaDataContext dc)
		{
			// The four clauses together mean any inclusive overlap of From..To with
			// fromDate..toDate. For example, a 5–10 suspension with an 8–20 window matches on the
			// second clause. Suspensions that still invoice are left out.
			return (from s in dc.Suspensions
					where
					((s.From >= fromDate && s.To <= toDate)
					|| (s.From <= fromDate && s.To >= fromDate && s.To <= toDate)
					|| (s.From >= fromDate && s.From <= toDate && s.To >= toDate)
					|| (s.From <= fromDate && s.To >= toDate))&& s.Deleted == false
					&& s.StillInvoice == false
					&& (s.AddressId == addressId || s.AccountId == accountId)
					select s).ToList();
		}


		/// <summary>
		/// Soft delete only. Its items and by-date rows are left as they are. An unknown id does
		/// nothing.
		/// </summary>
		public static void DeleteSuspension(int suspensionId, string user, ZalroniaDataContext dc)
		{
			Suspension suspension = dc.Suspensions.SingleOrDefault(a => a.Id == suspensionId);
			
			if (suspension != null)
			{

				suspension.Deleted = true;
				suspension.LastModified = DateTime.Now;
				suspension.LastModifiedBy = user;
				// This is saved before the portal is notified, so the portal sees the deleted
				// state.
				dc.SubmitChanges();

				//Notify the webportal linking the request to the server
				if (suspension.Address != null && suspension.Address.AccountAddresses.Any(aa => aa.Account != null && aa.Account.WebEnabled) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
				{
					WebPortalHelper.SendSuspension(suspension.Id, user, dc);
				}
			}
		}


		/// <summary>
		/// Checks run from broad to narrow: address-wide, contract, blanket item (no live items on
		/// this date), bin-specific, then linked contract items. Contract-level and narrower checks
		/// need tradeContractId. Item, bin and linked checks also need tradeContractItemId. With no
		/// contract id, only address-wide suspensions block generation.
		/// </summary>
		public static bool AddressProductSuspendedAndDisableCollectionGeneration(int addressId, int? productId, DateTime? date, int? tradeContractId, int? tradeContractItemId, int? binId, ZalroniaDataContext dc)
		{
			// ToList makes the later filters run in memory, loading SuspensionItems for each
			// suspension. Only suspensions that disable collection generation are considered.
			List<Suspension> suspensions = dc.Suspensions.Where(s => s.Deleted == false && date >= s.From && date <= s.To && s.AddressId == addressId && s.DisableCollectionGeneration == true).ToList();

			if (suspensions.Count() > 0)
			{
				//How many suspensions with no trade item/contract specified
				int noContractSuspensionCount = suspensions.Where(s => s.TradeContractItemId.HasValue == false && s.TradeContractId.HasValue == false).Count();

				if (noContractSuspensionCount > 0)
				{
					return true;
				}

				//How many suspensions just for a trade contract
				if (tradeContractId.HasValue)
				{
					int tradeContractSuspensionCount = suspensions.Where(s => s.TradeContractItemId.HasValue == false && s.TradeContractId == tradeContractId).Count();

					if (tradeContractSuspensionCount > 0)
					{
						return true;
					}

					//How many suspensions for a trade contract group and product specified, but just 'blanket' suspension
					if (tradeContractItemId.HasValue)
					{
						int blanketProductSuspensionCount = suspensions.Where(s => s.TradeContractItemId.HasValue == true && s.TradeContractItemId == tradeContractItemId && s.SuspensionItems.Any(a => a.Deleted == false && a.Date == date) == false).Count();

						if (blanketProductSuspensionCount > 0)
						{
							return true;
						}

						//How many suspensions for a trade contract group that specify how many collections to suspend, however they must match the item type
						if (binId.HasValue)
						{
							int suspItemCount = suspensions.Where(s => s.TradeContractItemId.HasValue == true && s.TradeContractItemId == tradeContractItemId && s.SuspensionItems.Any(a => a.Deleted == false && a.BinId == binId && a.Date == date)).Count();

							if (suspItemCount > 0)
							{
								return true;
							}
						}

						//Now determine whether it is suspended given the criteria above
						int blanketSuspCount = (from i2 in dc.TradeContractItemLinks
												where i2.Deleted == false && (i2.TradeContractItemId == tradeContractItemId || i2.TradeContractItemInvoiceItemId == tradeContractItemId)
												&& i2.TradeContractItem.Deleted == false && i2.TradeContractItem1.Deleted == false
												&& i2.TradeContractItem.Suspensions.Any(a => date >= a.From && date <= a.To  && a.Deleted == false && a.DisableCollectionGeneration == true) == true
												orderby i2.Id
												select (from s in i2.TradeContractItem.Suspensions where date >= s.From && date <= s.To && s.Deleted == false && s.DisableCollectionGeneration == true select s)
										  ).Count();

						if (blanketSuspCount > 0)
						{
							return true;
						}
					}
				}


			}

			return false;
		}

		public static bool AccountSuspendedAndDisableCollectionGeneration(int accountId, DateTime? date, ZalroniaDataContext dc)
		{
			return dc.Suspensions.Where(s => s.Deleted == false && date >= s.From && date <= s.To && s.AccountId == accountId && s.DisableCollectionGeneration == true).Any();
		}

		public static bool IsCollectionGenerationSuspended(int binId, DateTime roundDate, int? tradeContractId, int? tradeContractItemId, ZalroniaDataContext dc)
		{
			// binId must exist. A missing bin fails on the next line.
			Bin bin = dc.Bins.FirstOrDefault(a => a.Id == binId);

			bool isSuspended = false;

			// Bins without an address are never suspended here.
			if (bin.AddressId.HasValue)
			{
				isSuspended = SuspensionHelper.AddressProductSuspendedAndDisableCollectionGeneration(bin.AddressId.Value, bin.ProductId, roundDate, tradeContractId, tradeContractItemId, binId, dc);

				if (isSuspended == false)
				{
					// Only the single account returned for the address is checked.
					int? accountId = AccountAddressHelper.GetAccountIdForAddress(bin.AddressId.Value, dc);
					if (accountId.HasValue)
					{
						isSuspended = SuspensionHelper.AccountSuspendedAndDisableCollectionGeneration(accountId.Value, roundDate, dc);
					}
				}
			}

			return isSuspended;
		}

		/// <summary>
		/// Dates and times arrive as text and are joined as "date time" before parsing.
		/// </summary>
		public class CreateUpdateSuspensionParams
		{
			public int? SuspensionId { get; set; }
			public long? PortalRequestId { get; set; }
			public string FromDate { get; set; }
			public string FromTime { get; set; }
			public string ToDate { get; set; }
			public string ToTime { get; set; }
			public string Reason { get; set; }
			public string Notes { get; set; }
			public bool DisableCollectionGeneration { get; set; }
			public bool StillInvoice { get; set; }

			public int? AccountId { get; set; }
			public int? AddressId { get; set; }
			public int? TradeContractId { get; set; }
			public int? TradeContractItemId { get; set; }
		}

		public static Suspension CreateUpdateSuspension(CreateUpdateSuspensionParams param, string user, ZalroniaDataContext dc)
		{
			Suspension suspension = null;

			if (param.SuspensionId == null)
			{
				suspension = new Suspension
				{
					CreatedDate = DateTime.Now,
					CreatedBy = user,
				};
				dc.Suspensions.InsertOnSubmit(suspension);

				if (param.PortalRequestId != null)
				{
					var portalRequest = WebPortalRequestHelper.GetPortalRequest(param.PortalRequestId.Value, dc);

					if (portalRequest != null)
					{
						// The portal request is marked accepted in the same SubmitChanges that
						// inserts the suspension.
						suspension.CreatedBy = user + " (Portal Request)";

						portalRequest.CompletedDate = DateTime.Now;
						portalRequest.LastModified = DateTime.Now;
						portalRequest.LastModifiedBy = user;
						portalRequest.Accepted = true;

					}
				}
			}
			else
			{
				// An existing SuspensionId must be found, or the next line fails.
				suspension = dc.Suspensions.SingleOrDefault(a => a.Id == param.SuspensionId);
				suspension.LastModified = DateTime.Now;
				suspension.LastModifiedBy = user;
			}

			// When no time is given, the range runs from the start of FromDate to 23:00 on ToDate.
			// Dates held at midnight fall inside it.
			string fromTime = "00:00:00";
			if (!String.IsNullOrWhiteSpace(param.FromTime))
			{
				fromTime = param.FromTime;
			}

			string toTime = "23:00:00";
			if (!String.IsNullOrWhiteSpace(param.ToTime))
			{
				toTime = param.ToTime;
			}

			suspension.DisableCollectionGeneration = param.DisableCollectionGeneration;
			suspension.Reason = param.Reason;
			suspension.Notes = param.Notes;
			// Parsed with the current culture. Bad text throws before SubmitChanges, so this call
			// saves nothing.
			suspension.From = Convert.ToDateTime(param.FromDate + " " + fromTime);
			suspension.To = Convert.ToDateTime(param.ToDate + " " + toTime);
			suspension.TradeContractId = param.TradeContractId;
			suspension.TradeContractItemId = param.TradeContractItemId;

			suspension.AccountId = param.AccountId;
			suspension.AddressId = param.AddressId;
			suspension.StillInvoice = param.StillInvoice;

			// Saved before notifying the portal, so a new suspension has its Id.
			dc.SubmitChanges();

			//Notify the webportal linking the request to the server
			if (suspension.Address != null && suspension.Address.AccountAddresses.Any(aa => aa.Account != null && aa.Account.WebEnabled) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
			{
				WebPortalHelper.SendSuspension(suspension.Id, user, dc);
			}

			return suspension;
		}

	}
}
