namespace FenbeNia
{
    /// <summary>
    /// An account's number and whether it is on stop.
    /// </summary>
    public class AccountOnStop
    {
        public string AccountNo { get; set; }
        public bool OnStop { get; set; }
    }
}
