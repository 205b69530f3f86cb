/*
 * Price import kinds; after SkipOrder (1) the values count on, so Trade is 7.
 */
namespace Zalronia.Core
{
    public enum PriceImportType
    {
        Price = 0,
        SkipOrder = 1,
        SkipOrder_CrossHire,
        SkipOrder_ExtraCharges,
        MaterialOrder,
        Quote,
        Zone,
        Trade,
    }
}
