/*
 * Marks traffic as Outbound, value zero, or Inbound, value one.
 */
namespace Zalronia.Core.External
{
    public enum TrafficDirection
    {
        Outbound,
        Inbound
    }
}
