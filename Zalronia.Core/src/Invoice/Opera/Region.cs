/*
 * Lists the two region kinds, Area at zero and Zone at one.
 */
namespace Zalronia.Core.Invoice.Opera
{
    public enum Region
    {
        Area,
        Zone
    }
}
