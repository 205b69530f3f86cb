/*
 * Groups the field changes made by one user at one time, giving each group a heading text and a
 * panel id built from its table and group id; FieldLevelUpdateVM holds one field's old and new
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using FenbeNia.Models.Modules;
using Zalronia.Core;

namespace FenbeNia.Models
{
    public class FieldLevelUpdatesVM
    {
        public FieldLevelUpdatesVM()
        {
            Updates = new List<FieldLevelUpdateVM>();
        }

        public string GroupText
        {
            // Day uses the culture's general short date/time; with two updates the text ends
            // "modifed 2 fields", and a count of 0 or 1 gives "field".
            get { return string.Format("{0} - {1} modifed {2} {3}", Day.ToString("g"), User, Updates.Count, Updates.Count > 1 ? "fields" : "field"); }
        }

        public string GroupPanelId
        {
            // No separator is added: Table "Orders" with GroupId "7" gives "modValues-Orders7".
            get { return "modValues-" + Table + GroupId; }
        }

        public DateTime Day { get; set; }
        public string User { get; set; }
        public string Table { get; set; }
        public string GroupId { get; set; }

        public List<FieldLevelUpdateVM> Updates { get; set; }
    }

    public class FieldLevelUpdateVM
    {
        public string Field { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
