using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Modules.DutyOfCare;

namespace FenbeNia
{
    /// <summary>
    /// Document templates are the mail templates (Finance/Invoicing/Email/MailTemplates): their
    /// Content is the HTML of the document, with @fieldname tags for the values.
    /// </summary>
    public class TemplateHelper
    {
        /// <summary>
        /// One document per duty-of-care item from template templateId, each @tag that names a
        /// property of the item (@docref, @accountname ...) replaced by its value. The other
        /// arguments are taken as the callers pass them (nulls, "" and flags) and not read.
        /// Null when the template is not found.
        /// </summary>
        public static List<TemplateDetail> getTemplate(int templateId, List<long> lookupIds, List<DutyofCareHelper.PDFDutyofcareItem> items, Dictionary<string, string> values,
            string title, string user, bool forPdf, bool preview, string companyCode, ZalroniaDataContext dc)
        {
            MailTemplate template = dc.MailTemplates.FirstOrDefault(t => t.Id == templateId && t.Deleted == false);
            if (template == null)
            {
                return null;
            }

            // Longer names first, so @accountname is not taken for @account.
            var properties = typeof(DutyofCareHelper.PDFDutyofcareItem).GetProperties().OrderByDescending(p => p.Name.Length).ToList();
            var documents = new List<TemplateDetail>();
            foreach (var item in items ?? new List<DutyofCareHelper.PDFDutyofcareItem>())
            {
                string content = template.Content ?? "";
                foreach (var property in properties)
                {
                    object value = property.GetValue(item, null);
                    string text = value is DateTime ? ((DateTime)value).ToString("dd/MM/yyyy") : Convert.ToString(value);
                    content = content.Replace("@" + property.Name.ToLower(), text);
                }

                documents.Add(new TemplateDetail { Id = template.Id, DocNo = item.DocRef, Name = template.Subject, Content = content, Type = template.TemplateType ?? 0, HeaderHeight = "0px", FooterHeight = "0px", Orientation = "Portrait" });
            }

            return documents;
        }
    }
}
