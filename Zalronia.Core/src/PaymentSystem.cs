/*
 * Payment gateway choices; the Description attributes carry the display text for each.
 */
using System.ComponentModel;

namespace Zalronia.Core
{
    public enum PaymentSystem
    {
        [Description("SagePay")]  SagePay = 0,
        [Description("Global Pay")] GlobalPay = 1,
    }
}
