namespace FenbeNia.Models.Modules.Haz
{
    /// <summary>
    /// A hazard type (HP code) picked for a waste stream: the input box takes a comma separated
    /// list of codes, the list holds the types found for them.
    /// </summary>
    public class HazType
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool Deleted { get; set; }
    }
}
