namespace Zalronia.Core
{
    /// <summary>
    /// The member names are the HTML cell tags themselves.
    /// </summary>
    public enum TableColumnType
    {
        th, //Table Header
        td  //Table Data
    }
}
