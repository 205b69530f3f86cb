using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Questionnaire forms with their questions. ListUpdateMode says how the device applies the
    /// list as a whole and each form's ItemUpdateMode how it applies that form (Replace, Update or
    /// Delete).
    /// </summary>
    public class Zalronia_Questionnaire_Server_List
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_Questionnaire_Server_List()
        {
            Questionnaires = new List<QuestionnaireData>();
        }

        public string ListUpdateMode { get; set; }

        public List<QuestionnaireData> Questionnaires { get; set; }
    }

    public class QuestionnaireData
    {
        public QuestionnaireData()
        {
            Questions = new List<QuestionData>();
        }

        public int QuestionnaireId { get; set; }
        public string ItemUpdateMode { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string FooterMsg { get; set; }
        public bool Deleted { get; set; }
        public List<QuestionData> Questions { get; set; }
    }

    public class QuestionData
    {
        public int QuestionId { get; set; }
        public int QuestionnaireId { get; set; }
        public string Question { get; set; }
        public int? AnswerType { get; set; }
        public bool Deleted { get; set; }
        public bool ShowQuestionNumber { get; set; }
        public string QuestionPrint { get; set; }
        public int? SortOrder { get; set; }
        public string CSS { get; set; }
    }
}
