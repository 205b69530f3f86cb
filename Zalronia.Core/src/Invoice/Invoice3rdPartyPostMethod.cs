/*
 * Lists ways to post invoices to a third party, valued zero to two.
 */
namespace Zalronia.Core.Invoice
{
    public enum Invoice3rdPartyPostMethod
    {
        FTP,
        Service,
        XmlFile
    }
}
