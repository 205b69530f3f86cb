/*
 * A named list type that groups server side material job items.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Server_ItemList : List<MaterialJob_Server_Item>
    {
    }
}
