/*
 * Holds a send flag plus the subject and body text of an email.
 */
namespace FenbeNia
{
    public class SendJobAssignedEmailSettings
    {
        public bool Send { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
    }
}
