/*
 * Lists upload file kinds, valued zero to two by declaration order.
 */
namespace Zalronia.Core.CRM
{
    public enum UploadFileType
    {
        Image,
        Document,
        CaseFlowDocument,
    }
}
