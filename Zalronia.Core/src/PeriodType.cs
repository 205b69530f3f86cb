namespace Zalronia.Core
{
    /// <summary>
    /// Period of a duty of care document, stored as its letter in DutyofCare.PeriodType.
    /// </summary>
    public enum PeriodType
    {
        Month = 'M',
        Year = 'Y'
    }
}
