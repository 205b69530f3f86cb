/*
 * Tracks usage counters, called frequency setups, for haz and material order items, and raises
 * warnings, notifications and emails when a counter reaches its reset level. A setup is created on
 * first request and linked to its order item. It is then edited through the FrequencySetDetails
 * view model, whose text fields turn newlines into </br> on save and back again on load. When a
 * weighbridge job completes, IncrementFrequencySetup adds the job's weight, or one lift, to each
 * linked enabled setup and passes the same list to CheckOverLimitFrequencySetups. That check
 * compares each level with its reset level (or the days or months elapsed, for date-based types),
 * fires the enabled alerts, and resets or carries over the level. Every change goes through the
 * ZalroniaDataContext the caller passes in, with SubmitChanges called as each step finishes.
 */
using Zalronia.DataBase;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using Zalronia.Core;

namespace FenbeNia
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own; the caller owns the data context
    /// and its lifetime, and every read and write below goes through it.
    /// </summary>
    public class FrequencySetupHelper
    {
        /// <summary>
        /// Returns the view model for an order item's setup, creating and linking an empty setup
        /// first if the item has none, so an edit screen always has a stored row behind it.
        /// </summary>
        public static FrequencySetDetails GetFrequencySetupDetails(int lookupId, HazFrequencySetupType type, string username, ZalroniaDataContext dc)
        {
            return new FrequencySetDetails(CreateOrGetFrequencySetup(lookupId, type, username, dc));
        }

        /// <summary>
        /// Finds the non-deleted order item of the given kind and returns its linked setup; when
        /// none is linked it inserts a new one and stores the link, which takes two SubmitChanges
        /// calls.
        /// </summary>
        public static FrequencySetup CreateOrGetFrequencySetup(int lookupid, HazFrequencySetupType type, string username, ZalroniaDataContext dc)
        {
            // For a type other than the two handled below, this unsaved empty instance is what the
            // caller gets back.
            FrequencySetup freqSetup = new FrequencySetup();

            if (type == HazFrequencySetupType.HazOrderItem)
            {
                // Deleted items are excluded, so a lookup id of a deleted item finds nothing here.
                HazOrderItem item = dc.HazOrderItems.Where(a => !a.Deleted && a.Id == lookupid).FirstOrDefault();

                freqSetup = item.FrequencySetup;
                if (freqSetup == null)
                {
                    // InsertNewFrequencySetup has already submitted the new row; the item is then
                    // read again and pointed at it, and the SubmitChanges below stores that link.
                    freqSetup = InsertNewFrequencySetup(username, lookupid, type, dc);
                    HazOrderItem insertedItem = dc.HazOrderItems.Where(a => !a.Deleted && a.Id == lookupid).FirstOrDefault();
                    insertedItem.FrequencySetup = freqSetup;
                    dc.SubmitChanges();
                }
            }
            else if (type == HazFrequencySetupType.MaterialOrderItem)
            {
                // Same create-or-get path as the haz branch, against material order items.
                MaterialOrderItem item = dc.MaterialOrderItems.Where(a => !a.Deleted && a.Id == lookupid).FirstOrDefault();

                freqSetup = item.FrequencySetup;
                if (freqSetup == null)
                {
                    freqSetup = InsertNewFrequencySetup(username, lookupid, type, dc);
                    MaterialOrderItem insertedItem = dc.MaterialOrderItems.Where(a => !a.Deleted && a.Id == lookupid).FirstOrDefault();
                    insertedItem.FrequencySetup = freqSetup;
                    dc.SubmitChanges();
                }
            }

            return freqSetup;
        }

        /// <summary>
        /// Inserts and submits a fresh setup at once, with the audit fields set to the given user
        /// and the current time; limits, counters and flags keep their defaults.
        /// </summary>
        public static FrequencySetup InsertNewFrequencySetup(string username, int lookupid, HazFrequencySetupType type, ZalroniaDataContext dc)
        {
            // PreviousLevelResetDateTime starts at creation, so date-based counting has a starting
            // point even before any reset.
            FrequencySetup freqSetup = new FrequencySetup
            {
                Created = DateTime.Now,
                CreatedBy = username,
                LastModified = DateTime.Now,
                LastModifiedBy = username,
                Type = (int)type,
                LookUpId = lookupid,
                PreviousLevelResetDateTime = DateTime.Now
            };

            dc.FrequencySetups.InsertOnSubmit(freqSetup);
            dc.SubmitChanges();

            return freqSetup;
        }

        /// <summary>
        /// Copies the edited values from the view model onto the setup linked to the order item
        /// named by data.Type and data.LookUpId, then returns a view model rebuilt from the stored
        /// entity.
        /// </summary>
        public static FrequencySetDetails SaveFrequencySetup(FrequencySetDetails data, string username, ZalroniaDataContext dc)
        {
            FrequencySetup freqSetup = null;
            if (data.Type == (int)HazFrequencySetupType.HazOrderItem)
            {
                // Only the linked setup is read; nothing is created here, unlike
                // CreateOrGetFrequencySetup.
                freqSetup = dc.HazOrderItems.Where(a => !a.Deleted && a.Id == data.LookUpId).Select(a => a.FrequencySetup).FirstOrDefault();
            }
            else if (data.Type == (int)HazFrequencySetupType.MaterialOrderItem)
            {
                freqSetup = dc.MaterialOrderItems.Where(a => !a.Deleted && a.Id == data.LookUpId).Select(a => a.FrequencySetup).FirstOrDefault();
            }

            // With no matching non-deleted item, no linked setup or an unhandled type, the input
            // comes back unchanged and nothing is saved.
            if (freqSetup == null)
                return data;

            freqSetup.Enabled = data.Enabled;
            freqSetup.CarryOverExcess = data.CarryOverExcess;
            freqSetup.Email = data.Email;
            // Text areas send newlines, but the stored text is used as HTML in emails, weighbridge
            // warnings and notifications, so each \n becomes </br>; SetFrequencySetDetails
            // reverses this on load.
            freqSetup.LevelReachedText = data.EmailBody.Replace("\n", "</br>");
            freqSetup.ResetLevel = data.ResetLevel;
            freqSetup.WithinPercentEmail = data.WarningEmailBody.Replace("\n", "</br>");
            freqSetup.WithinPercentValue = data.WarningLimit;
            freqSetup.EnableWarning = data.EnableWeighbridgeWarning;
            freqSetup.EnableNotification = data.EnableNotification;
            freqSetup.EnableEmail = data.EnableEmail;
            freqSetup.EnableLimitWarning = data.EnableWarningLimit;
            freqSetup.WeighbridgeWarningText = data.WeighbridgeWarningText.Replace("\n", "</br>");

            // Only a value that is a member of HazFrequencyType is applied. Changing the type
            // restarts CurrentLevel and RunningTotal at zero and the date clock at now, because
            // the old counts were in another unit; saving with the same type leaves the counters
            // untouched.
            if (Enum.IsDefined(typeof(HazFrequencyType), data.FrequencySetupType))
            {
                if (freqSetup.FrequencyType != data.FrequencySetupType)
                {
                    freqSetup.CurrentLevel = freqSetup.RunningTotal = 0;
                    freqSetup.FrequencyType = data.FrequencySetupType;
                    freqSetup.PreviousLevelResetDateTime = DateTime.Now;
                }
            }

            // The recipient list lives in a setting rather than on the setup row, and it is
            // written before the final SubmitChanges.
            SaveFrequencySetupUsers(data.Users, data.LookUpId, (HazFrequencySetupType)data.Type, dc);

            dc.SubmitChanges();

            return new FrequencySetDetails(freqSetup);
        }

        /// <summary>
        /// Stores the chosen users as one comma-joined setting whose key is the enum member name,
        /// "Frequency-" and the lookup id; HazOrderItem with lookup 42 gives
        /// "HazOrderItemFrequency-42", and users a and b give "a,b".
        /// </summary>
        private static void SaveFrequencySetupUsers(string[] users, int lookUpId, HazFrequencySetupType type, ZalroniaDataContext dc)
        {
            string key = Enum.GetName(typeof(HazFrequencySetupType), type) + "Frequency-" + lookUpId.ToString();
            string value = string.Join(",", users);
            SettingsHelper.SaveSetting(key, value, dc);
        }

        /// <summary>
        /// Increment the freq setups for this weighbridge job given that it is complete and bill.
        /// </summary>
        /// <param name="weighbridgeJob">The weighbridge job we are incrementing against.</param>
        /// <returns>Any weighbridge warnings if applicable</returns>
        public static List<string> IncrementFrequencySetup(WeighbridgeJob weighbridgeJob, string username, ZalroniaDataContext dc)
        {
            // A null job yields an empty warning list and changes nothing.
            if (weighbridgeJob != null)
            {
                WeighbridgeJobItem weighbridgeJobItem = null;
                bool isWeighbridgeJobItemKGOnly = false;
                string ticketNo = "";

                // The job's weight is usable only when the job has at most one item and that
                // item's unit code is exactly "KG"; with two or more items, or none, KiloGrams
                // setups are not incremented.
                if (weighbridgeJob.WeighbridgeJobItems.Count <= 1)
                {
                    weighbridgeJobItem = weighbridgeJob.WeighbridgeJobItems.FirstOrDefault();
                    if (weighbridgeJobItem != null && weighbridgeJobItem.UnitId != null)
                    {
                        isWeighbridgeJobItemKGOnly = weighbridgeJobItem.UnitOfSale.Code == "KG";
                    }
                }

                List<FrequencySetup> freqSetups = new List<FrequencySetup>();

                // Skip jobs take precedence: setups come from non-deleted haz job items whose
                // order item has a linked setup, and material job items are used only when there
                // is no skip job.
                if (weighbridgeJob.SkipJobId != null)
                {
                    // The ticket number is kept only for the log text below.
                    ticketNo = weighbridgeJob.SkipJob.TicketNo;

                    freqSetups = weighbridgeJob.SkipJob.HazJobItems
                        .Where(x => !x.Deleted && x.HazOrderItem != null && x.HazOrderItem.FrequencySetup != null)
                        .Select(a => a.HazOrderItem.FrequencySetup)
                        .ToList();
                }
                else if (weighbridgeJob.MaterialJobId != null)
                {
                    ticketNo = weighbridgeJob.MaterialJob.TicketNo;

                    freqSetups = weighbridgeJob.MaterialJob.MaterialJobItems
                        .Where(x => !x.Deleted && x.MaterialOrderItem != null && x.MaterialOrderItem.FrequencySetup != null)
                        .Select(a => a.MaterialOrderItem.FrequencySetup)
                        .ToList();
                }

                foreach (FrequencySetup freqSetup in freqSetups)
                {
                    // Disabled setups are skipped here but stay in the list;
                    // CheckOverLimitFrequencySetups filters them again.
                    if (freqSetup != null && freqSetup.Enabled)
                    {
                        string productCode = "";
                        // The product code appears only in log text; it comes from the first job
                        // item that points at this setup's order item.
                        if (freqSetup.Type == (int)HazFrequencySetupType.HazOrderItem)
                        {
                            productCode = weighbridgeJob.SkipJob.HazJobItems.Where(a => a.HazOrderItemId == freqSetup.LookUpId).Select(a => a.HazOrderItem.Product.Code).FirstOrDefault();
                        }
                        else if (freqSetup.Type == (int)HazFrequencySetupType.MaterialOrderItem)
                        {
                            productCode = weighbridgeJob.MaterialJob.MaterialJobItems.Where(a => a.MaterialOrderItemId == freqSetup.LookUpId).Select(a => a.Product.Code).FirstOrDefault();
                        }
                        switch ((HazFrequencyType)freqSetup.FrequencyType)
                        {
                            case HazFrequencyType.Manual:
                                break;
                            // KiloGrams adds the single item's net weight to both the current
                            // level and the running total; 350 plus 120 gives 470 for each. The
                            // limit check later lowers CurrentLevel but never touches
                            // RunningTotal.
                            case HazFrequencyType.KiloGrams:
                                {
                                    if (isWeighbridgeJobItemKGOnly)
                                    {
                                        decimal currentLevel = freqSetup.CurrentLevel ?? 0;
                                        freqSetup.CurrentLevel = currentLevel + weighbridgeJobItem.NettWeight;

                                        decimal runningTotal = (freqSetup.RunningTotal ?? 0);
                                        freqSetup.RunningTotal = runningTotal + weighbridgeJobItem.NettWeight;

                                        // Before, amount and after are logged against the job's
                                        // account, address and id, so each increase can be traced
                                        // to a ticket.
                                        LogHelper.Log(LogAction.Modify, "Ticket "+ ticketNo + ": Product "+ productCode +" current KG level increased: Before: "+ currentLevel + ". " +
                                            "Amount: "+(weighbridgeJobItem.NettWeight ?? 0) +". "+"After: "+ (freqSetup.CurrentLevel ?? 0) + ". ", weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.FrequencySetup, dc);
                                        LogHelper.Log(LogAction.Modify, "Ticket " + ticketNo + ": Product " + productCode + " running total KG level increased: Before: " + runningTotal + ". " +
                                             "Amount: " + (weighbridgeJobItem.NettWeight ?? 0) + ". " + "After: " + (freqSetup.RunningTotal ?? 0) + ". ", weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.FrequencySetup, dc);

                                        // Each increment and its two log entries are submitted as
                                        // soon as they are made.
                                        dc.SubmitChanges();
                                    }
                                }
                                break;
                            // NewLift counts jobs: each completed job adds 1 to both counters,
                            // whatever was weighed.
                            case HazFrequencyType.NewLift:
                                decimal levelBefore = freqSetup.CurrentLevel ?? 0;
                                freqSetup.CurrentLevel = levelBefore + 1;

                                decimal runningTotalBefore = (freqSetup.RunningTotal ?? 0);
                                freqSetup.RunningTotal = runningTotalBefore + 1;
                                

                                LogHelper.Log(LogAction.Modify, "Ticket " + ticketNo + ": Product " + productCode + " current QTY increased from " + levelBefore + " to "+ (freqSetup.CurrentLevel ?? 0) + ".", weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.FrequencySetup, dc);
                                LogHelper.Log(LogAction.Modify, "Ticket " + ticketNo + ": Product " + productCode + " running total QTY increased from "+ runningTotalBefore + " to " + (freqSetup.RunningTotal ?? 0) + ".", weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.FrequencySetup, dc);
                                dc.SubmitChanges();
                                break;
                            // Manual, Daily and Monthly setups are not incremented here;
                            // date-based ones are measured from PreviousLevelResetDateTime by the
                            // limit check.
                            case HazFrequencyType.Daily:
                                break;
                            case HazFrequencyType.Monthly:
                                break;
                        }
                    }
                }

                // The full list, including disabled setups, goes on to the limit check, and its
                // weighbridge warnings become this method's result.
                return CheckOverLimitFrequencySetups(freqSetups, weighbridgeJob, username, dc);
            }

            return new List<string>();
        }

        /// <summary>
        /// For each enabled setup with a reset level, works out whether the limit is reached and
        /// how far along it is as a percentage. It then sends the near-limit email once, and on
        /// reaching the limit it logs, alerts and resets the counter. It returns the weighbridge
        /// warning texts for setups with EnableWarning set; a null list gives an empty one.
        /// </summary>
        public static List<string> CheckOverLimitFrequencySetups(List<FrequencySetup> freqSetups, WeighbridgeJob weighbridgeJob, string username, ZalroniaDataContext dc)
        {
            int percentToStr = 100;
            List<string> weighbridgeWarnings = new List<string>();

            if (freqSetups != null)
            {
                foreach (FrequencySetup freqSetup in freqSetups)
                {
                    bool isOver = false;
                    decimal percent = 0;
                    // Setups without a reset level are skipped completely, with no percentage,
                    // alert or save.
                    if (freqSetup != null && freqSetup.Enabled && freqSetup.ResetLevel != null)
                    {

                        switch ((HazFrequencyType)freqSetup.FrequencyType)
                        {
                            case HazFrequencyType.Manual:
                                break;
                            case HazFrequencyType.KiloGrams:
                            case HazFrequencyType.NewLift:
                                // Count-based types are over once the level reaches the reset
                                // level; 1000 of 1000 kg is over at 100 percent, while 800 of 1000
                                // gives 80 percent.
                                isOver = (freqSetup.CurrentLevel ?? 0) >= freqSetup.ResetLevel && freqSetup.ResetLevel != null;
                                percent = (((freqSetup.CurrentLevel ?? 0) / freqSetup.ResetLevel) * percentToStr) ?? 0;
                                break;
                            case HazFrequencyType.Daily:
                            case HazFrequencyType.Monthly:
                                // Without a last reset date, a date-based setup stays not over at
                                // 0 percent.
                                if (freqSetup.PreviousLevelResetDateTime != null)
                                {
                                    decimal dateDifInDays = 0;
                                    if ((int)HazFrequencyType.Daily == freqSetup.FrequencyType)
                                    {
                                        // Days since the last reset, measured to today's midnight
                                        // and truncated, so a reset at noon two days ago counts as
                                        // 1 day.
                                        dateDifInDays = (int)(DateTime.Now.Date - freqSetup.PreviousLevelResetDateTime.Value).TotalDays;
                                    }
                                    else if ((int)HazFrequencyType.Monthly == freqSetup.FrequencyType)
                                    {
                                        // Months are counted by calendar month only, ignoring the
                                        // day of the month.
                                        dateDifInDays = GetMonthDifference(freqSetup.PreviousLevelResetDateTime.Value, DateTime.Now.Date);
                                    }

                                    // Date-based types use strictly greater, so with a 7-day limit
                                    // day 7 is 100 percent but not over, and day 8 is over.
                                    isOver = dateDifInDays > freqSetup.ResetLevel && freqSetup.ResetLevel != null;
                                    percent = ((dateDifInDays / freqSetup.ResetLevel) * percentToStr) ?? 0;
                                }
                                break;
                        }

                        HazJobItem hazJobItem = null;
                        MaterialJobItem materialJobItem = null;
                        FrequencySetDetails frequencySetDetails = null;
                        string ticketInfoForLog = "";

                        // The job item is chosen by this setup's Type. The view model is built
                        // before any reset below, so placeholders such as @currentlevel in the
                        // emails show the level that was reached.
                        if (freqSetup.Type == (int)HazFrequencySetupType.HazOrderItem)
                        {
                            hazJobItem = weighbridgeJob.SkipJob.HazJobItems.Where(a => a.HazOrderItemId == freqSetup.LookUpId).Select(a => a).FirstOrDefault();
                            frequencySetDetails = new FrequencySetDetails(hazJobItem);
                            ticketInfoForLog = "Skip Ticket " + hazJobItem.SkipJob.TicketNo;
                        }
                        else if (freqSetup.Type == (int)HazFrequencySetupType.MaterialOrderItem)
                        {
                            materialJobItem = weighbridgeJob.MaterialJob.MaterialJobItems.Where(a => a.MaterialOrderItemId == freqSetup.LookUpId).Select(a => a).FirstOrDefault();
                            frequencySetDetails = new FrequencySetDetails(materialJobItem);
                            ticketInfoForLog = "Material Ticket " + materialJobItem.MaterialJob.TicketNo;
                        }

                        // The near-limit email needs the warning enabled, a percent threshold, the
                        // setup not yet over and the sent flag not yet true; a threshold of 80
                        // fires at 85 percent. The flag then blocks repeats until the limit is
                        // reached and the flag is cleared.
                        if (!isOver && freqSetup.EnableLimitWarning && freqSetup.WithinPercentValue != null && freqSetup.LimitWarningEmailSent != true)
                        {
                            if (percent >= (decimal)freqSetup.WithinPercentValue)
                            {
                                LogHelper.Log(LogAction.Modify, "Ticket " + frequencySetDetails.TicketNo + ": Product " + frequencySetDetails.ProductCode + " has hit " + freqSetup.WithinPercentValue + "% frequency warning limit.", weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.FrequencySetup, dc);
                                string emailText = ConvertParamsInEmailBody(freqSetup.WithinPercentEmail, frequencySetDetails);
                                SendFrequencyEmail(username, "Frequency Within " + freqSetup.WithinPercentValue + "% of Limit - " + ticketInfoForLog, emailText, freqSetup.Email, dc);

                                freqSetup.LimitWarningEmailSent = true;
                            }
                        }


                        // On reaching the limit, the log entry, weighbridge warning, notification
                        // and email each depend only on their own enable flag, and all of them are
                        // produced before the level is changed.
                        if (isOver)
                        {
                            LogHelper.Log(LogAction.Modify, "Ticket " + frequencySetDetails.TicketNo + ": Product " + frequencySetDetails.ProductCode + " has hit its frequency limit.", weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.FrequencySetup, dc);

                            if (freqSetup.EnableWarning)
                            {
                                string weighbridgeWarning = null;
                                if (freqSetup.Type == (int)HazFrequencySetupType.HazOrderItem)
                                {
                                    weighbridgeWarning = GetWeighbridgeWarningMessage(hazJobItem, freqSetup);
                                }
                                else if (freqSetup.Type == (int)HazFrequencySetupType.MaterialOrderItem)
                                {
                                    weighbridgeWarning = GetWeighbridgeWarningMessage(materialJobItem, freqSetup);
                                }

                                // Manual setups produce no text, so they add nothing to the
                                // returned warnings.
                                if (!string.IsNullOrEmpty(weighbridgeWarning))
                                {
                                    weighbridgeWarnings.Add(weighbridgeWarning);
                                }
                            }

                            if (freqSetup.EnableNotification)
                            {
                                if (freqSetup.Type == (int)HazFrequencySetupType.HazOrderItem)
                                {
                                    CreateNotification(hazJobItem, freqSetup, username, dc);
                                }
                                else if (freqSetup.Type == (int)HazFrequencySetupType.MaterialOrderItem)
                                {
                                    CreateNotification(materialJobItem, freqSetup, username, dc);
                                }
                            }

                            if (freqSetup.EnableEmail)
                            {
                                // Send email
                                string emailText = ConvertParamsInEmailBody(freqSetup.LevelReachedText, frequencySetDetails);
                                SendFrequencyEmail(username, "Frequency Limit Reached -  " + ticketInfoForLog, emailText, freqSetup.Email, dc);
                            }

                            // Only KiloGrams with CarryOverExcess keeps the surplus, so 1200
                            // against 1000 leaves 200. Every other over-limit setup starts again
                            // at zero, and Daily and Monthly also restart their clock at now,
                            // which is what brings them back under the limit.
                            if (freqSetup.CarryOverExcess && freqSetup.FrequencyType == (int)HazFrequencyType.KiloGrams)
                            {
                                // Save back as carry over excess
                                freqSetup.CurrentLevel = freqSetup.CurrentLevel - freqSetup.ResetLevel;
                            }
                            else
                            {
                                // Reset back to zero
                                freqSetup.CurrentLevel = 0;
                                if (freqSetup.FrequencyType == (int)HazFrequencyType.Daily || freqSetup.FrequencyType == (int)HazFrequencyType.Monthly)
                                {
                                    freqSetup.PreviousLevelResetDateTime = DateTime.Now;
                                }
                            }


                            // Clearing the flag lets the near-limit email fire again in the next
                            // cycle.
                            freqSetup.LimitWarningEmailSent = false;
                        }

                        // Submitted for each checked setup whether or not anything fired, so one
                        // setup's flag and level changes are stored before the next setup is
                        // handled.
                        dc.SubmitChanges();
                    }
                }

                return weighbridgeWarnings;
            }
            
            return weighbridgeWarnings;
        }
        private static string ConvertParamsInEmailBody(string emailText, FrequencySetDetails freqSetup)
        {
            List<string> emailParameters = GetFrequencyEmailParameters();

            foreach (string s in emailParameters)
            {
                switch (s)
                {
                    case "@orderno":
                        emailText = emailText.Replace(s, freqSetup.OrderNo);
                        break;
                    case "@ticketno":
                        emailText = emailText.Replace(s, freqSetup.TicketNo);
                        break;
                    case "@productcode":
                        emailText = emailText.Replace(s, freqSetup.ProductCode);
                        break;
                    case "@productdescription":
                        emailText = emailText.Replace(s, freqSetup.ProductDescription);
                        break;
                    case "@unitcode":
                        emailText = emailText.Replace(s, freqSetup.UnitCode);
                        break;
                    case "@date":
                        emailText = emailText.Replace(s, DateTime.Now.ToShortDateString());
                        break;
                    case "@currentlevel":
                        emailText = emailText.Replace(s, freqSetup.CurrentLevel);
                        break;
                    case "@currentpercentlevel":
                        emailText = emailText.Replace(s, freqSetup.CurrentPercentLevel);
                        break;
                    case "@resetlevel":
                        emailText = emailText.Replace(s, (freqSetup.ResetLevel ?? 0).ToString());
                        break;
                }
            }

            return emailText;
        }

        /// <summary>
        /// Builds the HTML text shown at the weighbridge for a material item at its limit. Count
        /// types show the reset and current levels, and date types show the limit, the type name
        /// and the last reset day. Manual returns null, which the caller drops.
        /// </summary>
        private static string GetWeighbridgeWarningMessage(MaterialJobItem materialJobItem, FrequencySetup freqSetup)
        {
            if (freqSetup.FrequencyType == (int)HazFrequencyType.KiloGrams || freqSetup.FrequencyType == (int)HazFrequencyType.NewLift)
            {
                string warning = "Material Item '" + materialJobItem.Product.Description + "' has reached its Frequency Limit. " 
                    + "</br>Reset "
                    + Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType) + ": " + freqSetup.ResetLevel.ToString() + " Current "
                    + Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType) + ": " + freqSetup.CurrentLevel.ToString()
                    + ". Material Ticket " + materialJobItem.MaterialJob.TicketNo + ". </br></br>" + freqSetup.WeighbridgeWarningText;

                return warning;
            }
            else if (freqSetup.FrequencyType == (int)HazFrequencyType.Daily || freqSetup.FrequencyType == (int)HazFrequencyType.Monthly)
            {
                // The cast drops any fraction of the limit, so a reset level of 7.00 reads "its 7
                // Daily Frequency Limit".
                string warning = string.Format("Material Item '{0}' has reached its {1} {2} Frequency Limit. ", 
                    materialJobItem.Product.Description,
                    (int)freqSetup.ResetLevel.Value,
                    Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType)) 
                    + "</br>Last day: " + freqSetup.PreviousLevelResetDateTime.Value.ToShortDateString() + ". "
                    + "Material Ticket " + materialJobItem.MaterialJob.TicketNo + ". </br></br>" + freqSetup.WeighbridgeWarningText;

                return warning;
            }

            return null;
        }

        /// <summary>
        /// Same layout as the material overload, naming a skip ticket instead of a material ticket.
        /// </summary>
        private static string GetWeighbridgeWarningMessage(HazJobItem hazJobItem, FrequencySetup freqSetup)
        {
            // The description falls back from the job item's own text to the order item's text,
            // then to the product description, and finally to empty.
            string hazJobDescription = !string.IsNullOrEmpty(hazJobItem.ProductDescription) ? hazJobItem.ProductDescription : (hazJobItem.HazOrderItemId != null && !string.IsNullOrEmpty(hazJobItem.HazOrderItem.ProductDescription) ? hazJobItem.HazOrderItem.ProductDescription : (hazJobItem.HazOrderItem.ProductId != null ? hazJobItem.HazOrderItem.Product.Description : ""));

            if (freqSetup.FrequencyType == (int)HazFrequencyType.KiloGrams || freqSetup.FrequencyType == (int)HazFrequencyType.NewLift)
            {
                string warning = "Haz Job Item " + hazJobDescription + " has reached its Frequency Limit. "
                    + "</br>Reset " 
                    + Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType) + ": " + freqSetup.ResetLevel.ToString() + " Current "
                    + Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType) + ": " + freqSetup.CurrentLevel.ToString()
                    + ". Skip Ticket " + hazJobItem.SkipJob.TicketNo + ". </br></br>" + freqSetup.WeighbridgeWarningText;
                    
                    return warning;
            }
            else if (freqSetup.FrequencyType == (int)HazFrequencyType.Daily || freqSetup.FrequencyType == (int)HazFrequencyType.Monthly)
            {
                string warning = string.Format("Haz Job Item '{0}' has reached its {1} {2} Frequency Limit. ", 
                    hazJobDescription, 
                    (int)freqSetup.ResetLevel.Value, 
                    Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType)) 
                    + "</br>Last day: " + freqSetup.PreviousLevelResetDateTime.Value.ToShortDateString() + ". "
                    + "Skip Ticket " + hazJobItem.SkipJob.TicketNo + ". </br></br>" + freqSetup.WeighbridgeWarningText;

                return warning;
            }

            return null;
        }

        /// <summary>
        /// Sends one message of EmailType.Text per semicolon-separated entry in the setup's email
        /// list, and logs each attempt with its sent flag, failure text and time.
        /// </summary>
        private static void SendFrequencyEmail(string username, string subject, string emailBody, string emailList, ZalroniaDataContext dc)
        {
            List<string> toAddress = emailList.Split(';').ToList();

            foreach (string to in toAddress)
            {
                MailHelper.EmailParameters param = new MailHelper.EmailParameters
                {
                    Type = EmailType.Text,
                    ToAddressString = to,
                    User = username,
                    MailMessage = new MailMessage()
                    {
                        Subject = subject,
                        Body = emailBody,
                        Priority = MailPriority.Normal
                    }
                };

                var mailSendResult = MailHelper.SendMail(param, dc);
                MailHelper.LogMailSend(new MailHelper.EmailLogParameters { Email = param, Sent = mailSendResult.Sent, FailedMessage = mailSendResult.FailedMessage, SentTime = DateTime.Now }, dc);
            }
        }

        /// <summary>
        /// Posts a general notification whose HTML body names the ticket, the item and its levels,
        /// with a link to the material order when the job has one.
        /// </summary>
        private static void CreateNotification(MaterialJobItem materialJobItem, FrequencySetup freqSetup, string username, ZalroniaDataContext dc)
        {
            string freqType = Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType);

            StringBuilder s = new StringBuilder();
            s.AppendLine("<div>");
            s.AppendLine("Material Ticket: " + materialJobItem.MaterialJob.TicketNo);
            s.AppendLine("</br></br>");
            if (freqSetup.FrequencyType == (int)HazFrequencyType.KiloGrams || freqSetup.FrequencyType == (int)HazFrequencyType.NewLift)
            {
                s.AppendLine("Material Item '" + materialJobItem.Product.Description + "' is over its Frequency Limit.");
                s.AppendLine("</br></br>");
                s.AppendLine("Reset " + freqType + ": " + freqSetup.ResetLevel.ToString());
                s.AppendLine("</br></br>");
                s.AppendLine("Current " + freqType + ": " + freqSetup.CurrentLevel.ToString() + ".");
            }
            else if (freqSetup.FrequencyType == (int)HazFrequencyType.Daily || freqSetup.FrequencyType == (int)HazFrequencyType.Monthly)
            {
                s.AppendLine(string.Format("Material Item '{0}' has reached its {1} {2} Frequency Limit.", materialJobItem.Product.Description, ((int)freqSetup.ResetLevel.Value), freqType));
                s.AppendLine("</br></br>");
                s.Append("Current " + freqType + ": " + freqSetup.CurrentLevel.ToString() + ". ");
            }
            s.AppendLine("</br></br>");
            if (materialJobItem.MaterialJob.MaterialOrderId != null)
            {
                // The link is a site-relative path carrying the order id, and its text shows the
                // order number.
                s.AppendLine("<a href=\'" + String.Format("/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId={0}'>Go to Material Order {1}</a>", materialJobItem.MaterialJob.MaterialOrderId.Value.ToString(),materialJobItem.MaterialJob.MaterialOrder.OrderNo ));
            }
            s.AppendLine("</br>");
            s.AppendLine("</div>");

            // Recipients come from the comma-separated setting under "MaterialItemFrequency-" and
            // the lookup id.
            List<string> users = SettingsHelper.LoadSetting("MaterialItemFrequency-" + freqSetup.LookUpId.ToString(), dc).ConvertToList(',');
            NotificationHelper.Add(NotificationType.General, freqSetup.LookUpId.ToString(), null, "Frequency Limit Reached", s.ToString(), users, username, dc);
        }

        /// <summary>
        /// Haz counterpart of the material overload, linking to the skip order when the skip job
        /// has one.
        /// </summary>
        private static void CreateNotification(HazJobItem hazJobItem, FrequencySetup freqSetup, string username, ZalroniaDataContext dc)
        {
            string hazJobDescription = !string.IsNullOrEmpty(hazJobItem.ProductDescription) ? hazJobItem.ProductDescription : (hazJobItem.HazOrderItemId != null && !string.IsNullOrEmpty(hazJobItem.HazOrderItem.ProductDescription) ? hazJobItem.HazOrderItem.ProductDescription : (hazJobItem.HazOrderItem.ProductId != null ? hazJobItem.HazOrderItem.Product.Description : ""));
            string freqType = Enum.GetName(typeof(HazFrequencyType), freqSetup.FrequencyType);

            StringBuilder s = new StringBuilder();
            s.AppendLine("<div>");
            s.AppendLine("Skip Ticket: " + hazJobItem.SkipJob.TicketNo);
            s.AppendLine("</br></br>");
            if (freqSetup.FrequencyType == (int)HazFrequencyType.KiloGrams || freqSetup.FrequencyType == (int)HazFrequencyType.NewLift)
            {
                s.AppendLine("Haz Job Item '" + hazJobDescription + "' is over its Frequency Limit.");
                s.AppendLine("</br></br>");
                s.AppendLine("Reset " + freqType + ": " + freqSetup.ResetLevel.ToString());
                s.AppendLine("</br></br>");
                s.AppendLine("Current " + freqType + ": " + freqSetup.CurrentLevel.ToString() + ".");
            }
            else if (freqSetup.FrequencyType == (int)HazFrequencyType.Daily || freqSetup.FrequencyType == (int)HazFrequencyType.Monthly)
            {
                s.AppendLine(string.Format("Haz Job Item '{0}' has reached its {1} {2} Frequency Limit.", hazJobDescription, ((int)freqSetup.ResetLevel.Value), freqType));
                s.AppendLine("</br></br>");
                s.Append("Current " + freqType + ": " + freqSetup.CurrentLevel.ToString() + ". ");
            }
            s.AppendLine("</br></br>");
            if (hazJobItem.SkipJob.OrderId != null)
            {
                s.AppendLine("<a href=\'" + "/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId=" 
                    + hazJobItem.SkipJob.OrderId.Value.ToString() + "'>Go to Skip Order " + hazJobItem.SkipJob.SkipOrder.OrderNo + "</a>");
            }
            s.AppendLine("</br>");
            s.AppendLine("</div>");

            // Recipients come from the setting that SaveFrequencySetupUsers writes for
            // HazOrderItem setups.
            List<string> users = SettingsHelper.LoadSetting("HazOrderItemFrequency-" + freqSetup.LookUpId.ToString(), dc).ConvertToList(',');
            NotificationHelper.Add(NotificationType.General, freqSetup.LookUpId.ToString(), null, "Frequency Limit Reached", s.ToString(), users, username, dc);
        }
        /// <summary>
        /// Counts whole calendar months between two dates, ignoring days, and returns the count
        /// without sign so the argument order does not matter; the last day of one month to the
        /// first day of the next gives 1, and any day in March to any day in May gives 2.
        /// </summary>
        private static int GetMonthDifference(DateTime startDate, DateTime endDate)
        {
            int monthsApart = 12 * (startDate.Year - endDate.Year) + startDate.Month - endDate.Month;
            return Math.Abs(monthsApart);
        }

        /// <summary>
        /// Reads the Enabled flag of the first setup with this lookup id, whatever its Type; with
        /// no match, FirstOrDefault gives false.
        /// </summary>
        public static bool IsFrequencyEnabledViaLookupId(long lookupid, ZalroniaDataContext dc)
        {
            return (dc.FrequencySetups.Where(a => a.LookUpId == lookupid).Select(a => a.Enabled)).FirstOrDefault();
        }

        /// <summary>
        /// The single list of placeholder tokens: ConvertParamsInEmailBody replaces exactly these,
        /// and the comma list shows them to users. A new list is built on each call.
        /// </summary>
        public static List<string> GetFrequencyEmailParameters()
        {
            List<string> emailParameters = new List<string> { "@orderno", "@ticketno", "@productcode", "@productdescription", "@unitcode", "@date", "@currentlevel", 
                "@currentpercentlevel", "@resetlevel" };

            return emailParameters;
        }

        public static string GetFrequencyEmailParametersAsCommaList()
        {
            List<string> frequencyEmailParameters = GetFrequencyEmailParameters();
            return string.Join(", ", frequencyEmailParameters);
        }

        /// <summary>
        /// View model for editing and displaying a setup. It holds the setup's values, with levels
        /// as display-ready strings, plus the order, ticket and product details of a job item for
        /// email placeholders.
        /// </summary>
        public class FrequencySetDetails
        {
            public int Id { get; set; }
            public int LookUpId { get; set; }
            public bool Enabled { get; set; }
            public int Type { get; set; }
            /// <summary>
            /// Holds the HazFrequencyType value, while Type holds the HazFrequencySetupType value.
            /// </summary>
            public int FrequencySetupType { get; set; }
            public decimal? ResetLevel { get; set; }
            public bool CarryOverExcess { get; set; }
            public string Email { get; set; }
            public bool EnableWeighbridgeWarning { get; set; }
            public bool EnableNotification { get; set; }
            public bool EnableWarningLimit { get; set; }
            /// <summary>
            /// These are set only by SetFrequencySetDetails, as text with the type name appended.
            /// </summary>
            public string RunningTotal { get; private set; }
            public string CurrentLevel { get; private set; }
            public string CurrentPercentLevel { get; set; }
            /// <summary>
            /// Carries the chosen recipients on save; SetFrequencySetDetails does not fill it.
            /// </summary>
            public string[] Users { get; set; }
            public bool EnableEmail { get; set; }
            public string EmailBody { get; set; }
            public int? WarningLimit { get; set; }
            public string WarningEmailBody { get; set; }
            /// <summary>
            /// Text form of the last reset time, empty when there is none.
            /// </summary>
            public string PreviousLevelResetDateTime { get; set; }
            public string ParametersCommaList { get; set; }
            public string OrderNo { get; set; }
            public string TicketNo { get; set; }
            public string ProductCode { get; set; }
            public string UnitCode { get; set; }
            public string ProductDescription { get; set; }
            public string WeighbridgeWarningText { get; set; }

            /// <summary>
            /// The badges show each flag as "Y" or "N", with a matching green or red CSS class.
            /// </summary>
            public string FrequencyEnabledBadge { get { return Enabled ? "Y" : "N"; } }
            public string NotificationBadge { get { return EnableNotification ? "Y" : "N"; } }
            public string EmailBadge { get { return EnableEmail ? "Y" : "N"; } }
            public string WarningEmailBadge { get { return EnableWarningLimit ? "Y" : "N"; } }
            public string WeighbridgeWarningBadge { get { return EnableWeighbridgeWarning ? "Y" : "N"; } }
            public string FrequencyEnabledBadgeClass { get { return Enabled ? "badgeGreen" : "badgeRed"; } }
            public string NotificationBadgeClass { get { return EnableNotification ? "badgeGreen" : "badgeRed"; } }
            public string EmailBadgeClass { get { return EnableEmail ? "badgeGreen" : "badgeRed"; } }
            public string WarningEmailBadgeClass { get { return EnableWarningLimit ? "badgeGreen" : "badgeRed"; } }
            public string WeighbridgeWarningBadgeClass { get { return EnableWeighbridgeWarning ? "badgeGreen" : "badgeRed"; } }

            public FrequencySetDetails()
            {

            }

            /// <summary>
            /// Fills the setup values only when the order item has a linked setup, then always adds
            /// the order, ticket, product and unit details; a null item leaves every property at
            /// its default.
            /// </summary>
            public FrequencySetDetails(MaterialJobItem mji)
            {
                if (mji != null)
                {
                    if (mji.MaterialOrderItem.FrequencySetupId != null)
                    {
                        SetFrequencySetDetails(mji.MaterialOrderItem.FrequencySetup);
                    }

                    // An order with no number shows "0" here.
                    OrderNo = mji.MaterialJob.MaterialOrder.OrderNo.GetValueOrDefault().ToString();
                    TicketNo = mji.MaterialJob.TicketNo;
                    ProductCode = mji.ProductId == null ? "" : mji.Product.Code;
                    UnitCode = mji.UnitId == null ? "" : mji.UnitOfSale.Code;
                    ProductDescription = mji.ProductId == null ? "" : mji.Product.Description;
                }
            }

            /// <summary>
            /// Haz counterpart: setup values come from the linked order item's setup, and the order
            /// number from the skip order.
            /// </summary>
            public FrequencySetDetails(HazJobItem hji)
            {
                if (hji != null)
                {
                    if (hji.HazOrderItem.FrequencySetupId != null)
                    {
                        SetFrequencySetDetails(hji.HazOrderItem.FrequencySetup);
                    }

                    OrderNo = hji.SkipJob.SkipOrder.OrderNo;
                    TicketNo = hji.SkipJob.TicketNo;
                    ProductCode = hji.HazOrderItemId == null ? "" : hji.HazOrderItem.Product.Code;
                    // Unit code falls back to the product code when the order item has no unit,
                    // and to empty when it has no product either.
                    UnitCode = hji.HazOrderItemId == null ? "" : (hji.HazOrderItem.UnitId == null ? (hji.HazOrderItem.ProductId == null ? "" : hji.HazOrderItem.Product.Code) : hji.HazOrderItem.UnitOfSale.Code);
                    // Same description fallback as the haz weighbridge warning: job item text,
                    // then order item text, then product description, then empty.
                    ProductDescription = !string.IsNullOrEmpty(hji.ProductDescription) ? hji.ProductDescription : (hji.HazOrderItemId != null && !string.IsNullOrEmpty(hji.HazOrderItem.ProductDescription) ? hji.HazOrderItem.ProductDescription : (hji.HazOrderItem.ProductId != null ? hji.HazOrderItem.Product.Description : ""));
                }
            }

            public FrequencySetDetails(FrequencySetup frequencySetup)
            {
                SetFrequencySetDetails(frequencySetup);
            }

            /// <summary>
            /// Copies the entity into the view model: stored &lt;/br&gt; tags turn back into
            /// newlines for editing, null texts become empty, and CurrentLevel, RunningTotal and
            /// CurrentPercentLevel are rendered according to the frequency type.
            /// </summary>
            public void SetFrequencySetDetails(FrequencySetup frequencySetup)
            {
                int percentToStr = 100;

                Id = frequencySetup.Id;
                LookUpId = frequencySetup.LookUpId;
                Enabled = frequencySetup.Enabled;
                Type = frequencySetup.Type;
                FrequencySetupType = frequencySetup.FrequencyType;
                ResetLevel = frequencySetup.ResetLevel;
                CarryOverExcess = frequencySetup.CarryOverExcess;
                Email = frequencySetup.Email;
                EnableWeighbridgeWarning = frequencySetup.EnableWarning;
                EnableNotification = frequencySetup.EnableNotification;
                EnableEmail = frequencySetup.EnableEmail;
                EmailBody = string.IsNullOrEmpty(frequencySetup.LevelReachedText) ? "" : frequencySetup.LevelReachedText.Replace("</br>", "\n");
                WarningLimit = frequencySetup.WithinPercentValue;
                WarningEmailBody = string.IsNullOrEmpty(frequencySetup.WithinPercentEmail) ? "" : frequencySetup.WithinPercentEmail.Replace("</br>", "\n");
                PreviousLevelResetDateTime = frequencySetup.PreviousLevelResetDateTime != null ? frequencySetup.PreviousLevelResetDateTime.ToString() : "";
                EnableWarningLimit = frequencySetup.EnableLimitWarning;
                WeighbridgeWarningText = string.IsNullOrEmpty(frequencySetup.WeighbridgeWarningText) ? "" : frequencySetup.WeighbridgeWarningText.Replace("</br>", "\n");

                int daysApart;
                // Manual leaves the three level strings unset.
                switch ((HazFrequencyType)frequencySetup.FrequencyType)
                {
                    case HazFrequencyType.Manual:
                        break;
                    case HazFrequencyType.KiloGrams:
                    case HazFrequencyType.NewLift:
                        // A level of 350 with a limit of 1000 gives "350 KiloGrams" and a
                        // percentage of "35.00"; a null limit makes the division null, which is
                        // shown as "0.00".
                        CurrentLevel = (frequencySetup.CurrentLevel ?? 0).ToString() + " " + Enum.GetName(typeof(HazFrequencyType), frequencySetup.FrequencyType);
                        RunningTotal = (frequencySetup.RunningTotal ?? 0).ToString() + " " + Enum.GetName(typeof(HazFrequencyType), frequencySetup.FrequencyType);
                        CurrentPercentLevel = ((((frequencySetup.CurrentLevel ?? 0) / frequencySetup.ResetLevel) * percentToStr) ?? 0).ToString("N2");
                        break;
                    case HazFrequencyType.Daily:
                        // Daily counts whole days from the last reset to today's midnight, and
                        // RunningTotal is not meaningful for it.
                        daysApart = (int)(DateTime.Now.Date - frequencySetup.PreviousLevelResetDateTime.Value).TotalDays;
                        CurrentLevel = daysApart.ToString() + " " + Enum.GetName(typeof(HazFrequencyType), frequencySetup.FrequencyType);
                        RunningTotal = "N/A";
                        // daysApart is an int divided by a decimal?, so the division is decimal, not
                        // integer. 3 days of a 7-day limit gives 3 / 7 * 100 = 42.857…, shown as
                        // "42.86".
                        CurrentPercentLevel = (((daysApart / frequencySetup.ResetLevel) * percentToStr) ?? 0).ToString("N2");
                        break;
                    case HazFrequencyType.Monthly:
                        // Monthly uses the calendar-month difference, so 2 months of a 6-month
                        // limit gives "33.33".
                        int monthsApart = FrequencySetupHelper.GetMonthDifference(frequencySetup.PreviousLevelResetDateTime.Value, DateTime.Now.Date);
                        CurrentLevel = monthsApart.ToString() + " " + Enum.GetName(typeof(HazFrequencyType), frequencySetup.FrequencyType);
                        RunningTotal = "N/A";
                        CurrentPercentLevel = (((monthsApart / frequencySetup.ResetLevel) * percentToStr) ?? 0).ToString("N2");
                        break;

                }

                // The placeholder list is attached so the editor can show which tokens email
                // bodies accept.
                ParametersCommaList = FrequencySetupHelper.GetFrequencyEmailParametersAsCommaList();
            }
        }
    }
}
