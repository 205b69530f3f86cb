/*
 * Loading (0) or Unloading (1); Unknown and _Null are negative with empty labels, and two aliases
 * follow them.
 */
namespace Zalronia.Core
{
    public enum LocationType
    {
        [StringValue("")] Unknown = -99,
        [StringValue("")] _Null = -1,
        [StringValue("Loading")] Loading = 0,
        [StringValue("Unloading")] Unloading = 1,

        [StringValue("Loading")] FromFactory = Loading,
        [StringValue("Unloading")] ToUserSite = Unloading
    }
}
