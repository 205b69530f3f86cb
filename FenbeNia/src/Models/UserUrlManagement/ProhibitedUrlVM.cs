/*
 * Holds one prohibited URL entry: its id, a name and the URL.
 */
namespace FenbeNia.Models.UserUrlManagement
{
    public class ProhibitedUrlVM
    {
        public int Id { get; set; }
        public string UrlName { get; set; }
        public string Url { get; set; }
    }
}
