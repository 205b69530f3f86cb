/*
 * Pairs a prohibited URL group's id with its name.
 */
namespace FenbeNia.Models.UserUrlManagement
{
    public class ProhibitedUrlGroupVM
    {
        public int Id { get; set; }
        public string UrlGroupName { get; set; }
    }
}
