/*
 * Loads, saves and soft-deletes hazardous custom labels through the ZalroniaDataContext the caller
 * passes in. GetLabel maps a row into a LabelVM, either for editing or as a copy whose Id is 0.
 * CreateUpdateLabel treats a null or zero Id as a new row, so saving a copy inserts a new record
 * and the source row is not changed. GetUnDetails passes straight through to HazUnNumberHelper.
 */
using System;
using System.Linq;
using FenbeNia.Models.Modules;
using FenbeNia.Models.Modules.Haz;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Core.Modules;

namespace FenbeNia.Modules.Haz.Labels
{
    public class HazCustomLabelHelper
    {
        public static LabelVM GetLabel(int? id, int? copyid, ZalroniaDataContext dc)
        {
            // With no id and no copy id, a blank model is returned for a new label without
            // querying.
            if(id == null && copyid == null)
            {
                return new LabelVM();
            }
            // The filter matches either the label's own id or the id of the label being copied.
            var data = dc.HazCustomLabels.FirstOrDefault(a => a.Id == id || (copyid != null && a.Id == copyid));
            var result = new LabelVM()
            {
                Title = data.Title,
                DisposalOutletCode = data.DisposalOutletCode,
                DisposalOutletDescription = data.DisposalOutletDescription,
                TicketNo = data.TicketNo,
                Qty = data.Qty ?? 0,
                Description = data.Description,
                UnNumber = data.UnNumber,
                UnNunmberDescription = data.UnNumberDescription,
                PackingGroupCode = data.PackingGroupCode,
                ShippingName = data.ShippingName,
                HazImageCode1 = data.HazImageCode1,
                HazImageCode2 = data.HazImageCode2,
                HazImageCode3 = data.HazImageCode3,
                Date = data.Date != null ? data.Date.ToShortDateString() : "",
                HazardCodes = data.HazardCodes,
                EHSRequired = data.EHSRequired,
                Created = data.Created.ToString(),
                CreatedBy = data.CreatedBy,
                LastModified = data.LastModified.ToString(),
                LastModifiedBy = data.LastModifiedBy
            };
            // When copying, the model keeps the source label's field values but not its key.
            if (copyid == null)
            {
                result.Id = data.Id;
            }
            else
            {
                result.Id = 0;//need this to save a new record
            }
            return result;
        }
        public static LabelVM CreateUpdateLabel(LabelVM model, string username, ZalroniaDataContext dc)
        {
            HazCustomLabel data = null;
            bool isNew = false;
            // A null or zero Id goes to the insert branch, so a model from GetLabel's copy path
            // creates a new row.
            if (model.Id != null && model.Id!=0)
            {
                data = dc.HazCustomLabels.FirstOrDefault(a => a.Id == model.Id);
            }
            else
            {
                // Created and CreatedBy are set only here, so updates keep the original creator.
                // LastModified is stamped on every save.
                data = new HazCustomLabel
                {
                    Created = DateTime.Now,
                    CreatedBy = username
                };
                isNew = true;
                // InsertOnSubmit only queues the row. It is written to the database when
                // SubmitChanges runs below.
                dc.HazCustomLabels.InsertOnSubmit(data);
            }
            data.LastModified = DateTime.Now;
            data.LastModifiedBy = username;
            data.Title = model.Title;
            data.DisposalOutletCode = model.DisposalOutletCode;
            data.DisposalOutletDescription = model.DisposalOutletDescription;
            data.TicketNo = model.TicketNo;
            data.Qty = model.Qty;
            data.Description = model.Description;
            data.UnNumber = model.UnNumber;
            data.UnNumberDescription = model.UnNunmberDescription;
            data.PackingGroupCode = model.PackingGroupCode;
            data.ShippingName = model.ShippingName;
            data.HazImageCode1 = model.HazImageCode1;
            data.HazImageCode2 = model.HazImageCode2;
            data.HazImageCode3 = model.HazImageCode3;
            data.EHSRequired = model.EHSRequired;
            // An empty date string clears the stored date. Any other text is parsed with
            // Convert.ToDateTime under the current culture, which throws FormatException if the
            // text cannot be parsed.
            if (!string.IsNullOrEmpty(model.Date))
            {
                data.Date = Convert.ToDateTime(model.Date);
            }
            else
            {
                data.Date = null;
            }
            data.HazardCodes = model.HazardCodes;
            dc.SubmitChanges();

            // Id is read only after SubmitChanges, so for an insert the caller gets the key the
            // saved row was given.
            model.Id = data.Id;
            // The message text depends on isNew, which records which branch was taken before the
            // save.
            model.Message = new PageHeaderMessageVM() 
            { 
                Type = PageHeaderMessageType.Success, 
                Message = isNew ? "Custom label has been created" : "Custom label has been updated"
            };
            return model;

        }

        public static HazUnNumberHelper.UnDetails GetUnDetails(int code, ZalroniaDataContext dc)
        {
            return HazUnNumberHelper.GetUnDetails(code, dc);
        }
         /// <summary>
         /// Deletion only sets the Deleted flag, and the row itself stays in the table.
         /// </summary>
         public static void DeleteLabel(int id, string username, ZalroniaDataContext dc)
        {
            // Only rows not already deleted match. A missing id or a repeat delete does nothing,
            // and LastModified is left as it was.
            var data = dc.HazCustomLabels.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            if (data != null)
            {
                data.Deleted = true;
                data.LastModified = DateTime.Now;
                data.LastModifiedBy = username;
                dc.SubmitChanges();
            }
        }
    }
}
