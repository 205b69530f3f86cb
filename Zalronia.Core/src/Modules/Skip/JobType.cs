/*
 * Skip job kinds; Unknown is -1, so Delivery is 0 and EndOfService is 8.
 */
namespace Zalronia.Core.Modules.Skip
{
    public enum JobType
    {
        Unknown = -1,
        Delivery,
        Exchange,
        Collection,
        Reposition,
        WaitNLoad,
        Service,
        TippNReturn,
        Custom,
        EndOfService
    }
}
