/*
 * Question answer kinds: Input is 0 and YesNo is 1.
 */
namespace Zalronia.Core
{
    public enum QuestionnaireQuestionType
    {
        Input = 0,
        YesNo = 1,
    }
}
