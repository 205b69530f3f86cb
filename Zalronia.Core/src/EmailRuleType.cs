/*
 * Email rule kinds with StringValue labels; Unknown is 1, so zero means TradeCollectionException.
 */
using System.Web.UI.WebControls;

namespace Zalronia.Core
{
    public enum EmailRuleType
    {
        [StringValue("Send an email when a trade collection has an exception")]
        TradeCollectionException = 0,
        [StringValue("Unknown")]
        Unknown = 1,
    }
}
