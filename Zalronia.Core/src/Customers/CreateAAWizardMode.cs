/*
 * Lists four wizard modes, from NewAccount at zero to CopyAddress at three.
 */
namespace Zalronia.Core.Customers
{
    public enum CreateAAWizardMode
    {
        NewAccount,
        NewAddress,
        UpdateAddress,
        CopyAddress
    }
}
