/*
 * Lists setting input kinds; Text, Boolean and DateRange are aliases that share the values of
 * Input, Checkbox and DateBetween.
 */
namespace Zalronia.Core.Administration.Settings
{
    public enum SettingsDefinitionType
    {
        Input,
        InputMultiLine,
        Checkbox,
        List,
        PopSearch,
        Date,
        DateBetween,
        Number,
        Decimal,
        Colour,
        RichText,
        ListNumbers,
        /// <summary>
        /// The aliases sit last; a new member added after DateRange would take DateBetween plus
        /// one, which is seven, and collide with Number.
        /// </summary>
        Text = Input,
        Boolean = Checkbox,
        DateRange = DateBetween
    }
}
