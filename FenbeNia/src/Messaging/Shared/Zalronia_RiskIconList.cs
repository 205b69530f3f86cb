using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Risk icons, with their images; a deleted icon is sent without its image.
    /// </summary>
    public class Zalronia_RiskIconList
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_RiskIconList()
        {
            RiskIcons = new List<RiskIconData>();
        }

        public List<RiskIconData> RiskIcons { get; set; }
    }

    public class RiskIconData
    {
        public int RiskIconId { get; set; }
        public bool Deleted { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] ImageData { get; set; }
    }
}
