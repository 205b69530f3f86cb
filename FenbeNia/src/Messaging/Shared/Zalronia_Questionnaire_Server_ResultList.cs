using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Questionnaire results with their answered items. ListUpdateMode says how the device applies
    /// the list as a whole and each result's ItemUpdateMode how it applies that result (Replace,
    /// Update or Delete).
    /// </summary>
    public class Zalronia_Questionnaire_Server_ResultList
    {
        public Zalronia_Questionnaire_Server_ResultList()
        {
            Results = new List<QuestionnaireResultData>();
        }

        public string ListUpdateMode { get; set; }

        public List<QuestionnaireResultData> Results { get; set; }
    }

    public class QuestionnaireResultData
    {
        public QuestionnaireResultData()
        {
            Items = new List<QuestionnaireResultItemData>();
        }

        public int QuestionnaireResultId { get; set; }
        public int? QuestionnaireId { get; set; }
        public int? SystemType { get; set; }
        public int? SystemId { get; set; }
        public string ItemUpdateMode { get; set; }
        public bool Deleted { get; set; }
        public List<QuestionnaireResultItemData> Items { get; set; }
    }
}
