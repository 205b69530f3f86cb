/*
 * Saves and reads XmlPostingTemplate records through a ZalroniaDataContext. CreateUpdate looks a
 * template up by id or inserts a new one stamped with the creating user and time, then overwrites
 * its fields and modification stamps and submits in one call; Get_ExternalFeedName reads a
 * template's name back by id.
 */
using Zalronia.DataBase;
using Zalronia.Core;
using System;
using System.Linq;

namespace FenbeNia
{
    public class XmlFeedHelper
    {
        #region Public Methods

        public class CreateUpdate_Params
        {
            public int? Id { get; set; }

            public string Name { get; set; }
            public int Type { get; set; }
            public string Url { get; set; }
        }

        public static int CreateUpdate(CreateUpdate_Params param, string user, ZalroniaDataContext dc)
        {
            XmlPostingTemplate xmlPostingTemplate = null;

            if (param.Id != null)
            {
                // SingleOrDefault throws if more than one row shares the id.
                xmlPostingTemplate = dc.XmlPostingTemplates.SingleOrDefault(a => a.Id == param.Id);
            }

            // An id with no matching row also lands here, so a new record is created instead of
            // failing; the requested id is not applied to it.
            if (xmlPostingTemplate == null)
            {
                xmlPostingTemplate = new XmlPostingTemplate()
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };

                dc.XmlPostingTemplates.InsertOnSubmit(xmlPostingTemplate);
            }

            xmlPostingTemplate.LastModified = DateTime.Now;
            xmlPostingTemplate.LastModifiedBy = user;
            xmlPostingTemplate.Name = param.Name;
            xmlPostingTemplate.Type = param.Type;
            xmlPostingTemplate.Url = param.Url;

            dc.SubmitChanges();

            // Read after SubmitChanges, so a newly inserted row reports the Id the save gave it.
            return xmlPostingTemplate.Id;
        }

        /// <summary>
        /// The name of the posting template (external feed); no id or an unknown id gives an
        /// empty string.
        /// </summary>
        public static string Get_ExternalFeedName(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                XmlPostingTemplate xmlPostingTemplate = dc.XmlPostingTemplates.FirstOrDefault(a => a.Id == id.Value);
                if (xmlPostingTemplate != null)
                {
                    // A stored null name also comes back as an empty string.
                    return xmlPostingTemplate.Name ?? "";
                }
            }
            return "";
        }
        #endregion
    }
}
