/*
 * Questionnaire kinds: Weighbridge (0), MaterialOrder (1) and Live (2).
 */
namespace Zalronia.Core
{
    public enum QuestionnaireType
    {
        Weighbridge = 0,
        MaterialOrder = 1,
        Live = 2
    }
}
