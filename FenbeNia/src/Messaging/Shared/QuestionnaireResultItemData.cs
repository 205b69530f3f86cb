/*
 * Message data for one answered question in a questionnaire result, with the question text and
 * print text, the answer, display order, numbering and CSS, and a Deleted flag.
 */
using System.Data.Linq;

namespace FenbeNia.Messaging.Shared
{
    public class QuestionnaireResultItemData
    {
        public int QuestionnaireResultItemId { get; set; }
        
        public int QuestionnaireResultId { get; set; }
      

        public int QuestionId { get; set; }

        public int QuestionnaireId { get; set; }
      

        public string Question { get; set; }

             /// <summary>
             /// Nullable, so an item may carry no question type.
             /// </summary>
             public int? QuestionType { get; set; }

        public string Answer { get; set; }

        public string QuestionPrint { get; set; }

        /// <summary>
        /// Nullable, so an item may have no sort position.
        /// </summary>
        public int? SortOrder { get; set; }

        public bool Deleted { get; set; }

        public bool ShowQuestionNumber { get; set; }

        public string CSS { get; set; }
    }
}
