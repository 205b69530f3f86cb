/*
 * Creates or updates one weighbridge job item from a request whose values arrive mostly as strings
 * or nullable ids, saves it through the shared data context, and then runs the follow-on work that
 * depends on the saved state. First it decides whether a loading-list command is pending. Then it
 * loads the item by id, reuses a matching item on the same job, or builds a new one. It copies
 * weights, prices, haulage and contract values onto the item, submits, and recalculates VAT,
 * totals and job-level weights. After saving it may send alerts, store a vehicle tare, push data
 * to mobile devices or a waste analyser, write an on-site export file, and re-price a linked
 * rebate item by calling itself. The context is submitted several times, so later steps rely on
 * ids and links set by earlier submits.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Web;
using FenbeNia.External;
using FenbeNia.Finance;
using FenbeNia.Messaging;
using FenbeNia.Modules.Weighbridge;
using FenbeNia.Prices;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Returns the id of the item it loaded or saved. The loading-list argument may be null;
        /// when it is used, this method fills in its job, material job and outbound location ids
        /// for the caller to act on. Conversions with Convert.ToInt32, ToInt64, ToDecimal and
        /// ToDateTime throw on text that does not parse, so a bad value stops the call at that
        /// point.
        /// </summary>
        public static Int64 CreateUpdateJobItem(UpdateJobItemParams param, string user, LoadingListSendCommandData MaybeSendingALoadingList, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Divides NettTotal before the VAT rate is applied in the totals step. For example,
            // NettTotal 250 with a rate of 20 gives 250 / 100 * 20 = 50.
            int weightConversionFactor = 100;

            WeighbridgeJobItem job = null;

            // These flags are set while fields are copied, but they are acted on only after the
            // item has been submitted, so the external sends and the export file see the saved
            // data.
            bool SendCommandNowViaWeighbridgeSync = false;
            bool GenerateAndSendWasteAnalyserTicket = false;
            bool GenerateAndSendWasteAnalyserTicketToAndroidBanksman = false;
            bool CreateOnSiteFile = false;

            // Loading-list handling needs both mobile messenger settings switched on. Otherwise
            // the argument is cleared here, so every later block that checks it for null skips the
            // loading list.
            if (ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableMobileMessengerServerMessages && ServiceSettingsHelper.GetSettingsInstance(false, dc).MobileEnableLoadingList)
            {
                if(MaybeSendingALoadingList == null)
                {
                    SendCommandNowViaWeighbridgeSync = false;
                }
                else
                {
                    // A null SendTheCommand is the only case that turns the flag on. The final
                    // block also requires it to still be null before outbound ids are looked up. A
                    // value of true leaves the flag false, and a value of false leaves it at its
                    // initial false.
                    if(MaybeSendingALoadingList.SendTheCommand == null)
                    {
                        SendCommandNowViaWeighbridgeSync = true; //check later
                    }
                    else if(MaybeSendingALoadingList.SendTheCommand.Value == true)
                    {
                        SendCommandNowViaWeighbridgeSync = false;
                    }

                }               
            }
            else
            {
                SendCommandNowViaWeighbridgeSync = false;
                MaybeSendingALoadingList = null;
            }


            // A supplied item id selects the update path. Deleted items count as not found.
            if (param.WeighbridgeJobItemId != null)
            {
                // This lookup can return null for a deleted or unknown id, which is reported as an
                // argument error before the item is read.
                job = dc.WeighbridgeJobItems.FirstOrDefault(a => a.Id == param.WeighbridgeJobItemId && !a.Deleted);
                if (job == null)
                {
                    throw new ArgumentException("Weighbridge job item " + param.WeighbridgeJobItemId + " was not found.", "param");
                }
                // A job with Status 1 is returned untouched: no field is written and nothing is
                // submitted. The only effect is that a pending loading list gets the job and, when
                // there is one, its material job id.
                if (job.WeighbridgeJob.Status == 1)
                {
                    if(SendCommandNowViaWeighbridgeSync)
                    {
                        if(job != null)
                        {
                            MaybeSendingALoadingList.wbj = job.WeighbridgeJob;
                            if (job.WeighbridgeJob.MaterialJobId != null)
                            {
                                MaybeSendingALoadingList.SetMatJobId(job.WeighbridgeJob.MaterialJobId, dc);
                            }
                        }                        
                    }

                    return job.Id;
                }
                // On the normal update path the job is attached to the loading list now, before
                // any fields change.
                if (SendCommandNowViaWeighbridgeSync)
                {
                    MaybeSendingALoadingList.wbj = job.WeighbridgeJob;
                }
            }
            else
            {
                // Biometric operation types skip the search and always get a fresh item. Other
                // types reuse a live item on the same job with the same product, unit and buy/sell
                // flag (defaulting to 'S'), and jobs of the load-analysis type are never matched.
                if (param.Type != OperationJobType.BiometricSpecial && param.Type != OperationJobType.BiometricAuthorise)
                {
                    var buyOrSell = param.ProductPriceBuyOrSell.ToDefaultedChar('S');

                    job = dc.WeighbridgeJobItems.FirstOrDefault(a => a.WeighbridgeJobId == param.WeighbridgeJobId && a.ProductId == param.ProductId && a.UnitId == param.UnitId &&
                      a.ProductPriceBuyOrSell == buyOrSell && !a.Deleted && a.WeighbridgeJob.WeighbridgeJobType != (Int32)WeighbridgeJobType.LoadAnalysis);
                }

                if (job == null)
                {
                    // The new item is only attached to the context later, by InsertOnSubmit, and
                    // only when the parameter object still has no item id.
                    job = new WeighbridgeJobItem
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        WeighbridgeJobId = param.WeighbridgeJobId
                    };

                    // The request's JobItemId string is parsed into the matching link column for
                    // material and robotics types. Any type not listed leaves both links unset.
                    switch (param.Type)
                    {
                        //Skip
                        case OperationJobType.Skip:
                        case OperationJobType.SkipUncollect:

                            //handled below as it's the same for skip and materials
                            break;

                        //Materials
                        case OperationJobType.MaterialCollect:
                        case OperationJobType.MaterialDelivery:
                            if(!String.IsNullOrEmpty(param.JobItemId)) job.MaterialJobItemId = Convert.ToInt64(param.JobItemId);
                            break;

                        //Robotics 2.0 (RMC)
                        case OperationJobType.MaterialRoboticsRMC:
                            if (!String.IsNullOrEmpty(param.JobItemId)) job.RMCJobItemId = Convert.ToInt64(param.JobItemId);
                            break;
                    }

                    //If the setting are set to true and the job has the correct outlet code then a xml export file should be made
                    if (!String.IsNullOrEmpty(SettingsHelper.LoadSetting("wbonsiteexportfileoutputfolder", dc)) && job.WeighbridgeJobId != null)
                    {                        
                        // Both the outlet list and the job's outlet code are compared in lower
                        // case with spaces removed. For example, the setting "AB1, Cd2" becomes
                        // ["ab1","cd2"], so an outlet code "CD2" matches. If either the list or
                        // the outlet code is empty, the file is created for any outlet.
                        var exportOutlets = SettingsHelper.LoadSetting("wbonsiteexportfileoutlets", dc);
                        var jobOutletCode = GetOutletCodeFromWeighbridgeJobId((long)job.WeighbridgeJobId, dc);

                        if (!String.IsNullOrEmpty(exportOutlets) && !String.IsNullOrEmpty(jobOutletCode))
                        {
                            var outlets = exportOutlets.ToLower().Replace(" ", "").Split(',');
                            if (outlets.Contains(jobOutletCode.ToLower()))
                            {
                                CreateOnSiteFile = true;
                            }
                        }
                        else
                        {
                            CreateOnSiteFile = true;
                        }


                    }

                }
                else
                {
                    // Writing the reused item's id back into the parameter object makes every
                    // later check of WeighbridgeJobItemId treat this call as an update. This
                    // prevents a second insert and enables the price-change log and contract
                    // adjustments.
                    param.WeighbridgeJobItemId = job.Id;
                }
            }

            // Both paths, new and existing, continue from here. The plain id fields below are
            // copied directly from the request, so a null in the request clears the stored value.
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;

            job.ProductId = param.ProductId;
            job.EWCCodeId = param.EwcCodeId;
            job.UnitId = param.UnitId;
            job.ContainerId = param.ContainerId;
            job.PenId = param.PenId;

            job.SlumpId = param.SlumpId;
            // The batch book reference is regenerated only when both slump and product are
            // present. Otherwise the stored reference is kept.
            if (job.SlumpId != null && param.ProductId != null)
            {
                job.BatchBookRef = GenerateRMCBatchBookRef(job.SlumpId.Value, param.ProductId.Value, dc);
            }

            job.LoadingPointId = param.LoadingPointId;
            job.QtyUnits = param.Quantity;

            job.RequestedQty = param.RequestedQuantity;

            job.VehicleLoadPositionId = param.VehicleLoadPositionId;

            job.BayId = param.BayId;

            //Weighbridge devices

            if (!String.IsNullOrEmpty(param.WeighbridgeDeviceId))
            {
                job.WeighbridgeDeviceId = Convert.ToInt32(param.WeighbridgeDeviceId);
            }

            // These are snapshots taken before any weight is overwritten. The manual-weight email
            // compares them with the new values, and the contract adjustment uses the previous net
            // weight.
            decimal? previousNettWeight = job.NettWeight;
            var previousGrossWeight = job.GrossWeight;
            var previousLowerGrossType = GetWeightInputType(job.GrossWeightType);
            var previousTareWeight = job.TareWeight;
            var previousLowerTareType = GetWeightInputType(job.TareWeightType);
            // An empty tare file weight becomes null, so the file date can never be used for that
            // tare.
            int? tareWeightFileWeight = String.IsNullOrEmpty(param.TareWeightFileWeight) ? (int?)null : Convert.ToInt32(param.TareWeightFileWeight);

            //Used to create the withcode for a waste analyser ticket (if required)
            var withCode = param.GenerateWasteAnalysisTicket == true ? SettingsHelper.LoadSetting("wbwasteanalysermode", dc) : "";

            //If the Job Item WB job state is not closed and if has it got a vehicle selected/ no skip selected(for the mutual uncollect)
            //Then populate it's weights with the gross/tare fields of the weighments.
            //The vehicle/skip will have already been overridden/selected/validated from the backing view models.
            if (job.WeighbridgeJob == null || (job.WeighbridgeJob != null && job.WeighbridgeJob.Status != 1))
            {
                // Inbound weighings treat Value1 as gross and Value2 as tare. Other directions
                // swap them, and the input types and tally numbers are swapped to match. withCode
                // holds the waste analyser mode only when the request asks for a ticket, and is
                // empty otherwise.
                if (param.Direction == Direction.In)
                {
                    // The gross weight is rewritten only when it differs from the stored value.
                    // Re-sending the same weight keeps the original time, user, type and tally
                    // number.
                    if (!String.IsNullOrEmpty(param.Value1) && job.GrossWeight != Convert.ToInt32(param.Value1))
                    {
                        job.GrossWeight = Convert.ToInt32(param.Value1);
                        job.GrossWeightDateTime = DateTime.Now;
                        job.GrossWeightType = Convert.ToChar(param.InputTypeValue1);
                        job.GrossWeightUser = user;
                        job.GrossWeighbridgeTallyNo = param.WeighbridgeTallyNo1;

                        // A ticket is requested only for a new item (Id is still 0 before insert)
                        // or for a job built from a round template. Mode "1" targets the waste
                        // analyser and mode "2" targets the banksman device. Any other mode does
                        // nothing.
                        if (param.GenerateWasteAnalysisTicket && (job.Id == 0 || job.WeighbridgeJob.RoundTemplateId != null))
                        {
                            switch (withCode)
                            {
                                case "1":
                                    GenerateAndSendWasteAnalyserTicket = true;
                                    break;

                                case "2":
                                    GenerateAndSendWasteAnalyserTicketToAndroidBanksman = true;
                                    break;

                                default:
                                case "0":
                                case "":
                                    //Do nothing
                                    break;
                            }
                        }
                    }

                    if (!String.IsNullOrEmpty(param.Value2))
                    {
                        var tareWeight = Convert.ToInt32(param.Value2);

                        if (job.TareWeight != tareWeight)
                        {
                            job.TareWeight = tareWeight;

                            // The tare date comes from the tare file only when the file weight
                            // equals the new tare. For example, a file weight of 7400 with Value2
                            // "7400" uses the file date, while Value2 "7450" uses the current
                            // time.
                            if (!String.IsNullOrEmpty(param.TareWeightFileDate) && tareWeightFileWeight != null && tareWeightFileWeight == tareWeight)
                            {
                                job.TareWeightDateTime = Convert.ToDateTime(param.TareWeightFileDate);
                            }
                            else
                            {
                                job.TareWeightDateTime = DateTime.Now;
                            }


                            job.TareWeightType = Convert.ToChar(param.InputTypeValue2);
                            job.TareWeightUser = (user);
                            job.TareWeighbridgeTallyNo = param.WeighbridgeTallyNo2;
                        }
                    }

                }
                else
                {
                    // This is the mirror of the inbound branch: Value2 is gross and Value1 is
                    // tare. No waste analyser ticket is flagged here.
                    if (!String.IsNullOrEmpty(param.Value2) && job.GrossWeight != Convert.ToInt32(param.Value2))
                    {
                        job.GrossWeight = Convert.ToInt32(param.Value2);
                        job.GrossWeightDateTime = DateTime.Now;
                        job.GrossWeightType = Convert.ToChar(param.InputTypeValue2);
                        job.GrossWeightUser = user;
                        job.GrossWeighbridgeTallyNo = param.WeighbridgeTallyNo2;
                    }

                    if (!String.IsNullOrEmpty(param.Value1))
                    {
                        var tareWeight = Convert.ToInt32(param.Value1);

                        if (job.TareWeight != tareWeight)
                        {
                            job.TareWeight = tareWeight;

                            if (!String.IsNullOrEmpty(param.TareWeightFileDate) && tareWeightFileWeight != null && tareWeightFileWeight == tareWeight)
                            {
                                job.TareWeightDateTime = Convert.ToDateTime(param.TareWeightFileDate);
                            }
                            else
                            {
                                job.TareWeightDateTime = DateTime.Now;
                            }

                            job.TareWeightType = Convert.ToChar(param.InputTypeValue1);
                            job.TareWeightUser = (user);
                            job.TareWeighbridgeTallyNo = param.WeighbridgeTallyNo1;
                        }
                    }
                }
            }


            // The parent job is read using the job id from the request, not through the item's
            // navigation property.
            var m = dc.WeighbridgeJobs.FirstOrDefault(x => x.Id == param.WeighbridgeJobId);

            if (m != null)
            {
                // The email is raised when there is a gross weight at an outlet whose activity
                // code is W or I, or when both gross and tare are present. It receives the old and
                // new weights with their input types, so the helper can compare the two.
                if(job.GrossWeight != null && m.Outlet != null && m.Outlet.ActivityCode != null && (m.Outlet.ActivityCode.Code.Trim() == "W" || m.Outlet.ActivityCode.Code.Trim() == "I") ||
                   (job.GrossWeight != null && job.TareWeight != null ))
                {
                    var Product = "";

                    if (param.ProductId != null)
                    {
                        Product = ProductHelper.GetProductDescriptionFromId((int)param.ProductId, dc);
                    }

                    SendManualOverrideWeightEmail(new ManualWeightDetail((m.Account != null ? m.Account.AccountNo : ""), 
                                                                         (m.Account != null ? m.Account.Name : ""), 
                                                                         (m.VehicleId != null?m.Vehicle.Registration : ""),
                                                                         m.TicketNo, 
                                                                         Product, 
                                                                         previousGrossWeight,
                                                                         previousLowerGrossType,
                                                                         job.GrossWeight, 
                                                                         GetWeightInputType(job.GrossWeightType),
                                                                         previousTareWeight,
                                                                         previousLowerTareType,
                                                                         job.TareWeight, 
                                                                         GetWeightInputType(job.TareWeightType), m),
                                                                         user,
                                                                         dc);
                }

				// ----------------------------------------
				// Check whether the batch book ref needs to be updates for RMC
				// This can be updated after the job has been booked with the slump in/out set in the RoboticsRMC app
				// ----------------------------------------

				if (m.RMCJobId != null && String.IsNullOrEmpty(job.BatchBookRef))
				{
					UpdateRMCBatchBookReference(m.RMCJobId.Value, job.BatchBookRef, dc);
				}

			}

			// Unlike the weights above, the net weight is always overwritten: empty input clears
			// it.
			if (!String.IsNullOrEmpty(param.NetWeight))
            {
                job.NettWeight = Convert.ToInt32(param.NetWeight);
            }
            else
            {
                job.NettWeight = null; //this is a work around for recyclers tha may clear the net weight.
            }

            // A price change is logged only on the update path, using currency formatting. For
            // example, 12.5 becoming 13 is logged in the form "{0:C}" for each value. Empty input
            // clears the unit price.
            var previousPrice = job.UnitPrice;
            if (!String.IsNullOrEmpty(param.PPU))
            {
                job.UnitPrice = Convert.ToDecimal(param.PPU);
            }
            else
            {
                job.UnitPrice = null;
            }
            if (job.UnitPrice != previousPrice && param.WeighbridgeJobItemId != null)
            {
                LoggedDataHelper.Log(LogAction.Update, String.Format("Weighbridge Job Item {0} ppu Changed from {1} to {2} TicketNo: {3}", job.Product != null ? job.Product.Code : "", String.Format("{0:C}", previousPrice), String.Format("{0:C}", job.UnitPrice), job.WeighbridgeJob.TicketNo), job.WeighbridgeJob.AccountId, job.WeighbridgeJob.AddressId, job.Id.ToString(), LogType.WeighbridgeJobItem, dc, true);
            }

            // A price id of "0" is treated as no id. Unlike the unit price, PriceId and PriceLevel
            // keep their stored values when the input is empty.
            if (!String.IsNullOrEmpty(param.PPUPriceId) && param.PPUPriceId != "0")
            {
                job.PriceId = Convert.ToInt32(param.PPUPriceId);
            }

            if (!String.IsNullOrEmpty(param.PPUPriceLevel))
            {
                job.PriceLevel = Convert.ToInt32(param.PPUPriceLevel);
            }

            if (!String.IsNullOrEmpty(param.ProductPrice))
            {
                job.ProductPrice = Convert.ToDecimal(param.ProductPrice);
            }
            else
            {
                job.ProductPrice = null;
            }

            job.ProductPriceBuyOrSell = param.ProductPriceBuyOrSell.ToDefaultedChar('S');

            
            // Haulage values use TryParse. Text that does not parse stores 0 instead of throwing,
            // while empty input stores null.
            decimal decTemp;
            if (!String.IsNullOrEmpty(param.HaulBuyUnit))
            {
                decTemp = 0;
                Decimal.TryParse(param.HaulBuyUnit, out decTemp);
                job.HaulUnitCost = decTemp;
            }
            else
            {
                job.HaulUnitCost = null;
            }

            if (!String.IsNullOrEmpty(param.HaulBuy))
            {
                decTemp = 0;
                Decimal.TryParse(param.HaulBuy, out decTemp);
                job.HaulCost = decTemp;                
            }
            else
            {
                job.HaulCost = null;
            }
            

            if (!String.IsNullOrEmpty(param.HaulSellUnit))
            {
                decTemp = 0;
                Decimal.TryParse(param.HaulSellUnit, out decTemp);
                job.HaulUnitSell = decTemp;                
            }
            else
            {
                job.HaulUnitSell = null;
            }

            if (!String.IsNullOrEmpty(param.HaulSell))
            {
                decTemp = 0;
                Decimal.TryParse(param.HaulSell, out decTemp);
                job.HaulSell = decTemp;
            }
            else
            {
                job.HaulSell = null;
            }

            job.HaulagePartLoadFromPrice = param.HaulagePartLoadFromPrice;

            // Any non-empty value sets the modified flag. Nothing in this method ever clears it.
            if (!String.IsNullOrEmpty(param.PPUModified))
            {
                job.PricePerUnitModifiedAtWeighbridge = true;
            }

            // Tax, net total, min, max and original price follow the same rule: parse when
            // present, clear when empty.
            if (!String.IsNullOrEmpty(param.Tax))
            {
                job.Tax = Convert.ToDecimal(param.Tax);
            }
            else
            {
                job.Tax = null;
            }

            if (!String.IsNullOrEmpty(param.PaymentNet))
            {
                job.NettTotal = Convert.ToDecimal(param.PaymentNet);
            }
            else
            {
                job.NettTotal = null;
            }

            if (!String.IsNullOrEmpty(param.MinPrice))
            {
                job.MinPrice = Convert.ToDecimal(param.MinPrice);
            }
            else
            {
                job.MinPrice = null;
            }

            if (!String.IsNullOrEmpty(param.MaxPrice))
            {
                job.MaxPrice = Convert.ToDecimal(param.MaxPrice);
            }
            else
            {
                job.MaxPrice = null;
            }

            if(!String.IsNullOrEmpty(param.OriginalPrice))
            {
                job.OriginalUnitPrice = Convert.ToDecimal(param.OriginalPrice);
            }
            else
            {
                job.OriginalUnitPrice = null;
            }

            job.FlatRate = param.FlatRate;
            job.PriceBandingId = param.PriceBandingId;


            //Manage the contract qty balance stock

            //If the job item already exists
            if (param.WeighbridgeJobItemId != null)
            {
                //If the contract value has been changed or removed
                if ((job.WeighbridgeContractId != null) && (String.IsNullOrEmpty(param.ContractNo) || param.ContractNo != job.WeighbridgeContractId.ToString()) && previousNettWeight != null)
                {
                    //The existing contract value needs to be re-allocated excess qty by the value of the previous weighbridge net weight
                    NonFerrousHelper.AdjustSuppliedQtyFromContract((int)job.WeighbridgeContractId, previousNettWeight.Value, false, (long)param.WeighbridgeJobItemId, user, dc);
                }

                //If the contract has been set and the weightment net value has been changed to a higher value than the previous value
                // - a the new contract has been selected by the weighbridge user
                // - b the contract has not been changed and the net value has been changed to a higher value and the job is configured to change the contract status to hold
                if ((!String.IsNullOrEmpty(param.ContractNo) && job.NettWeight != null && (job.WeighbridgeContractId == null || (job.WeighbridgeContractId != null && param.ContractNo != job.WeighbridgeContractId.ToString())) && param.ContractNo != null))
                {
                    //deduct the contract value by the new weighbridge net weight value
                    NonFerrousHelper.AdjustSuppliedQtyFromContract(Convert.ToInt32(param.ContractNo), (decimal)job.NettWeight.Value, true, (long)param.WeighbridgeJobItemId, user, dc);
                }
            }

            // The contract id is overwritten only after the adjustments above have compared the
            // request against the old contract id. Moving this assignment earlier would make those
            // comparisons see the new value.
            if (!String.IsNullOrEmpty(param.ContractNo))
            {
                job.WeighbridgeContractId = Convert.ToInt32(param.ContractNo);
            }
            else
            {
                job.WeighbridgeContractId = null;
            }


            // Only new items are inserted. The SubmitChanges that follows assigns job.Id, which
            // the logs and all later lookups use.
            if (param.WeighbridgeJobItemId == null)
            {
                dc.WeighbridgeJobItems.InsertOnSubmit(job);
            }

            //Write the job item changes into the database
            dc.SubmitChanges();

            // The log action follows the request's item id, so a reused matching item is logged as
            // an update.
            if (param.WeighbridgeJobItemId != null)
            {
                LoggedDataHelper.Log(LogAction.Update, "Weighbridge Job Item Updated TicketNo: " + job.WeighbridgeJob.TicketNo, job.WeighbridgeJob.AccountId, job.WeighbridgeJob.AddressId, job.Id.ToString(), LogType.WeighbridgeJobItem, dc, true);
            }
            else
            {
                LoggedDataHelper.Log(LogAction.Create, "Weighbridge Job Item Created TicketNo: " + job.WeighbridgeJob.TicketNo, job.WeighbridgeJob.AccountId, job.WeighbridgeJob.AddressId, job.Id.ToString(), LogType.WeighbridgeJobItem, dc, true);
            }

            //Calculate the total and vat fields from the weighbridge job item
            if (job.NettTotal != null)
            {
                //only apply vat code from the materialjobitem if it is a materials weighment
                string VatCodeForWB = (job.MaterialJobItemId != null && job.MaterialJobItem.VatCodeId != null) ? job.MaterialJobItem.VATCode.Code : "";
                // A material weighment takes its VAT code from the material job item. Otherwise
                // the code comes from the exemption checker, using the job's address and the
                // product.
                if(String.IsNullOrEmpty(VatCodeForWB))
                {
                    VatCodeForWB = VATCodeHelper.VatCodeExemptChecker(job.WeighbridgeJob.Address, job.Product, null);
                }

                // The rate is looked up for today's date, not for the weighing date.
                var VatRate = FinanceHelper.GetVatRate(null, VatCodeForWB, DateTime.Now.Date, dc);


                // For a positive rate, for example NettTotal 250 and rate 20, VAT is round(250 /
                // 100 * 20, 2) = 50 and Total is 300. A zero or negative rate gives Total equal to
                // net and VAT 0.
                if (VatRate > 0)
                {
                    job.VatTotal = Math.Round( Convert.ToDecimal(((job.NettTotal / weightConversionFactor) * VatRate)),2);
                    job.Total = job.NettTotal + job.VatTotal;
                    dc.SubmitChanges();
                }
                else
                {
                    job.Total = job.NettTotal;
                    job.VatTotal = 0;
                    dc.SubmitChanges();
                }
            }

            
            // The material job item mirrors the weighbridge totals. These values reach the
            // database with the next submit.
            if (job.MaterialJobItem != null)
            {
                job.VehicleLoadPosition = job.MaterialJobItem.VehicleLoadPosition;
                job.MaterialJobItem.Nett = job.NettTotal;
                job.MaterialJobItem.Vatt = job.VatTotal;
                job.MaterialJobItem.Total = job.Total;
            }

            //Sets the tare weight for the job
            job.WeighbridgeJob.TareWeight = dc.WeighbridgeJobItems.Where(a => !a.Deleted && a.WeighbridgeJobId == job.WeighbridgeJobId && a.GrossWeight != null).OrderByDescending(a => a.GrossWeight).Select(a => a.GrossWeight).FirstOrDefault();
            // The job's TareWeight is set above to the largest gross weight among its live items
            // that have one. The query runs against the database, so it depends on this item
            // having already been submitted.
            dc.SubmitChanges();

            //Save the tare weight as default for the vehicle
            CalculateWeighbirdgeJobTotal((long)job.WeighbridgeJobId, dc);
            var inputType = param.InputTypeValue1;

            if(job.WeighbridgeJob.Outlet != null && job.WeighbridgeJob.Outlet.ActivityCode != null && !string.IsNullOrWhiteSpace(job.WeighbridgeJob.Outlet.ActivityCode.Code) &&
               (job.WeighbridgeJob.Outlet.ActivityCode.Code.Trim() == "W" || job.WeighbridgeJob.Outlet.ActivityCode.Code.Trim() == "I"))
            {
                inputType = param.InputTypeValue2;
            }

            // The tare is stored for the vehicle unless the wbdontsavetare setting is true. It is
            // also skipped for manual or load input and when no vehicle record is linked.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdontsavetare", dc), defaultValue: false) == false &&
               job.TareWeight != null && inputType != WeightInputType.Manual && inputType != WeightInputType.Load && job.WeighbridgeJob.Vehicle != null)
            {
                //Needs to use the lower (closest to zero) value.
                var tareWeight = dc.WeighbridgeJobItems.Where(a => !a.Deleted && a.WeighbridgeJobId == job.WeighbridgeJobId && a.TareWeight != null).OrderBy(a => a.TareWeight).Select(a => a.TareWeight).FirstOrDefault();
                
                // The stored tare is the smallest tare among the job's live items, together with
                // this item's tally number and the request's container.
                if (tareWeight != null)
                {
                    TareWeightHelper.SaveTareWeight((int)tareWeight, (int)job.WeighbridgeJob.VehicleId, param.ContainerId, user, inputType, job.TareWeighbridgeTallyNo, dc);
                }
            }

            // The warning is raised at most once per item: after NetWeightWarningFlagged has a
            // value, later calls skip this block. The product used for the limit is looked up with
            // the item's ContainerId.
            if (job.ContainerId != null && job.NetWeightWarningFlagged == null && job.NettWeight != null)
            {
                var Product = ProductHelper.GetProductFromId((int)job.ContainerId, dc);

                if (Product != null && Product.WeighbridgeNetWeightWarningLevel != null &&
                    Product.WeighbridgeNetWeightWarningLevel < job.NettWeight)
                {
                    job.NetWeightWarningFlagged = DateTime.Now;

                    //Email an alert?
                    var emailTo = SettingsHelper.LoadSetting("wbnetweightwarningemailto", user, dc);
                    if (!String.IsNullOrEmpty(emailTo))
                    {
                        var emailSubject = String.Format("Ticket {0} has raised a weighbridge over weight", job.WeighbridgeJob.TicketNo);

                        // When the job has no address line, the skip order's delivery address is
                        // used. The material order's delivery address replaces it when both exist.
                        var WJAddress = job.WeighbridgeJob.Address1 + "<br/>" + job.WeighbridgeJob.Address2 + "<br/>" + job.WeighbridgeJob.Postcode;

                        if (job.WeighbridgeJob.Address1 == null && job.WeighbridgeJob.SkipJob != null)
                        {
                            //takes care of special circumstances where it is an uncollect so has no address details.
                            WJAddress = job.WeighbridgeJob.SkipJob.SkipOrder.DeliveryAddressName + "<br/>" + job.WeighbridgeJob.SkipJob.SkipOrder.DeliveryAddressLine1
                                + "<br/>" + job.WeighbridgeJob.SkipJob.SkipOrder.DeliveryAddressLine2
                                + "<br/>" + job.WeighbridgeJob.SkipJob.SkipOrder.DeliveryAddressPostcode;
                        }

                       

                        if (job.WeighbridgeJob.Address1 == null && job.WeighbridgeJob.MaterialJob != null)
                        {
                            WJAddress = job.WeighbridgeJob.MaterialJob.MaterialOrder.DeliveryAddressName + "<br/>" + job.WeighbridgeJob.MaterialJob.MaterialOrder.DeliveryAddressLine1
                                + "<br/>" + job.WeighbridgeJob.MaterialJob.MaterialOrder.DeliveryAddressLine2
                                + "<br/>" + job.WeighbridgeJob.MaterialJob.MaterialOrder.DeliveryAddressPostcode;
                        }

                        var emailBody = String.Format("NetWeight {0}<br/>Product {1}<br/>Product Weight Limit {2}<br/><br/>Address<br/>{3}", job.NettWeight, Product.Code, Product.WeighbridgeNetWeightWarningLevel, WJAddress);

                        var mailParams = new MailHelper.EmailParameters
                        {
                            Type = EmailType.Alert,
                            User = user,
                            ToAddressString = emailTo,
                            MailMessage = new MailMessage
                            {
                                Subject = emailSubject,
                                Body = emailBody,
                                Priority = MailPriority.Normal
                            }
                        };

                        // The email is sent under the company code for the job. The recipient list
                        // is then stored on the item and submitted.
                        MailHelper.SendMail(mailParams, GetCompanyCodeForJob(job.WeighbridgeJob, dc), dc);

                        job.NetWeightWarningEmailed = emailTo;
                        dc.SubmitChanges();
                    }
                }
            }

            // This applies only to material collections whose rebate is not hidden. A scheduled
            // vehicle that is mobile gets only the weighbridge data. Without a schedule, the job's
            // vehicle or its override registration is checked, and the material job is sent before
            // its weighbridge data.
            if (param.Type == OperationJobType.MaterialCollect &&
                job.MaterialJobItem != null &&
                job.MaterialJobItem.RebateHidden == false)
            {
                if (job.MaterialJobItem.MaterialJob.VehicleSchedule != null)
                {
                    if (job.MaterialJobItem.MaterialJob.VehicleSchedule.Vehicle != null)
                    {
                        if (job.MaterialJobItem.MaterialJob.VehicleSchedule.Vehicle.IsMobile)
                        {
                            ExternalMaterialJobHelper.SendWeighbridgeData(job.MaterialJobItem.MaterialJob, m, job, user, dc, mc);
                        }
                    }
                }
                else if(job.MaterialJobItem != null && job.MaterialJobItem.MaterialJobId != null)
                {
                    if(job.WeighbridgeJob.Vehicle != null)
                    {
                        if (job.WeighbridgeJob.Vehicle.IsMobile)
                        {
                            var mjNo = (long)job.MaterialJobItem.MaterialJobId;

                            ExternalMaterialJobHelper.SendJob(mjNo, user, dc, mc);

                            ExternalMaterialJobHelper.SendWeighbridgeData(job.MaterialJobItem.MaterialJob, m, job, user, dc, mc);
                        }
                    }
                    else if (!String.IsNullOrEmpty(job.WeighbridgeJob.VehicleOverride))
                    {
                        if (VehicleHelper.IsVehicleMobile(job.WeighbridgeJob.VehicleOverride, dc))
                        {
                            var mjNo = (long)job.MaterialJobItem.MaterialJobId;

                            ExternalMaterialJobHelper.SendJob(mjNo, user, dc, mc);

                            ExternalMaterialJobHelper.SendWeighbridgeData(job.MaterialJobItem.MaterialJob, m, job, user, dc, mc);
                        }
                    }
                }
            }

            

            // The flag is set only in the inbound gross branch, and only when mode "1" applies to
            // a new or round-template item.
            if (GenerateAndSendWasteAnalyserTicket == true)
            {
                ExternalWasteAanalyzer.SendTicket((long)job.WeighbridgeJobId, user, dc);
            }

            // The banksman ticket goes out either when the flag was set and the account is not
            // excluded, or whenever mode "2" applies to a load-analysis job, whether or not the
            // flag is set.
            if (
                (GenerateAndSendWasteAnalyserTicketToAndroidBanksman == true && job.WeighbridgeJob != null && job.WeighbridgeJob.Account != null && job.WeighbridgeJob.Account.ExcludeFromBanksmanWasteAnalysis == false) ||
                (withCode == "2" && job.WeighbridgeJob.WeighbridgeJobType == (int)WeighbridgeJobType.LoadAnalysis)
            )
            {
                SendAWasteAnalyserTicketToAndroidBanksman(job.WeighbridgeJob, job.WeighbridgeDeviceId, user, dc, mc);
            }

            if (CreateOnSiteFile == true)
            {
                // A missing job id is passed as 0.
                GenerateOnSiteFile(job.WeighbridgeJobId ?? 0, dc);
            }

            //Rebate Hide/Show from Weighbridge
            if (job.MaterialJobItemId != null && job.QtyUnits != null)
            {
                //Find the original material job item rebate
                var result = FenbeNia.Finance.RebateHelper.Get_Weighbridge_MaterialJobRebateItemId(job.Id, dc);

                // The lookup gives the rebate's material job item and the weighbridge item that
                // carries it. Nothing happens when either is not found.
                if (result != null)
                {
                    var m_matjobitem = dc.MaterialJobItems.FirstOrDefault(x => x.Id == result.MaterialJobItemId);

                    if (m_matjobitem != null)
                    {

                        // Value1, Value2 and NetWeight are empty. As a result the nested call
                        // leaves the rebate item's gross and tare unchanged, but clears its net
                        // weight, and it is re-priced from the values below.
                        var newParams = new UpdateJobItemParams
                        {
                            Type = param.Type,
                            JobItemId = m_matjobitem.Id.ToString(),
                            WeighbridgeJobItemId = result.WeighbridgeJobItemId,
                            WeighbridgeJobId = job.WeighbridgeJobId.Value,
                            ProductId = m_matjobitem.ProductId,
                            PenId = m_matjobitem.PenId,
                            EwcCodeId = m_matjobitem.EWCCodeId,
                            UnitId = m_matjobitem.UnitId,
                            RequestedQuantity = m_matjobitem.Qty,
                            VehicleLoadPositionId = m_matjobitem.VehicleLoadPositionId,
                            Value1 = "",
                            Value2 = "",
                            NetWeight = "",
                            PPU = m_matjobitem.UnitPrice != null ? m_matjobitem.UnitPrice.ToString() : "",
                            ProductPrice = m_matjobitem.ProductPrice != null ? m_matjobitem.ProductPrice.ToString() : "",
                            ProductPriceBuyOrSell = m_matjobitem.ProductPriceBuyOrSell.ToDefaultedString("S"),
                            PPUPriceId = "",
                            PPUPriceLevel = "",
                            PPUModified = "",
                            Tax = "",
                            PaymentNet = "",
                            Quantity = param.Quantity
                        };

                        var priceParams = new List<MaterialPriceHelper.InputParamters>();

                        // Pricing uses today's date and this request's quantity, with 0 when the
                        // quantity is null. Account details are added only when the job has an
                        // account.
                        var pp = new MaterialPriceHelper.InputParamters
                        {
                            Quantity = param.Quantity ?? 0,
                            MaterialJobId = m_matjobitem.MaterialJobId,
                            MaterialOrderItemId = m_matjobitem.MaterialOrderItemId,
                            PriceLookupParams =
                            {
                                Date = DateTime.Today
                            }
                        };

                        if (job.WeighbridgeJob.Account != null)
                        {
                            pp.PriceLookupParams.AccountId = job.WeighbridgeJob.Account.Id;
                            pp.PriceLookupParams.PriceGroupId = job.WeighbridgeJob.Account.PriceGroupId;
                            pp.CashSale = job.WeighbridgeJob.Account.CashSalesAc;
                        }

                        pp.PriceLookupParams.AddressId = job.WeighbridgeJob.AddressId;
                        pp.PriceLookupParams.OutletId = job.WeighbridgeJob.OutletId;
                        pp.PriceLookupParams.ProductId = m_matjobitem.ProductId;
                        pp.PriceLookupParams.UnitId = m_matjobitem.UnitId;
                        pp.PriceLookupParams.ZoneId = job.WeighbridgeJob.ZoneId;
                        pp.PriceLookupParams.SupplierId = job.WeighbridgeJob.HualierId;
                        pp.PriceLookupParams.HaulierId = job.WeighbridgeJob.HualierId;
                        pp.PriceLookupParams.HaulierCode = job.WeighbridgeJob.HaulierRef;

                        priceParams.Add(pp);

                        var prices = MaterialPriceHelper.GetMaterialPrices(priceParams, dc);

                        if (prices != null)
                        {
                            // Only the first price item is used. Its values overwrite the unit
                            // price, net, tax and product price copied from the material item.
                            if (prices.PriceItems.Count > 0)
                            {
                                newParams.PPU = prices.PriceItems[0].UnitPrice.ToString("F2");
                                newParams.PaymentNet = prices.PriceItems[0].Net.Value.ToString("F2");
                                newParams.Tax = prices.PriceItems[0].Tax.Value.ToString("F2");
                                newParams.ProductPrice = prices.PriceItems[0].ProductPrice.ToString("F2");

                                // For unit code 'L' the haulage sell is the unit price itself.
                                // Otherwise it is unit price times quantity, for example 4.00 * 12
                                // = "48.00".
                                if (prices.PriceItems[0].HaulageSellUnitCode == 'L')
                                {
                                    newParams.HaulSell = (prices.PriceItems[0].HaulageSellUnitPrice).ToString("F2");
                                }
                                else
                                {
                                    newParams.HaulSell = (prices.PriceItems[0].HaulageSellUnitPrice * prices.PriceItems[0].Qty).ToString("F2");
                                }

                                newParams.HaulSellUnit = (prices.PriceItems[0].HaulageSellUnitPrice).ToString("F2");
                            }
                        }

                        // The nested call runs this whole method for the rebate item, including
                        // this block with its own rebate lookup, and passes on the same
                        // loading-list object.
                        CreateUpdateJobItem(newParams, user, MaybeSendingALoadingList, dc, mc);
                    }
                }

            }


            // The command is prepared only when it is still pending. The helper returns false when
            // it cannot resolve outbound locations for the item.
            if (SendCommandNowViaWeighbridgeSync && job != null && MaybeSendingALoadingList != null && MaybeSendingALoadingList.SendTheCommand == null)
            {
                //we want to send this command to external outbounds, so we need to find what outboundlocation ids we need to send via from the Material and Weighbridge Job ItemData.
                //The WBItem has access to both of these so we can send the command to both. (If we do as these would be saving outbound id's based on the locationid's selected in the hauliers dispatch page)
                int? wbJobOutboundJobLocationId; //the id for the external screen link to send the command
                int? matJobOutboundLocationId;  //the id for the external screen link to send the command
                
                if(Messaging.ZalroniaLive.Banksman.LoadingTicket_Helper.GetTheOutBoundLocationIdsForAWeighbridgeJobItem(job.Id, dc, weighbridgeJobOutboundJobLocationId: out wbJobOutboundJobLocationId, materialJobOutboundLocationId: out matJobOutboundLocationId))
                {
                    //if the ids could be found

                    MaybeSendingALoadingList.wbJobOutboundJobLocationId = wbJobOutboundJobLocationId; //this may be null, we will check for this when calling the pushnotification directly
                    // Either id may be null; the caller decides which locations to notify.
                    MaybeSendingALoadingList.matJobOutboundLocationId = matJobOutboundLocationId; //this may be null, we will check for this when calling the pushnotification directly
                    MaybeSendingALoadingList.wbj = job.WeighbridgeJob;
                    if (job.WeighbridgeJob.MaterialJobId.HasValue)
                    {
                        // The material job id is set only when the loading-list data has not
                        // already been loaded.
                        if (MaybeSendingALoadingList.DataIsLoadedAtLeast == false)
                        {
                            MaybeSendingALoadingList.SetMatJobId(job.WeighbridgeJob.MaterialJobId, dc);
                        }
                    }
                }
                else
                {
                    // Only the local parameter is cleared. The caller's object keeps whatever was
                    // attached earlier in this call, such as the job.
                    MaybeSendingALoadingList = null;
                }
            }

            // The id is the saved item's id for both new and reused items.
            return job.Id;
        }
    }
}
