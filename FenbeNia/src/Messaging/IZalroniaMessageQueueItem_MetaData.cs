/*
 * Metadata carried by a queued message, including its device identifier; the creation time may be
 * null.
 */
namespace FenbeNia.Messaging
{
    public interface IZalroniaMessageQueueItem_MetaData
    {
        string Id { get; set; }
        System.DateTime? Created { get; set; }
        string Label { get; set; }
        string DeviceIdentifier { get; set; }
        MetaData_MessageProperty MetaDataAdded { get; set; }
    }
}
