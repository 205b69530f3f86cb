namespace Zalronia.Core
{
    /// <summary>
    /// What an Adobe Sign agreement was sent for; with the lookup id it names the signed record.
    /// </summary>
    public enum AdobeSignType
    {
        DutyOfCare
    }
}
