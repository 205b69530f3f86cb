/*
 * Lists data targets; WebPortal is an alias that shares Website's value of one.
 */
namespace Zalronia.Core.External
{
    public enum TargetType
    {
        Mobile,
        Website,
        WebPortal = Website,
        /// <summary>
        /// Webhook is two, Website plus one, so it does not collide with the WebPortal alias.
        /// </summary>
        Webhook,
        ChapiTable,
        External,
        External_Excalibur_Questionnaire,
        External_Excalibur_QuestionnaireQuestion,
        External_Excalibur_Questionnaire_Result,
        External_Excalibur_Questionnaire_ResultItem,
        Tracking
    }
}
