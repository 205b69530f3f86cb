namespace FenbeNia.Models.Modules.Haz
{
    /// <summary>
    /// A PPE type linked to a haz order: LinkId is the link's id, which removing it from the order
    /// needs.
    /// </summary>
    public class PPEType
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int LinkId { get; set; }
    }
}
