namespace Zalronia.Core
{
    /// <summary>
    /// Haulage codes as stored in MaterialOrder.HaulageRequired (a character); 'O' is an order
    /// that needs no haulage.
    /// </summary>
    public enum HaulageType
    {
        None = 'O'
    }
}
