/*
 * Weight input sources whose values are character codes, so a stored letter casts to its member;
 * NotSet is 0.
 */
namespace Zalronia.Core.Modules.Weighbridge
{
    public enum WeightInputType
    {
        NotSet = 0,
        Automatic = 'A',
        Manual = 'M',
        TareFile = 'T',
        PartLoadTare = 'P',
        Load = 'L',
        OverallWeight = 'O',
    }
}
