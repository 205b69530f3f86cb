/*
 * An attribute carrying an integer sort key that EnumHelper uses to order enum members.
 */
using System;

namespace Zalronia.Core
{
    public class OrderAttribute : Attribute
    {
        public readonly int Order;
        public OrderAttribute(int order)
        {
            Order = order;
        }
    }
}
