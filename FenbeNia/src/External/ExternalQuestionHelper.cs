/*
 * Publishes questionnaires, their questions, completed results and result items to an external
 * consumer, and does nothing unless the "MobileMaterialSendQuestonaireResults" setting is true.
 * The setting is re-read in every method, so each nested call checks it again. The public entry
 * points pick a transport: when MessageHelper.MobileMessengerServerMessagesEnabled returns true
 * they hand off to ExternalMQQuestionnaireHelper, otherwise they build ExchangeItem records and
 * queue them with SaveToQue. Each record starts from CreateHeaderSection with an id, one of the
 * static table names and DataType.Normal, then gets flat name/value pairs. Parent records are
 * queued before their children: a questionnaire before its questions, a result before its items.
 */
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.External;
using FenbeNia.Messaging.Shared;
using FenbeNia.Messaging;

namespace FenbeNia.External
{
    /// <summary>
    /// Every helper method here is static and works only through the data context and message
    /// context it is given. Record fields use a fixed encoding: booleans become "1" or "0", and
    /// null nullable values become an empty string.
    /// </summary>
    public class ExternalQuestionHelper: ExternalBase
    {
        /// <summary>
        /// A questionnaire with the query of its questions.
        /// </summary>
        public class QuestionnaireQuestions
        {
            public Questionnaire Questionnaire { get; set; }
            /// <summary>
            /// Filled by the projection in the single-questionnaire sync overload and read once, by
            /// the loop that queues each question.
            /// </summary>
            public IEnumerable<QuestionnaireQuestion> Questions { get; set; }
        }

        /// <summary>
        /// A null QuestionnaireId has a meaning here. On the message-queue path it is passed
        /// through unchanged with both update modes. On the table-based path it selects the
        /// overload that sends every questionnaire instead of one.
        /// </summary>
        public static void SendQuestionnaireAndQuestions(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, int? QuestionnaireId, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES List_UpdateMode, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES Item_UpdateMode)
        {
            // The false argument is the fallback handed to CastAsBool, so a setting that is
            // missing or cannot be read as a boolean is treated here as off.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    ExternalMQQuestionnaireHelper.SendQuestionnaireAndQuestions(user, dc, mc, QuestionnaireId, List_UpdateMode, Item_UpdateMode);
                }
                else
                {
                    if (!QuestionnaireId.HasValue)
                    {
                        SendQuestionnaireAndQuestions_ViaTableBasedSyncService(user, dc, List_UpdateMode, Item_UpdateMode);
                    }
                    else
                    {
                        SendQuestionnaireAndQuestions_ViaTableBasedSyncService(QuestionnaireId.Value, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Table names passed to CreateHeaderSection so that each queued record is labelled with
        /// the kind of row it carries.
        /// </summary>
        static string TableNameQuestionnaire = "questionnaire";
        static string TableNameQuestion = "question";
        static string TableNameResult = "qresult";
        static string TableNameResultItem = "qresultitem";

        /// <summary>
        /// Walks dc.Questionnaires with no filter, so questionnaires marked Deleted are sent too,
        /// carrying "deleted" = "1". Each questionnaire is then handled by the per-id overload,
        /// which loads it again by its id.
        /// </summary>
        public static void SendQuestionnaireAndQuestions_ViaTableBasedSyncService(string user, ZalroniaDataContext dc, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES List_UpdateMode, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES Item_UpdateMode)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                foreach (Questionnaire q in dc.Questionnaires)
                {
                    SendQuestionnaireAndQuestions_ViaTableBasedSyncService(q.Id, user, dc);
                }
            }
        }
        /// <summary>
        /// For example, id 7 with three questions queues one questionnaire record keyed "7",
        /// followed by three question records, one per question id. If no questionnaire has id 7,
        /// nothing is queued.
        /// </summary>
        public static void SendQuestionnaireAndQuestions_ViaTableBasedSyncService(int QuestionnaireId, string user, ZalroniaDataContext dc)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                // FirstOrDefault yields null when no questionnaire matches the id, and the null
                // check below then skips all sending.
                var k = dc.Questionnaires.Where(a => a.Id == QuestionnaireId).Select(q => new QuestionnaireQuestions()
                {
                    Questionnaire = q,
                    Questions = dc.QuestionnaireQuestions.Where(a=>a.QuestionnaireId == q.Id)
                }).FirstOrDefault();

                if (k != null)
                {
                    // The header id is the requested QuestionnaireId, which equals
                    // k.Questionnaire.Id because of the filter above.
                    ExchangeItem ei_QuestionnaireHeaderSection = CreateHeaderSection(QuestionnaireId, TableNameQuestionnaire, Zalronia.Core.External.DataType.Normal);
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "ZalroniaQuestionnaireId", Value = k.Questionnaire.Id.ToString() });
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "created", Value = k.Questionnaire.Created.ToString() });
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "createdby", Value = k.Questionnaire.CreatedBy });
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "name", Value = k.Questionnaire.Name });
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "title", Value = k.Questionnaire.Title });
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "description", Value = k.Questionnaire.Description });
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "footermsg", Value = k.Questionnaire.FooterMsg });
                    // The deleted flag is sent rather than filtered out, so the receiving side
                    // sees soft-deleted rows as well.
                    ei_QuestionnaireHeaderSection.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = k.Questionnaire.Deleted ? "1" : "0" });

                    // The record is queued under the questionnaire-header target type, keyed by
                    // the questionnaire id as a string.
                    SaveToQue(TargetType.External_Excalibur_Questionnaire, ei_QuestionnaireHeaderSection,QuestionnaireId.ToString(), user, dc);

                    // Only the question id is handed on. The callee fetches each question again
                    // and re-reads the setting before queuing it.
                    foreach(QuestionnaireQuestion q in k.Questions)
                    {
                        SendQuestion_ViaTableBasedSyncService(
                        q.Id, user, dc);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the question by id and queues one question record. An id with no matching row
        /// queues nothing.
        /// </summary>
        private static void SendQuestion_ViaTableBasedSyncService(int questionId, string user, ZalroniaDataContext dc)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                var q = dc.QuestionnaireQuestions.Where(a => a.Id == questionId).FirstOrDefault();
                if (q != null)
                {
                    ExchangeItem ei_QuestionnaireQuestion = CreateHeaderSection(q.Id, TableNameQuestion, Zalronia.Core.External.DataType.Normal);
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "zalroniaquestionnaireId", Value = q.QuestionnaireId.ToString() });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "zalroniaquestionnairequestionId", Value = q.Id.ToString() });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "createdby", Value = q.CreatedBy });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "created", Value = q.Created.ToString() });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "question", Value = q.Question });
                    // AnswerType is nullable, so a null value is sent as an empty string rather
                    // than being omitted. The same applies to "order" below.
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "answertype", Value = q.AnswerType.HasValue ? q.AnswerType.Value.ToString() : "" });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "showquestionnumber", Value = q.ShowQuestionNumber ? "1" : "0" });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "questionprint", Value = q.QuestionPrint});
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "order", Value = q.Order.HasValue ? q.Order.Value.ToString() : "" });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "closeonyesanswer", Value = q.CloseOnYesAnswer ? "1" : "0" });
                    ei_QuestionnaireQuestion.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = q.Deleted ? "1" : "0" });
                    // Question records are keyed by the question id, while the questionnaire id
                    // travels as a field, which ties the question to its parent record.
                    SaveToQue(TargetType.External_Excalibur_QuestionnaireQuestion, ei_QuestionnaireQuestion, q.Id.ToString(),user, dc);
                }
            }
        }
        /// <summary>
        /// The two paths send different things. The message-queue path sends the whole
        /// questionnaire for QuestionnaireId, together with its questions and the update modes, and
        /// ignores questionId. The table-based path sends only the single question and does nothing
        /// when questionId is null.
        /// </summary>
        public static void SendQuestion(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, int? questionId, int? QuestionnaireId, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES List_UpdateMode, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES Item_UpdateMode)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    ExternalMQQuestionnaireHelper.SendQuestionnaireAndQuestions(user, dc, mc, QuestionnaireId, List_UpdateMode, Item_UpdateMode);
                }
                else
                {
                    if (questionId.HasValue)
                        SendQuestion_ViaTableBasedSyncService(questionId.Value,  user, dc);
                }
            }
        }
        /// <summary>
        /// Nothing is sent on either path unless both QuestionaireResultId and QuestionnaireId have
        /// values. Only the message-queue path receives the ticket, vehicle and lookup arguments.
        /// The table-based path uses just the result id and user.
        /// </summary>
        public static void SendQuestionaireResultAndResultItems(long? TicketId, string TicketNo, string VehicleReg, int? VehicleId, long? LookupId, QuestionnaireType? LookupType, int? QuestionnaireId, long? QuestionaireResultId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES List_UpdateMode, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES Item_UpdateMode)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                if (QuestionaireResultId.HasValue && QuestionnaireId.HasValue)
                {
                    if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                    {
                        ExternalMQQuestionnaireHelper.SendQuestionaireResultAndResultItems(TicketId, TicketNo, VehicleReg, VehicleId, LookupId, LookupType, QuestionnaireId, QuestionaireResultId, user, dc, mc, List_UpdateMode, Item_UpdateMode);
                    }
                    else
                    {
                        // The table-based path gets a null message context, because it queues
                        // through SaveToQue with the data context instead.
                        SendResultAndResultItems(
                    QuestionaireResultId.Value,
                    user, dc, null);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the result by id, queues the result record first, then one record for each entry
        /// in result.QuestionnaireResultItems. An unknown result id queues nothing.
        /// </summary>
        private static void SendResultAndResultItems(long resultId, string user,
            ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                QuestionnaireResult result = dc.QuestionnaireResults.Where(a => a.Id == resultId).FirstOrDefault();
                if (result != null)
                {
                    SendResult(result, user, dc, mc);

                    // Items come from the loaded result's navigation collection, not from a
                    // separate query by result id.
                    foreach (QuestionnaireResultItem q in result.QuestionnaireResultItems)
                    {
                        SendResultItem(q, user, dc, mc);
                    }
                }
            }
        }
        /// <summary>
        /// A null result queues nothing. The record is keyed by the result id.
        /// </summary>
        private static void SendResult(QuestionnaireResult result, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                if (result != null)
                {
                    ExchangeItem ei_QuestionnaireResult = CreateHeaderSection(result.Id, TableNameResult, Zalronia.Core.External.DataType.Normal);

                    ei_QuestionnaireResult.Items.Add(new ExchangeRecordItem() { Name = "ZalroniaQuestionnaireResultId", Value = result.Id.ToString() });
                    ei_QuestionnaireResult.Items.Add(new ExchangeRecordItem() { Name = "ZalroniaQuestionnaireId", Value = result.QuestionnaireId.ToString() });
                    ei_QuestionnaireResult.Items.Add(new ExchangeRecordItem() { Name = "createdby", Value = result.CreatedBy });
                    ei_QuestionnaireResult.Items.Add(new ExchangeRecordItem() { Name = "created", Value = result.Created.ToString() });
                    // SystemType and SystemId are nullable, so each is sent as an empty string
                    // when absent. This keeps a fixed set of fields on every result record.
                    ei_QuestionnaireResult.Items.Add(new ExchangeRecordItem() { Name = "systemtype", Value = result.SystemType.HasValue?result.SystemType.Value.ToString():"" });
                    ei_QuestionnaireResult.Items.Add(new ExchangeRecordItem() { Name = "systemId", Value = result.SystemId.HasValue?result.SystemId.Value.ToString():"" });                  
                    ei_QuestionnaireResult.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = result.Deleted ? "1" : "0" });
                  
                    SaveToQue(TargetType.External_Excalibur_Questionnaire_Result, ei_QuestionnaireResult, result.Id.ToString(), user, dc);
                }
            }
        }
        /// <summary>
        /// Builds one result-item record keyed by the item's own id and queues it under the
        /// result-item target type. A null item queues nothing.
        /// </summary>
        private static void SendResultItem(QuestionnaireResultItem resultItem, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
            {
                if (resultItem != null)
                {
                    ExchangeItem ei_QuestionnaireResultItem = CreateHeaderSection(resultItem.Id, TableNameResultItem, Zalronia.Core.External.DataType.Normal);

                    // The questionnaire id is read through the linked question; an item without a
                    // QuestionnaireQuestion sends an empty string.
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "ZalroniaQuestionnaireid", Value = resultItem.QuestionnaireQuestion != null ? resultItem.QuestionnaireQuestion.QuestionnaireId.ToString() : "" });                    
                    // The question id and result id are nullable foreign keys, so either can be
                    // sent as an empty string. The item id below is always present.
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "ZalroniaQuestionnaireQuestionId", Value = resultItem.QuestionnaireQuestionId.HasValue ? resultItem.QuestionnaireQuestionId.Value.ToString() : "" });
                    
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "ZalroniaQuestionnaireResultId",Value=resultItem.QuestionnaireResultId.HasValue?resultItem.QuestionnaireResultId.Value.ToString():""});
                    
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "ZalroniaQuestionnaireResultItemId", Value = resultItem.Id.ToString() });

                    // The answer is sent under the field name "answer_download" and is read from
                    // the Anwser property.
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "answer_download", Value = resultItem.Anwser });
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "created", Value = resultItem.Created.ToString() });
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "createdby", Value = resultItem.CreatedBy });
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = resultItem.Deleted ? "1" : "0" });
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "order", Value = resultItem.Order.HasValue ? resultItem.Order.Value.ToString() : "" });
                    // The question text and print text are copied from the item itself, not read
                    // through the linked question.
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "question", Value = resultItem.Question });               
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "questionprint", Value = resultItem.QuestionPrint });
                    ei_QuestionnaireResultItem.Items.Add(new ExchangeRecordItem() { Name = "questiontype", Value = resultItem.QuestionType.HasValue ? resultItem.QuestionType.Value.ToString() : "" });
                 
                    // The item record is queued after its parent result record, because
                    // SendResultAndResultItems sends the result before looping over its items.
                    SaveToQue(TargetType.External_Excalibur_Questionnaire_ResultItem, ei_QuestionnaireResultItem, resultItem.Id.ToString(), user, dc);
                }
            }
        }


        
    }
}
