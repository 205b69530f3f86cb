
namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Signature section of the settings; signatures are kept with their tickets.
    /// </summary>
    public class SignatureObject
    {
    }
}
