/*
 * SMS provider choices, numbered 0 to 2.
 */
namespace Zalronia.Core
{
    public enum SMSProviderType
    {
        TextMarketer = 0,  

        PUCA = 1,

        SmsBroadcast = 2
    }
}
