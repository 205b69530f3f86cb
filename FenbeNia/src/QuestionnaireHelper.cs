using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Questionnaires and the answers recorded against a job, for tickets and logs.
    /// </summary>
    public class QuestionnaireHelper
    {
        /// <summary>
        /// A questionnaire result as printed on a ticket: its title and the answered questions.
        /// </summary>
        public class Questionnaire
        {
            public string Title { get; set; }
            public List<Question> Questions { get; set; }
        }

        /// <summary>
        /// One answered question.
        /// </summary>
        public class Question
        {
            public enum AnswerTypes
            {
                Input = 0,
                YesNo = 1,
            }

            public string QuestionRaw { get; set; }
            public string QuestionPrint { get; set; }
            public string Answer { get; set; }
            public AnswerTypes AnswerType { get; set; }
        }

        /// <summary>
        /// Gets the name of a questionnaire from its id.
        /// </summary>
        /// <param name="id">The questionnaire id.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The name, or an empty string when there is no such questionnaire.</returns>
        public static string GetQuestionnaireName(int id, ZalroniaDataContext dc)
        {
            return dc.Questionnaires.Where(a => a.Id == id).Select(a => a.Name).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Gets the answered questions of a questionnaire result, in their order.
        /// </summary>
        /// <param name="questionnaireResultId">The questionnaire result id.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The questionnaire, or null when there is no such result.</returns>
        public static Questionnaire GetQuestionnaireAnswers(int questionnaireResultId, ZalroniaDataContext dc)
        {
            var result = dc.QuestionnaireResults.FirstOrDefault(a => a.Id == questionnaireResultId);
            if (result == null)
            {
                return null;
            }

            return new Questionnaire()
            {
                Title = result.Questionnaire != null ? result.Questionnaire.Title : string.Empty,
                Questions = result.QuestionnaireResultItems
                    .Where(a => a.Deleted == false)
                    .OrderBy(a => a.Order)
                    .Select(a => new Question()
                    {
                        QuestionRaw = a.Question ?? string.Empty,
                        QuestionPrint = a.QuestionPrint,
                        Answer = a.Anwser,
                        AnswerType = (Question.AnswerTypes)(a.QuestionType ?? (int)Question.AnswerTypes.Input)
                    })
                    .ToList()
            };
        }
    }
}
