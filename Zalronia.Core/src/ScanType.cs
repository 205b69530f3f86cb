/*
 * Scan methods: Barcode is 0 and Rfid is 1.
 */
namespace Zalronia.Core
{
    public enum ScanType
    {
        Barcode = 0,
        Rfid = 1
    }
}
