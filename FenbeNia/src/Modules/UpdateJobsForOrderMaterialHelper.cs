/*
 * Applies one batch of edits from the 'Update All Jobs' page to each chosen material job and to
 * each chosen item under it. Every before-and-after value goes into an HTML audit log, and the
 * method returns a message for the user. UpdateJobDetails works through each job in turn: job
 * fields first, then item fields, then item repricing (MaterialsCalcJobItemCost or
 * MaterialsUpdateItemPriceFromOrder, then MaterialsCalcJobItemTotal), then a roll-up of item
 * figures by MaterialsCalcJobTotal, then a save. Each job is saved before it is sent to the web
 * portal or to a mobile vehicle. Items tied to a completed weighbridge job are left unchanged and
 * reported back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia.Prices;
using Zalronia.DataBase;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using System.Web.UI.WebControls;
using FenbeNia.Lookups;
using FenbeNia.Modules.Materials;
using FenbeNia.Messaging;
using Zalronia.Core;
using ZalroniaStoreDatabase;

namespace FenbeNia.Modules
{
	/// <summary>
	/// Stateless apart from Settings, so one instance can process any number of batches.
	/// </summary>
	public class UpdateJobsForOrderMaterialHelper
	{
		/// <summary>
		/// The settings supply the note-logging flags and the web portal switch that
		/// UpdateJobDetails reads for every job.
		/// </summary>
		public UpdateJobsForOrderMaterialHelper(UpdateJobsForOrderHelper.Settings settings)
		{
			this.Settings = settings;
		}
		UpdateJobsForOrderHelper.Settings Settings { get; set; }

		/// <summary>
		/// Uses dc for all reads and writes, and passes dcMessage only to job cancellation and
		/// mobile sends. Returns one message built from three parts in order: the first
		/// cancellation message, the 'Tickets updated' list, and any tickets skipped because of a
		/// completed weighbridge job.
		/// </summary>
		public string UpdateJobDetails(UpdateJobsForOrderHelper.UpdateDetails details, List<UpdateJobsForOrderHelper.PageData> data, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext dcMessage)
		{
			// Collects the first non-empty message from a job cancellation, then gains the summary
			// text before it is returned.
			string cancelError = "";
			// Gets one ticket number per job found. Completed tickets are removed from it after
			// the loop.
			List<string> ticketsUpdatedList = new List<string>();
			// Gets one entry per completed-weighbridge item, so a ticket with several such items
			// appears several times.
			List<string> ticketsNotUpdatedList = new List<string>();
			// A job is processed when its own row is ticked or any of its items is ticked. A job
			// reached only through its items skips the job-level edits but still has its totals
			// recalculated, logged and saved.
			var jobsData = data.Where(d => d.Selected || d.JobItems.Any(ji => ji.Selected));
			foreach (var pageData in jobsData)
			{
				// Log lines for the job. They are joined with no separator, so each line carries
				// its own '<br />'.
				List<string> sbJob = new List<string>();
				// A job id that matches no job makes SingleOrDefault return null, and that page
				// row is skipped without any message.
				var jobId = pageData.JobId.ToNullInt64();
				var _matJob = dc.MaterialJobs.SingleOrDefault(mj => mj.Id == jobId);
				if (_matJob != null)
				{
					// Added before any edit is attempted. The filter after the loop removes
					// tickets that turn out to have completed items.
					ticketsUpdatedList.Add(_matJob.TicketNo);

					// Update the job
					if (pageData.Selected)
					{
						sbJob.Add($"Material Ticket {_matJob.TicketNo} Job updated via 'Update All Jobs'");
						// Opens a blockquote that is closed by the text appended when the log is
						// written.
						sbJob.Add("<blockquote><span class=smallSideTextLeft>");

						// The date changes only when the apply flag is set and the text is not
						// blank, so a blank box can never clear the date.
						if (details.ApplyJobDate && !string.IsNullOrWhiteSpace(details.JobDate))
						{
							sbJob.Add($"Date: {_matJob.Date:dd/MM/yyyy} to {details.JobDate.ToNullDateTime():dd/MM/yyyy}<br />");
							_matJob.Date = details.JobDate.ToNullDateTime();
						}
						if (details.ApplyTime)
						{
							// When TimeType does not parse, neither the time type nor the time
							// changes. No log line is written for time in either case.
							int? timeType = details.TimeType.ToNullInt32();
							if (timeType.HasValue)
							{
								_matJob.TimeType = timeType.Value;
								_matJob.Time = details.Time;
							}
						}
						if (details.ApplyOutlet && !string.IsNullOrWhiteSpace(details.Outlet))
						{
							// An outlet code that matches no outlet leaves the job's outlet as it
							// is and logs nothing.
							Outlet newOutlet = OutletHelper.GetOutletFromCode(details.Outlet, dc);
							if (newOutlet != null)
							{
								sbJob.Add($"Outlet: { HttpUtility.HtmlEncode(_matJob.Outlet?.Code ?? "") } to { HttpUtility.HtmlEncode(details.Outlet) }<br />");
								_matJob.Outlet = newOutlet;
							}
						}
						if (details.ApplyVehicleType)
						{
							// Unlike the outlet, the vehicle type is assigned whatever the lookup
							// returns, with no null check.
							sbJob.Add($"Vehicle Type: { HttpUtility.HtmlEncode(_matJob.VehicleType?.Code ?? "") } to { HttpUtility.HtmlEncode(details.VehicleType) }<br />");
							_matJob.VehicleType = VehicleTypeHelper.GetVehicleTypeFromCode(details.VehicleType, dc);
							// The new vehicle type is also pushed to every undeleted item, with
							// one lookup per item, so the job and its items stay in step.
							foreach (MaterialJobItem jobItem in _matJob.MaterialJobItems.Where(ji => !ji.Deleted))
							{
								sbJob.Add($"Item Id { jobItem.Id } Vehicle Type: {HttpUtility.HtmlEncode(jobItem.VehicleType?.Code ?? "")} to {HttpUtility.HtmlEncode(details.VehicleType)}<br />");
								jobItem.VehicleType = VehicleTypeHelper.GetVehicleTypeFromCode(details.VehicleType, dc);
							}
						}
						if (details.ApplyCustomerOrderNo)
						{
							sbJob.Add($"Customer Order No: { HttpUtility.HtmlEncode(_matJob.CustOrderNo) } to { HttpUtility.HtmlEncode(details.CustomerOrderNo) }<br />");
							_matJob.CustOrderNo = details.CustomerOrderNo;
						}
						if (details.ApplyShortNotes)
						{
							// The note is always assigned. It is logged only when logging is
							// switched on and the text really changes.
							if (Settings.LogShortNoteChanges && details.ShortNotes != _matJob.ShortNotes)
							{
								sbJob.Add($"Short Notes: {HttpUtility.HtmlEncode(_matJob.ShortNotes) } To: { HttpUtility.HtmlEncode(details.ShortNotes) }<br />");
							}
							_matJob.ShortNotes = details.ShortNotes;
						}
						if (details.ApplyNotes)
						{
							if (Settings.LogNoteChanges && details.Notes != _matJob.Notes)
							{
								sbJob.Add($"Notes: {HttpUtility.HtmlEncode(_matJob.Notes) } To: { HttpUtility.HtmlEncode(details.Notes) }<br />");
							}
							_matJob.Notes = details.Notes;
						}
						// A change of outlet or time alters travel details. This helper calls
						// SubmitChanges itself, so the job edits made so far are saved here.
						if (details.ApplyOutlet || details.ApplyTime)
						{
							_matJob = MaterialsCalcJobLoadingTimeAndMileage(_matJob, dc);
						}

						// Cancellation needs both the apply flag and a reason text that maps to a
						// cancellation id. Otherwise nothing is cancelled and no message is added.
						if (details.ApplyDeleted && !string.IsNullOrWhiteSpace(details.CancelReason))
						{
							int? reasonId = CancellationTypeHelper.GetCancellationIdFromString(details.CancelReason, dc);
							if (reasonId.HasValue)
							{
								// The weighbridge-deletion flag comes from the request's own
								// settings, not from the helper's Settings.
								var result = MaterialJobCancellationHelper.DeleteJob(_matJob.Id, reasonId, details.CancelNotes, details.Settings.MaterialJobCancellation_DeleteWeighbridgeJob, user, dc, dcMessage);
								// Only the first non-empty message is kept, so later cancellations
								// in the same batch add nothing to the reply.
								if (string.IsNullOrEmpty(cancelError)) { cancelError = result.Message; }
							}
						}
					}
					// Update any checked items
					foreach (var pageDataItem in pageData.JobItems.Where(ji => ji.Selected))
					{
						List<string> sbItem = new List<string>();
						// An item id that matches nothing leaves sbItem empty, so no item log is
						// written for it.
						var _matJobItem = dc.MaterialJobItems.SingleOrDefault(ji => ji.Id == pageDataItem.JobItemId.ToNullInt64());
						if (_matJobItem != null)
						{
							// Only an undeleted weighbridge item linked to this job item counts.
							var weighbridgejobitem =
								dc.WeighbridgeJobItems.Where(x => x.Deleted == false && x.MaterialJobItemId == _matJobItem.Id).FirstOrDefault();
							// True only when that weighbridge item's job has Complete status. It
							// then blocks every item edit and any repricing below.
							bool ticketCompleted = weighbridgejobitem != null && weighbridgejobitem.WeighbridgeJob.Status == (int)JobStatusType.Complete ? true : false;

							// These header lines are written even for a completed ticket, so the
							// log records the attempt with no changes under it.
							sbItem.Add($"Material Ticket {_matJobItem.MaterialJob.TicketNo} Item Id {_matJobItem.Id} updated via 'Update All Jobs'");
							sbItem.Add("<blockquote><span class=smallSideTextLeft>");

							if (details.ApplyProduct && !string.IsNullOrWhiteSpace(details.Product) && !ticketCompleted)
							{
								Product newProduct = ProductHelper.GetProductFromCode(details.Product, dc);
								// Under this setting, changing the item to a product different
								// from its order item's product looks for another order item on
								// the same order. The match uses the new product, the item's unit
								// of sale, and the job's haulier, outlet and buy/sell indicator.
								if(details.Settings.MaterialProductChangeRequiresOrderItem &&
									_matJobItem.MaterialOrderItem != null && 
									_matJobItem.UnitId.HasValue &&
									newProduct != null && 
									newProduct.Id != _matJobItem.MaterialOrderItem.ProductId)
								{
									var ep = new MaterialOrderHelper.FindMaterialOrderItemParams { MaterialOrderId = _matJobItem.MaterialOrderItem.MaterialOrderId, ProductId = newProduct.Id, UnitOfSaleId = _matJobItem.UnitId.Value, HaulierId = _matJobItem.MaterialJob.HaulierId, OutletId = _matJobItem.MaterialJob.OutletId, ProductPriceBuyOrSell = _matJobItem.ProductPriceBuyOrSell };
									var _matOrderItem = MaterialOrderHelper.FindMaterialOrderItem(ep, dc);
									// When no match is found the old order item link stays. This
									// later makes productCheckFailed true and zeroes the prices on
									// the from-order path.
									if (_matOrderItem != null)
									{
										_matJobItem.MaterialOrderItem = _matOrderItem;
									}
								}
								sbItem.Add($"Product: { HttpUtility.HtmlEncode(_matJobItem.Product?.Code ?? "") } to { HttpUtility.HtmlEncode(details.Product) }<br />");
								// The item takes whatever the lookup returned, even when the code
								// found no product.
								_matJobItem.Product = newProduct;
								if (weighbridgejobitem != null && !ticketCompleted)
								{
									// Copying the value to the weighbridge item keeps the
									// weighbridge ticket showing the same product as the job item.
									weighbridgejobitem.Product = _matJobItem.Product;
								}
							}
							if (details.ApplyPen && !ticketCompleted)
							{
								sbItem.Add($"Pen: { HttpUtility.HtmlEncode(_matJobItem.Pen?.Code ?? "") } to { HttpUtility.HtmlEncode(details.Pen) }<br />");
								// The pen is assigned the lookup result without a null check, so
								// an unknown code can clear it.
								_matJobItem.Pen = PenHelper.GetPenFromCode(details.Pen, dc);
								if (weighbridgejobitem != null && !ticketCompleted)
								{
									weighbridgejobitem.Pen = _matJobItem.Pen;
								}
							}
							if (details.ApplyItemCustomerOrderNo && !ticketCompleted)
							{
								sbItem.Add($"Customer Order No: { HttpUtility.HtmlEncode(_matJobItem.CustomerOrderNo) } to { HttpUtility.HtmlEncode(details.ItemCustomerOrderNo) }<br />");
								_matJobItem.CustomerOrderNo = details.ItemCustomerOrderNo;
							}
							if (details.ApplyQuantity && !ticketCompleted)
							{
								sbItem.Add($"Quantity: { _matJobItem.Qty:F2} to { details.Quantity.ToNullDecimal():F2}<br />");
								// The quantity text is parsed again for the assignment, so the
								// logged value and the stored value come from the same conversion.
								_matJobItem.Qty = details.Quantity.ToNullDecimal();
							}
							if (details.ApplyVehicleLoadPosition && !ticketCompleted)
							{
								sbItem.Add($"Vehicle Load Pos: { HttpUtility.HtmlEncode(_matJobItem.VehicleLoadPosition?.Code ?? "") } to { HttpUtility.HtmlEncode(details.VehicleLoadPosition) }<br />");
								// The load position is also copied to the linked weighbridge item,
								// like product, pen and prices.
								_matJobItem.VehicleLoadPosition = VehicleHelper.GetLoadPositionFromCode(details.VehicleLoadPosition, dc);
								if (weighbridgejobitem != null && !ticketCompleted)
								{
									weighbridgejobitem.VehicleLoadPosition = _matJobItem.VehicleLoadPosition;
								}
							}
							if (details.ApplyProductPrice && !ticketCompleted)
							{
								sbItem.Add($"Product Price: { _matJobItem.ProductPrice :F2} to { details.ProductPrice.ToNullDecimal() :F2}<br />");
								// A manual product price is written here. If the update mode also
								// reprices from lookups or from the order below, this value can be
								// overwritten.
								_matJobItem.ProductPrice = details.ProductPrice.ToNullDecimal();
								if (weighbridgejobitem != null && !ticketCompleted)
								{
									weighbridgejobitem.ProductPrice = _matJobItem.ProductPrice;
								}
							}
							if (details.ApplyHaulageSellUnitPrice && !ticketCompleted)
							{
								sbItem.Add($"Haul Sell Unit Price: { _matJobItem.HaulierSellUnitPrice :F2} to { details.HaulageSellUnitPrice.ToNullDecimal() :F2}<br />");
								// The haulage sell unit price is also copied to the weighbridge
								// item's haulage sell field.
								_matJobItem.HaulierSellUnitPrice = details.HaulageSellUnitPrice.ToNullDecimal();
								if (weighbridgejobitem != null && !ticketCompleted)
								{
									weighbridgejobitem.HaulUnitSell = _matJobItem.HaulierSellUnitPrice;
								}
							}
							if (details.ApplyHaulageSellUnitCode && !ticketCompleted)
							{
								sbItem.Add($"Haul Sell Unit Code: { _matJobItem.HaulierSellCode} to { details.HaulageSellUnitCode.ToNullDecimal() }<br />");
								// The code is stored as a single character, and a missing value
								// becomes 'S'.
								_matJobItem.HaulierSellCode = details.HaulageSellUnitCode.ToDefaultedChar('S');
							}
							if (details.ApplyItemDeleted && !ticketCompleted)
							{
								sbItem.Add($"Item deleted<br />");
								// This is a soft delete. The item's figures remain, but
								// MaterialsCalcJobTotal leaves deleted items out of the job
								// totals.
								_matJobItem.Deleted = true;
							}

							// If we've changed anything that affects the price, recalculate the job costs
							if ((details.ApplyProduct || details.ApplyQuantity || details.ApplyOutlet || details.ApplyProductPrice || details.ApplyHaulageSellUnitPrice || details.ApplyHaulageSellUnitCode) && !ticketCompleted)
							{
								// Lookup repricing takes priority over order repricing. When
								// neither mode is chosen, only the totals are recalculated from
								// the values already set.
								if (details.UpdatePrice || details.UpdateHaulage)
								{
									_matJobItem = MaterialsCalcJobItemCost(_matJobItem, details.UpdatePrice, details.UpdateHaulage, ref sbItem, dc);
								}
								else if (details.UpdatePriceFromOrder)
								{
									// True when the order item still names a different product
									// from the item, meaning no order item was found for the new
									// product.
									var productCheckFailed = details.Settings.MaterialProductChangeRequiresOrderItem && _matJobItem.MaterialOrderItem != null && _matJobItem.ProductId != _matJobItem.MaterialOrderItem.ProductId;

									_matJobItem = MaterialsUpdateItemPriceFromOrder(_matJobItem, productCheckFailed, ref sbItem, dc);
								}
								// Always runs after either repricing path, so net, VAT and gross
								// always match the latest prices.
								_matJobItem = MaterialsCalcJobItemTotal(_matJobItem, ref sbItem, dc);
							}

							if (ticketCompleted)
							{
								// Added once per completed item. The filter after the loop removes
								// the ticket from the updated list.
								ticketsNotUpdatedList.Add($"{_matJobItem.MaterialJob.TicketNo}");
							}
						}

						// Log item changes
						var _jobItemLog = string.Join("", sbItem);
						if (!string.IsNullOrWhiteSpace(_jobItemLog))
						{
							// Item logs use the job id as their reference and the same log type as
							// the job log, so both appear together under the job.
							LogHelper.Log(LogAction.Update, _jobItemLog + "</span></blockquote>", null, null, Convert.ToString(jobId), LogType.OutstandingLoad, dc);
						}

					}

					// Recalculate job total
					_matJob = MaterialsCalcJobTotal(_matJob, ref sbJob);

					// Log job changes
					var _jobLog = string.Join("", sbJob);
					if (!string.IsNullOrWhiteSpace(_jobLog))
					{
						LogHelper.Log(LogAction.Update, _jobLog + "</span></blockquote>", null, null, Convert.ToString(jobId), LogType.OutstandingLoad, dc);
					}

					// Saves each job on its own, which the web portal and mobile sends need
					// because they read the stored job.
					dc.SubmitChanges();

					// Need to send job to web portal
					if (Settings.WebPortalEnabled && _matJob.MaterialOrder != null && _matJob.MaterialOrder.Account != null
						&& _matJob.MaterialOrder.Account.WebEnabled
					  )
					{
						// NOTE: needs to be sent AFTER the job has been saved
						WebPortalHelper.SendMaterialJob(_matJob.Id, user, true, false, dc, null);
					}

                    // Mobile sends skip jobs that are dispatched or planned and jobs whose mobile
                    // status is OnScreen.
                    if (_matJob.Status != (int)Zalronia.Core.JobStatusType.Dispatched && _matJob.Status != (int)Zalronia.Core.JobStatusType.Planned && _matJob.StatusMobile != (int)Zalronia.Core.JobStatusType.OnScreen)
                    {
                        // Only a job scheduled on a vehicle flagged as mobile is sent to the
                        // external link.
                        if (_matJob.VehicleSchedule != null && _matJob.VehicleSchedule.Vehicle != null && _matJob.VehicleSchedule.Vehicle.IsMobile )
						{
							ExternalMaterialJobHelper.SendJob(_matJob.Id, user, dc, dcMessage);
						}
                    }
                }
			}

			// A final save for anything tracked by dc after the last job's save.
			dc.SubmitChanges();

			// Filter out tickets linked to completed weighbridge tickets from the message string
			ticketsUpdatedList = ticketsUpdatedList.Where(x => !ticketsNotUpdatedList.Contains(x)).ToList();			
			// For example, with no cancellation message and tickets 101 and 102, the reply begins
			// 'Tickets updated: 101, 102'. A cancellation message is followed by two newlines.
			cancelError += (string.IsNullOrEmpty(cancelError) ? "" : "\n\n") + "Tickets updated: " + string.Join(", ", ticketsUpdatedList);
			
			if(ticketsNotUpdatedList.Count > 0)
            {
				// The ticket list is joined as it stands, so repeats from multi-item tickets are
				// kept.
				cancelError += string.Format("{0} {1}", "\n\n The follwing jobs are associated with completed weighbridge tickets. You will need to use the outstanding ticket screen to update these:\n\n", string.Join(", ", ticketsNotUpdatedList));
			}

			return cancelError;
		}

		/// <summary>
		/// Reprices one item from its order through a single-entry price request and copies the
		/// first price item's values onto the item. Each field is always assigned, but logged only
		/// when it differs. When productCheckFailed is set or no price item comes back, all prices
		/// are zeroed. A null result leaves the item unchanged apart from the header line. The job
		/// and its order must be present, because CashSale is read without a check.
		/// </summary>
		static MaterialJobItem MaterialsUpdateItemPriceFromOrder(MaterialJobItem jobItem, bool productCheckFailed, ref List<string> sbItem, ZalroniaDataContext dc)
		{
			sbItem.Add($"<br /> - Price Update From Order - <br />");

			var inputParams = new List<MaterialPriceHelper.InputParamters>();
			// The lookup uses the job's own outlet and haulier, together with the item's product,
			// quantity and order links.
			var inputParam = new MaterialPriceHelper.InputParamters()
			{
				Quantity = jobItem.Qty ?? 0,
				CashSale = jobItem.MaterialJob.MaterialOrder.CashSale,
				MaterialOrderId = jobItem.MaterialJob.MaterialOrderId,
				MaterialOrderItemId = jobItem.MaterialOrderItemId,
				MaterialJobId = jobItem.MaterialJobId,
				MaterialJobItemId = jobItem.Id,
				PriceLookupParams = {
					// NOTE: We're now using the Job site, not the main job or the order site
					OutletId = jobItem.MaterialJob.OutletId,
					HaulierId = jobItem.MaterialJob.HaulierId,
					HaulierCode = jobItem.MaterialJob.HaulierRef,
					ProductId = jobItem.ProductId }
			};
			inputParams.Add(inputParam);

			var result = MaterialPriceHelper.GetMaterialPrices(inputParams, true, dc);
			if (result != null)
			{
				var priceItem = result.PriceItems.FirstOrDefault();
				// A failed product check takes the zeroing branch even when a price was found, so
				// a price for the wrong product is never copied.
				if (priceItem != null && !productCheckFailed)
				{
					// The Price link is replaced only for a real price id. A null or zero id keeps
					// the current link while the values below still change.
					if (!priceItem.PriceId.IsNullOrZero())
					{
						jobItem.Price = PriceHelper.GetPriceById(priceItem.PriceId, dc);
					}
					if (jobItem.ProductPrice != priceItem.ProductPrice)
					{
						sbItem.Add($"Product Price: {jobItem.ProductPrice:C2} to {priceItem.ProductPrice:C2}<br />");
					}
					jobItem.ProductPrice = priceItem.ProductPrice;
					// The buy/sell indicator is converted to a single character.
					jobItem.ProductPriceBuyOrSell = Convert.ToChar(priceItem.ProductPriceBuyOrSell);
					if (jobItem.UnitPrice != priceItem.UnitPrice)
					{
						sbItem.Add($"Unit Price: {jobItem.UnitPrice:C2} to {priceItem.UnitPrice:C2}<br />");
					}
					jobItem.UnitPrice = priceItem.UnitPrice;
					if (jobItem.HaulierSellUnitPrice != priceItem.HaulageSellUnitPrice)
					{
						sbItem.Add($"Haulage Sell Unit Price: {jobItem.HaulierSellUnitPrice:C2} to {priceItem.HaulageSellUnitPrice:C2}<br />");
					}
					jobItem.HaulierSellUnitPrice = priceItem.HaulageSellUnitPrice;
					if (jobItem.HaulierSellCode != priceItem.HaulageSellUnitCode)
					{
						sbItem.Add($"Haulage Sell Code: {jobItem.HaulierSellCode} to {priceItem.HaulageSellUnitCode}<br />");
					}
					jobItem.HaulierSellCode = priceItem.HaulageSellUnitCode;
					if (jobItem.HaulageCostUnitCost != priceItem.HaulageCostUnitPrice)
					{
						sbItem.Add($"Haulage Cost Unit Price: {jobItem.HaulageCostUnitCost:C2} to {priceItem.HaulageCostUnitPrice:C2}<br />");
					}
					jobItem.HaulageCostUnitCost = priceItem.HaulageCostUnitPrice;
					// A missing haulage cost code becomes 'U'.
					var newCostCode = priceItem.HaulageCostUnitCode.ToDefaultedString("U");
					if (jobItem.HaulageCostUnitCode != newCostCode)
					{
						sbItem.Add($"Haulage Cost Code: {jobItem.HaulageCostUnitCode} to {newCostCode}<br />");
					}
					jobItem.HaulageCostUnitCode = newCostCode;
				}
				else
				{
					sbItem.Add($"No order item price found");
					// The fallback zeroes every price and sets product pricing to sell ('S') and
					// both haulage codes to 'U'.
					jobItem.ProductPrice = 0.00m;
					jobItem.ProductPriceBuyOrSell = 'S';
					jobItem.UnitPrice = 0.00m;
					jobItem.HaulierSellUnitPrice = 0.00m;
					jobItem.HaulierSellCode = 'U';
					jobItem.HaulageCostUnitCost = 0.00m;
					jobItem.HaulageCostUnitCode = "U";
				}
			}
			return jobItem;
		}

		/// <summary>
		/// Reprices one item from the price lookups through
		/// MaterialPriceHelper.CalculateMaterialCost. calcPrice controls the product, tax and
		/// supplier fields, and calcHaulage controls the four haulage rates. Nothing is computed
		/// unless the job, order and product are all present, though the header line is still
		/// logged. Any change is both logged and assigned.
		/// </summary>
		static MaterialJobItem MaterialsCalcJobItemCost(MaterialJobItem jobItem, bool calcPrice, bool calcHaulage, ref List<string> sbItem, ZalroniaDataContext dc)
		{
			sbItem.Add($"<br />- Price Update From Lookups - <br />");
			if (jobItem != null && jobItem.MaterialJob != null && jobItem.MaterialJob.MaterialOrder != null && jobItem.Product != null)
			{
				// The haulage rates go into the calculation as TextBox objects. Their Text is read
				// back after the call, so any rate the calculation writes there becomes the item's
				// new value, and an untouched box just re-parses the old one.
				var tbDefaultSellRate = new TextBox { Text = Convert.ToString(jobItem.HaulierSellUnitPrice) };
				var tbCHHaulSell = new TextBox { Text = Convert.ToString(jobItem.SupplierHaulSell) };
				var tbHaulageCostUnitPrice = new TextBox { Text = Convert.ToString(jobItem.HaulageCostUnitCost) };
				var tbCHHaulBuy = new TextBox { Text = Convert.ToString(jobItem.SupplierHaulBuy) };

				// NOTE: Set date, zone to sites and nullable account to job.
				var priceDate = (jobItem.MaterialJob.VehicleScheduleId != null) ? jobItem.MaterialJob.VehicleSchedule.Date : jobItem.MaterialJob.Date;

				// A missing related record becomes an empty code rather than stopping the
				// calculation.
				var accountNo = jobItem.MaterialJob.MaterialOrder.Account != null ? jobItem.MaterialJob.MaterialOrder.Account.AccountNo : "";
				var addressNo = jobItem.MaterialJob.MaterialOrder.Address != null ? jobItem.MaterialJob.MaterialOrder.Address.AddressNo : "";
				var productCode = jobItem.Product != null ? jobItem.Product.Code : "";
				var outletCode = jobItem.MaterialJob.Outlet != null ? jobItem.MaterialJob.Outlet.Code : "";
				var uosCode = jobItem.UnitOfSale != null ? jobItem.UnitOfSale.Code : "";
				var supplierCode = jobItem.MaterialJob.Supplier != null ? jobItem.MaterialJob.Supplier.Code : "";
				var zoneCode = jobItem.MaterialJob.MaterialOrder.Zone != null ? jobItem.MaterialJob.MaterialOrder.Zone.Code : "";
				var cashSale = jobItem.MaterialJob.MaterialOrder.CashSale;
				var haulageRequired = Convert.ToString(jobItem.MaterialJob.MaterialOrder.HaulageRequired);

				var rateTb = tbDefaultSellRate;
				var purchaseTb = tbCHHaulSell;
				var haulageCodeTxt = Convert.ToString(jobItem.HaulierSellCode);

				var costTb = tbHaulageCostUnitPrice;
				var haulBuyTb = tbCHHaulBuy;
				var productCostUnitTxt = Convert.ToString(jobItem.HaulageCostUnitCode);

				var qty = jobItem.Qty;
				// A missing product price is sent as 0.
				var unitPrice = jobItem.ProductPrice != null ? jobItem.ProductPrice.GetValueOrDefault() : 0;

				var poNumber = jobItem.CustomerOrderNo;
				var quote = "";
				var loadsize = Convert.ToString(jobItem.MaterialJob.MaterialOrder.LoadSize);
				var vehicleType = jobItem.VehicleType != null ? jobItem.VehicleType.Code : "";
				// Delivery is calculated only when haulage repricing was asked for.
				var calculateDelivery = calcHaulage;

				var costDetail = MaterialPriceHelper.CalculateMaterialCost(accountNo, null, addressNo, productCode, outletCode, uosCode, supplierCode, zoneCode, cashSale, haulageRequired, rateTb, purchaseTb, haulageCodeTxt, costTb, haulBuyTb, productCostUnitTxt, qty, unitPrice, poNumber, quote, loadsize, vehicleType, calculateDelivery, priceDate, true, null, null, false, dc);

				// A null cost result leaves the item exactly as it was.
				if (costDetail != null)
				{
					if (calcPrice)
					{
						// Replaces the price link and price level, then the tax code, product
						// price, buy/sell indicator and supplier unit and buy prices. Missing
						// values become 0.
						jobItem.Price = PriceHelper.GetPriceById(costDetail.ProductPriceId, dc);
						jobItem.PriceLevel = costDetail.ProductPriceLevel;
						if ((jobItem.TaxCode?.Code ?? "") != costDetail.ProductTaxCode)
						{
							sbItem.Add($"Tax Code: {jobItem.TaxCode?.Code ?? ""} to {costDetail.ProductTaxCode}<br />");
						}
						jobItem.TaxCode = TaxCodeHelper.GetTaxFromCode(costDetail.ProductTaxCode, dc);
						if (jobItem.ProductPrice != costDetail.ProductPrice.GetValueOrDefault())
						{
							sbItem.Add($"Product Price: {jobItem.ProductPrice:C2} to {costDetail.ProductPrice.GetValueOrDefault():C2}<br />");
						}
						jobItem.ProductPrice = costDetail.ProductPrice.GetValueOrDefault();
						jobItem.ProductPriceBuyOrSell = Convert.ToChar(costDetail.ProductPriceBuySell);
						if (jobItem.SupplierUnitCost != costDetail.CHProductPrice.GetValueOrDefault())
						{
							sbItem.Add($"Supplier Unit Price: {jobItem.SupplierUnitCost.GetValueOrDefault():C2} to {costDetail.CHProductPrice.GetValueOrDefault():C2}<br />");
						}
						jobItem.SupplierUnitCost = costDetail.CHProductPrice.GetValueOrDefault();
						if (jobItem.SupplierBuy != costDetail.CHUnitPrice.GetValueOrDefault())
						{
							sbItem.Add($"Supplier Buy Price: {jobItem.SupplierBuy.GetValueOrDefault():C2} to {costDetail.CHUnitPrice.GetValueOrDefault():C2}<br />");
						}
						jobItem.SupplierBuy = costDetail.CHUnitPrice.GetValueOrDefault();
					}
					if (calcHaulage)
					{
						// Each rate is compared and stored from the TextBox text after the
						// calculation.
						if (jobItem.HaulageCostUnitCost != tbHaulageCostUnitPrice.Text.ToNullDecimal())
						{
							sbItem.Add($"Haulage Buy Unit Price: {jobItem.HaulageCostUnitCost:C2} to {tbHaulageCostUnitPrice.Text.ToNullDecimal():C2}<br />");
						}
						jobItem.HaulageCostUnitCost = tbHaulageCostUnitPrice.Text.ToNullDecimal();
						if (jobItem.HaulierSellUnitPrice != tbDefaultSellRate.Text.ToNullDecimal())
						{
							sbItem.Add($"Haulage Sell Unit Price: {jobItem.HaulierSellUnitPrice:C2} to {tbDefaultSellRate.Text.ToNullDecimal():C2}<br />");
						}
						jobItem.HaulierSellUnitPrice = tbDefaultSellRate.Text.ToNullDecimal();
						if (jobItem.SupplierHaulBuy != tbCHHaulBuy.Text.ToNullDecimal())
						{
							sbItem.Add($"Haulage Buy Price: {jobItem.SupplierHaulBuy:C2} to {tbCHHaulBuy.Text.ToNullDecimal():C2}<br />");
						}
						jobItem.SupplierHaulBuy = tbCHHaulBuy.Text.ToNullDecimal();
						if (jobItem.SupplierHaulSell != tbCHHaulSell.Text.ToNullDecimal())
						{
							sbItem.Add($"Haulage Sell Price: {jobItem.SupplierHaulSell:C2} to {tbCHHaulSell.Text.ToNullDecimal():C2}<br />");
						}
						jobItem.SupplierHaulSell = tbCHHaulSell.Text.ToNullDecimal();
					}
				}
			}
			return jobItem;
		}

		/// <summary>
		/// Recomputes unit price, net, VAT and gross through
		/// MaterialOrderHelper.CalculateOrderItem, passing the item's values as strings. The order
		/// item's minimum and maximum prices are passed too. Nothing happens when quantity or
		/// product price is null.
		/// </summary>
		static MaterialJobItem MaterialsCalcJobItemTotal(MaterialJobItem jobItem, ref List<string> sbItem, ZalroniaDataContext dc)
		{
			// Recalculate item total
			if (jobItem.Qty != null && jobItem.ProductPrice != null)
			{
				var data = MaterialOrderHelper.CalculateOrderItem(Convert.ToString(jobItem.Qty), Convert.ToString(jobItem.ProductPrice), Convert.ToString(jobItem.ProductPriceBuyOrSell), jobItem.MaterialJob.Supplier != null ? jobItem.MaterialJob.Supplier.Code : "", Convert.ToString(jobItem.HaulageCostUnitCost) as string, jobItem.HaulageCostUnitCode, Convert.ToString(jobItem.HaulierSellUnitPrice), Convert.ToString(jobItem.HaulierSellCode) as string, "", "", jobItem.TaxCode != null ? jobItem.TaxCode.Code : "", "", jobItem.VATCode != null ? jobItem.VATCode.Code : "", Convert.ToString(jobItem.SupplierUnitCost), Convert.ToString(jobItem.SupplierHaulBuy), Convert.ToString(jobItem.SupplierHaulSell), Convert.ToString(jobItem.SupplierBuy), Convert.ToString(jobItem.UnitPrice), null, true, Convert.ToString(jobItem.MaterialOrderItem?.MinPrice), Convert.ToString(jobItem.MaterialOrderItem?.MaxPrice), dc);
				// Each output is logged only when it differs and is always assigned. The gross
				// output is stored in Total.
				if (jobItem.UnitPrice != data.Output.UnitPrice)
				{
					sbItem.Add($"Unit Price: {jobItem.UnitPrice:C2} to {data.Output.UnitPrice:C2}<br />");
				}
				jobItem.UnitPrice = data.Output.UnitPrice;
				if (jobItem.Nett != data.Output.Nett)
				{
					sbItem.Add($"Net Price: {jobItem.Nett:C2} to {data.Output.Nett:C2}<br />");
				}
				jobItem.Nett = data.Output.Nett;
				if (jobItem.Vatt != data.Output.Vatt)
				{
					sbItem.Add($"Vat: {jobItem.Vatt:C2} to {data.Output.Vatt:C2}<br />");
				}
				jobItem.Vatt = data.Output.Vatt;
				if (jobItem.Total != data.Output.Gross)
				{
					sbItem.Add($"Total Price: {jobItem.Total:C2} to {data.Output.Gross:C2}<br />");
				}
				jobItem.Total = data.Output.Gross;
			}
			return jobItem;
		}

		/// <summary>
		/// Sets job quantity, net, VAT and total to the sums over undeleted items, with null values
		/// counted as zero. For example, items with Nett 10.00 and null plus a deleted item of 5.00
		/// give PaymentNett 10.00. A null job is returned unchanged.
		/// </summary>
		static MaterialJob MaterialsCalcJobTotal(MaterialJob job, ref List<string> sbJob)
		{
			if (job != null)
			{
				// An empty list means no job-level edits were applied, so a header is added to
				// explain why the job changed. The header is added before any change line, so the
				// log always has one.
				if (sbJob.Count() == 0)
				{
					sbJob.Add($"Material Ticket {job.TicketNo} Job automatically updated via 'Update All Jobs' (item update caused recalculate)");
					sbJob.Add("<blockquote><span class=smallSideTextLeft>");
				}
				var undeletedItems = job.MaterialJobItems.Where(ji => !ji.Deleted);
				decimal sumPaymentNett = undeletedItems.Sum(a => a.Nett.GetValueOrDefault());
				decimal sumPaymentVatt = undeletedItems.Sum(a => a.Vatt.GetValueOrDefault());
				decimal sumPaymentTotal = undeletedItems.Sum(a => a.Total.GetValueOrDefault());
				decimal sumPaymentQty = undeletedItems.Sum(a => a.Qty.GetValueOrDefault());
				// The quantity change is logged here and assigned together with the payment totals
				// below.
				if (job.Qty != sumPaymentQty)
				{
					sbJob.Add($"Quantity: {job.Qty:F2} to {sumPaymentQty:F2}<br />");
				}
				if (job.PaymentNett != sumPaymentNett)
				{
					sbJob.Add($"Total Net Price: {job.PaymentNett:C2} to {sumPaymentNett:C2}<br />");
				}
				if (job.PaymentVatt != sumPaymentVatt)
				{
					sbJob.Add($"Total Vat: {job.PaymentVatt:C2} to {sumPaymentVatt:C2}<br />");
				}
				if (job.PaymentTotal != sumPaymentTotal)
				{
					sbJob.Add($"Total Price: {job.PaymentTotal:C2} to {sumPaymentTotal:C2}<br />");
				}
				job.PaymentNett = sumPaymentNett;
				job.PaymentVatt = sumPaymentVatt;
				job.PaymentTotal = sumPaymentTotal;
				job.Qty = sumPaymentQty;
			}
			return job;
		}

		/// <summary>
		/// Refreshes a job's dispatch estimate, time to site and miles from its order's zone and
		/// its outlet, and saves after each step. The job must have an order, because MaterialOrder
		/// is read without a check.
		/// </summary>
		static MaterialJob MaterialsCalcJobLoadingTimeAndMileage(MaterialJob job, ZalroniaDataContext dc)
		{
			var zoneId = job.MaterialOrder.ZoneId;

			// Calculate Loading Time from job time if it exists
			if (!string.IsNullOrEmpty(job.Time) && zoneId != null)
			{
				// NOTE: If we should override with radial, then do so!
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenableradialsonlookup", dc), false))
				{
					// When radials are enabled, the first order item with a zone replaces the
					// order zone. This also changes the zone used for mileage below.
					zoneId = job.MaterialOrder.MaterialOrderItems.Where(x => x.ZoneId != null).Select(x => x.ZoneId).FirstOrDefault();
				}

				if (zoneId == null)
				{
					zoneId = job.MaterialOrder.ZoneId;
				}

				var timedetails = ZoneRateHelper.AddZoneToSite(job.Time, zoneId.Value, job.OutletId, dc);

				job.TimeEstZoneRate = timedetails.EstDispatchTime;
				// An empty string is stored when no time to site is returned.
				job.EstTimeToSite = timedetails.EstTimeToSite.HasValue ? timedetails.EstTimeToSite.Value.ToString() : "";

				dc.SubmitChanges();
			}

			// mileage
			if (zoneId != null && job.Outlet != null)
			{
				var mileage = ZoneRateHelper.GetMilageAndEstTime(zoneId.Value, job.OutletId, dc);

				job.Miles = mileage.Miles;
				// Overwrites the time to site set by the loading-time step whenever both steps
				// run.
				job.EstTimeToSite = mileage.EstTimeToSite;

				dc.SubmitChanges();
			}

			return job;

		}
	}
}
