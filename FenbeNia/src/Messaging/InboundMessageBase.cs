/*
 * Abstract bases for inbound messages that carry metadata and an outcome description, with
 * subtypes that load the skip or material job a message refers to. Each Set...Base method first
 * looks the job up by id through the data context. Only when MetaData is still null does it then
 * call the subclass's PopulateMissing override, so that override always runs with the job field
 * already set.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using Welrobex.Messaging.Common;
using log4net;
using System.Linq;

namespace FenbeNia.Messaging
{
    public abstract class InboundMessageBase
    {
        /// <summary>
        /// Formats a 12-hour time with AM/PM, followed by the day name, the day, the abbreviated
        /// month and the four-digit year.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public const string UFAN_DATE_TIME_FORMAT = "h:mm tt ddd dd/MMM/yyyy";

        /// <summary>
        /// An optional place to put a description of what is the outcome of processing this message.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string OutcomeDescription
        {
            get;
            set;
        }

        public MetaData_MessageProperty MetaData { get; set; }

        public abstract void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc);

        public abstract void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc);
    }

    public abstract class InboundMessageBase_Skips : InboundMessageBase
    {
        [System.Xml.Serialization.XmlIgnore]
        public SkipJob skipJob = null;

        public void SetSkipsBase(long LookupId, ZalroniaDataContext dc)
        {
            skipJob = dc.SkipJobs.FirstOrDefault(a => a.Id == LookupId && a.Deleted == false);
            if (MetaData == null)
            {
                PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(dc);
            }
        }
    }

    public abstract class InboundMessageBase_Materials : InboundMessageBase
    {
        [System.Xml.Serialization.XmlIgnore]
        public MaterialJob materialJob = null;


        public void SetMaterialBase(long LookupId, ZalroniaDataContext dc)
        {
            // Only non-deleted jobs match at first. The fallback below then accepts a deleted one
            // as well, so materialJob ends up null only when no job at all has the id.
            materialJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == LookupId && a.Deleted == false);
            if (materialJob == null)
            {
                // in the event we received an RB2 or similar msg of closed off material ticket from another scale/authority
                materialJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == LookupId);
            }
            if (MetaData == null)
            {
                PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(dc);
            }
        }

        public void SetMaterialBase(long? LookupId, ZalroniaDataContext dc)
        {
            // This overload takes only non-deleted jobs and has no second lookup.
            materialJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == LookupId && a.Deleted == false);
            if (MetaData == null)
            {
                PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(dc);
            }
        }
    }
}
