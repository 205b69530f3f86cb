/*
 * Material job sources; Unknown is 0, the aliases map onto values 1 and 2, and MaterialHandHeld
 * takes 3 explicitly.
 */
namespace Zalronia.Core
{
    public enum MaterialJobSources
    {
        Unknown = 0,
        MOBILE_SITE = 1,
        MOBILE_SITE_ON_MATJOB_SCHEDULE = 2,

        MobileSite = MOBILE_SITE,
        Mobile_Site_Delivery = MOBILE_SITE,
        Mobile_Site_Loading = MOBILE_SITE_ON_MATJOB_SCHEDULE,
        MobileWeighbridgeScheduled = MOBILE_SITE_ON_MATJOB_SCHEDULE,
        MaterialHandHeld = 3,
    }
}
