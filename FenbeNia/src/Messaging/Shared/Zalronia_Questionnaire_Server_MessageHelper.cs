/*
 * Builds questionnaire and questionnaire-result message lists from the database context. One
 * method projects questionnaires with their questions, optionally for a single questionnaire. Two
 * public methods build a result query, either by questionnaire and optional result id or by the
 * material orders of a vehicle's upcoming scheduled jobs. Both pass that query to a shared private
 * builder, which runs it and projects each result with its answer items. Update modes are written
 * into the lists and items as their enum names.
 */
using System.Linq;
using Zalronia.DataBase;
using System.Data;
using System.Data.Linq;
using Zalronia.Core;
using log4net;
using System.Web;
using System.Web.Security;
using System.Net.Http;
using System.Data.SqlClient;
using System.Data.Linq.SqlClient;
using System.Security.AccessControl;

namespace FenbeNia.Messaging.Shared
{
    public class Zalronia_Questionnaire_Server_MessageHelper
    {
        /// <summary>
        /// Each mode reaches the message as its name via ToString, so Update becomes the text
        /// "Update" rather than 2.
        /// </summary>
        public enum Server_UPDATE_MODES
        {
            Replace = 1,
            Update = 2,
            Delete = 3
        }

        #region Create_Zalronia_Questionnaire_Server_List

        /// <summary>
        /// The group join keeps questionnaires that have no questions, giving them an empty
        /// Questions list. Deleted questionnaires and questions are not filtered out; their Deleted
        /// flags are copied.
        /// </summary>
        public static Zalronia_Questionnaire_Server_List Create_Zalronia_Questionnaire_Server_List(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc,
            Server_UPDATE_MODES List_UpdateMode, Server_UPDATE_MODES Item_UpdateMode, int? JustForThisQuestionnaire = null)
        {
            Zalronia_Questionnaire_Server_List wsl = new Zalronia_Questionnaire_Server_List();
            // With an id, the list holds that questionnaire only, or is empty if no questionnaire
            // has that id.
            if (JustForThisQuestionnaire.HasValue)
            {
                // The join result is first held as an anonymous pair so the filter on the
                // questionnaire id can run before the output objects are built.
                // QuestionnaireId.Value only reads questions that matched a questionnaire id in
                // the group join.
                wsl.Questionnaires = dc.Questionnaires.GroupJoin(dc.QuestionnaireQuestions,
                    q => q.Id, qq => qq.QuestionnaireId,
                    (q, qdata) => new { q, qdata })
                .Where(h => h.q.Id == JustForThisQuestionnaire.Value)
                .Select(h => new QuestionnaireData
                {
                    QuestionnaireId = h.q.Id,
                    ItemUpdateMode = Item_UpdateMode.ToString(),
                    Name = h.q.Name,
                    Title = h.q.Title,
                    Description = h.q.Description,
                    FooterMsg = h.q.FooterMsg,
                    Deleted = h.q.Deleted,
                    Questions = h.qdata.Select(a => new QuestionData()
                    {
                        QuestionId = a.Id,
                        QuestionnaireId = a.QuestionnaireId.Value,
                        Question = a.Question,
                        AnswerType = a.AnswerType,
                        Deleted = a.Deleted,
                        ShowQuestionNumber = a.ShowQuestionNumber,
                        QuestionPrint = a.QuestionPrint,
                        SortOrder = a.Order,
                        CSS = a.CSS
                    })
                    .ToList()
                }).ToList();

            }
            else
            {
                // Without an id, every questionnaire row is projected straight from the join.
                wsl.Questionnaires = dc.Questionnaires.GroupJoin(dc.QuestionnaireQuestions,
                    q => q.Id, qq => qq.QuestionnaireId,
                    (q, qdata) => new QuestionnaireData
                    {
                        QuestionnaireId = q.Id,
                        ItemUpdateMode = Item_UpdateMode.ToString(),
                        Name = q.Name,
                        Title = q.Title,
                        Description = q.Description,
                        FooterMsg = q.FooterMsg,
                        Deleted = q.Deleted,
                        Questions = qdata.Select(a => new QuestionData()
                        {
                            QuestionId = a.Id,
                            QuestionnaireId = a.QuestionnaireId.Value,
                            Question = a.Question,
                            AnswerType = a.AnswerType,
                            Deleted = a.Deleted,
                            ShowQuestionNumber = a.ShowQuestionNumber,
                            QuestionPrint = a.QuestionPrint,
                            SortOrder = a.Order,
                            CSS = a.CSS
                        })
                        .ToList()
                    })
                    .ToList();
            }

            // The list mode describes the whole list, while the item mode was stamped on each
            // questionnaire above.
            wsl.ListUpdateMode = List_UpdateMode.ToString();

            return wsl;
        }

        #endregion

        #region Create_Zalronia_Questionnaire_Server_ResultList

        /// <summary>
        /// Builds the result list for one questionnaire: the one result QuestionaireResultId names,
        /// or, without it, every result recorded for the questionnaire.
        /// </summary>
        public static Zalronia_Questionnaire_Server_ResultList Create_Zalronia_Questionnaire_Server_ResultList(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc,
            Server_UPDATE_MODES List_UpdateMode, Server_UPDATE_MODES Item_UpdateMode, int? QuestionnaireId, long? QuestionaireResultId)
        {
            // The query is only composed here. It does not run until CreateResultList calls
            // ToList. Deleted results are not excluded on this path.
            var results = dc.QuestionnaireResults.Where(r => r.QuestionnaireId == QuestionnaireId);
            if (QuestionaireResultId.HasValue)
            {
                // This narrows the questionnaire filter rather than replacing it, so a result id
                // from another questionnaire yields an empty list.
                results = results.Where(r => r.Id == QuestionaireResultId.Value);
            }

            return CreateResultList(results, List_UpdateMode, Item_UpdateMode);
        }

        /// <summary>
        /// Builds the result list of the live results of the given lookup type recorded against
        /// the material orders of the jobs scheduled on the vehicle from today on.
        /// </summary>
        public static Zalronia_Questionnaire_Server_ResultList Create_Zalronia_Questionnaire_Server_ResultList_ForScheduledVehicleTickets(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc,
            Server_UPDATE_MODES List_UpdateMode, QuestionnaireType LookupType, string VehicleReg, int VehicleId)
        {
            // The enum is cast to its integer value because results store their owning record's
            // kind as an int SystemType, paired with that record's id in SystemId.
            int systemType = (int)LookupType;
            // Only jobs that are not deleted, have an order and sit on a live schedule for this
            // vehicle dated today or later count. The distinct order ids remain a query, so
            // Contains below turns into a subquery of one database call.
            var orderIds = dc.MaterialJobs.Where(j => j.Deleted == false
                                                    && j.MaterialOrderId != null
                                                    && j.VehicleSchedule != null
                                                    && j.VehicleSchedule.Deleted == false
                                                    && j.VehicleSchedule.VehicleId == VehicleId
                                                    && j.VehicleSchedule.Date >= System.DateTime.Today)
                                          .Select(j => j.MaterialOrderId)
                                          .Distinct();

            // SystemId is cast to long? to match the nullable MaterialOrderId values in orderIds.
            var results = dc.QuestionnaireResults.Where(r => r.Deleted == false && r.SystemType == systemType && orderIds.Contains((long?)r.SystemId));

            // The list mode is passed for both the list and each result's item mode.
            return CreateResultList(results, List_UpdateMode, List_UpdateMode);
        }

        /// <summary>
        /// Runs the given result query once and maps each result with all of its items, including
        /// deleted ones.
        /// </summary>
        private static Zalronia_Questionnaire_Server_ResultList CreateResultList(IQueryable<QuestionnaireResult> results, Server_UPDATE_MODES List_UpdateMode, Server_UPDATE_MODES Item_UpdateMode)
        {
            Zalronia_Questionnaire_Server_ResultList wsl = new Zalronia_Questionnaire_Server_ResultList();

            // QuestionId and QuestionnaireId fall back to 0 when their columns are null. Where an
            // item has no linked question, ShowQuestionNumber is false and CSS is null, so items
            // keep their own copied question text without the live question.
            wsl.Results = results.Select(r => new QuestionnaireResultData
            {
                QuestionnaireResultId = r.Id,
                QuestionnaireId = r.QuestionnaireId,
                SystemType = r.SystemType,
                SystemId = r.SystemId,
                ItemUpdateMode = Item_UpdateMode.ToString(),
                Deleted = r.Deleted,
                Items = r.QuestionnaireResultItems.Select(i => new QuestionnaireResultItemData
                {
                    QuestionnaireResultItemId = i.Id,
                    QuestionnaireResultId = r.Id,
                    QuestionId = i.QuestionnaireQuestionId ?? 0,
                    QuestionnaireId = r.QuestionnaireId ?? 0,
                    Question = i.Question,
                    QuestionType = i.QuestionType,
                    Answer = i.Anwser,
                    QuestionPrint = i.QuestionPrint,
                    SortOrder = i.Order,
                    Deleted = i.Deleted,
                    ShowQuestionNumber = i.QuestionnaireQuestion != null && i.QuestionnaireQuestion.ShowQuestionNumber,
                    CSS = i.QuestionnaireQuestion != null ? i.QuestionnaireQuestion.CSS : null
                }).ToList()
            }).ToList();

            // The same list and item mode convention applies as in the questionnaire list.
            wsl.ListUpdateMode = List_UpdateMode.ToString();

            return wsl;
        }

        #endregion


    }
}
