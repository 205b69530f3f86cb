/*
 * Run kinds; BulkCreateSuspensions (0) is the only member.
 */
namespace Zalronia.Core
{
    public enum RunTrackerType
    {
        BulkCreateSuspensions = 0,
    }       
}
