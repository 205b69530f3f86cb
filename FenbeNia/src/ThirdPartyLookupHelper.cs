/*
 * Maps a code from an external system to an internal id by searching undeleted ThirdPartyLookups
 * rows of a given lookup type. Both methods return null for a blank code, when nothing matches, or
 * when the id found is zero. The product variant also joins to Products and keeps only products
 * whose activity code fits the direction.
 */
using System.Linq;

using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Core.Modules.Weighbridge;

namespace FenbeNia
{
    public class ThirdPartyLookupHelper
    {        
        public static int? GetIdFromThirdPartyCode(string thirdPartyCode, LookupType lookupType, ZalroniaDataContext dc)
        {
            int? id = null;
            if (!string.IsNullOrWhiteSpace(thirdPartyCode))
            {
                // A null stored code counts as an empty string, and both sides are lowercased, so
                // "AB1" matches "ab1"; if several rows share the code, the first one wins.
                id = dc.ThirdPartyLookups.Where(x => x.Deleted == false && (x.ThirdPartyCode ?? "").ToLower() == thirdPartyCode.ToLower() &&
                                                        x.LookupTypeId == (int)lookupType).Select(x => x.WS5Id).FirstOrDefault();
                if(id == 0)
                {
                    id = null;
                }
            }
            return id;
        }

        public static int? GetInOutWasteProductIdFromThirdPartyCode(string thirdPartyCode, Direction direction, ZalroniaDataContext dc)
        {
            int? productId = null;
            if (!string.IsNullOrWhiteSpace(thirdPartyCode))
            {
                productId = dc.ThirdPartyLookups.Join(dc.Products, (tpl) => tpl.WS5Id, (w) => w.Id, (tpl, w) => new { tpl, w })
                                                .Where(x => x.tpl.Deleted == false 
                                                        && x.tpl.LookupTypeId == (int)LookupType.Product
                                                        && (x.tpl.ThirdPartyCode ?? "").ToLower() == thirdPartyCode.ToLower()
                                                        && ((direction == Direction.In && x.w.ActivityCodeId.HasValue && (x.w.ActivityCode.Code.Trim().ToLower() == "w" || x.w.ActivityCode.Code.Trim().ToLower() == "b"))
                                                        || (direction == Direction.Out && x.w.ActivityCodeId.HasValue && x.w.ActivityCode.Code.Trim().ToLower() == "o"))
                                                )
                                                .Select(x => x.tpl.WS5Id).FirstOrDefault();
                if (productId == 0)
                {
                    productId = null;
                }
            }
            return productId;
        }
    }
}
