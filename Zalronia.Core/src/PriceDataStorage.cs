/*
 * Price data storage choices: Session is 0 and ViewState is 1.
 */
namespace Zalronia.Core
{
    public enum PriceDataStorage
    {
        Session = 0,
        ViewState = 1
    }
}
