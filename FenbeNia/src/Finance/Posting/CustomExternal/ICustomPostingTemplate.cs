/*
 * Contract for templates that process one custom outgoing invoice posting.
 */
namespace FenbeNia.Finance.Posting.CustomExternal
{
    public interface ICustomPostingTemplate
    {
        void Process(CustomInvoicePostOut invoice);
    }
}
