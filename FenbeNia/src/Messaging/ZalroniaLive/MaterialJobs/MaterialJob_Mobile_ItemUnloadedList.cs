/*
 * A named list type that groups unloaded item records from mobile devices.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Mobile_ItemUnloadedList : List<MaterialJob_Mobile_ItemUnloaded >
    {
    }
}
