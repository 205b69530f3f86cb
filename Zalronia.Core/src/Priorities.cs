namespace Zalronia.Core
{
    /// <summary>
    /// The numbers a CRM event's Priority column holds; a new event is NORMAL.
    /// </summary>
    public enum Priorities
    {
        LOW = 0,
        NORMAL = 1,
        HIGH = 2
    }
}
