/*
 * A named list type that groups loaded item records from mobile devices.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Mobile_ItemLoadedList : List<MaterialJob_Mobile_ItemLoaded>
    {
    }
}
