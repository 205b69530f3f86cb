/*
 * Message data for address risk assessments: a list wrapper holding records, each tying an
 * optional address to an optional risk icon with free-text notes and a Deleted flag.
 */
using System.Collections.Generic;
using System.Data.Linq;

namespace FenbeNia.Messaging.Shared
{
    public class Zalronia_AddressRiskAssessmentList
    {
        public Zalronia_AddressRiskAssessmentList()
        {
            // Starts empty, so a new instance can be added to without first creating the list.
            AddressRiskAssessments = new List<AddressRiskAssessmentData>();
        }

        public List<AddressRiskAssessmentData> AddressRiskAssessments { get; set; }
    }

    public class AddressRiskAssessmentData
    {
        public int AddressRiskAssessmentId { get; set; }

        public bool Deleted { get; set; }

        public int? AddressId { get; set; }

        public int? RiskIconId { get; set; }

        public string AdditionalNotes { get; set; }
    }
}
