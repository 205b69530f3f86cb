using System.Collections.Generic;

namespace Zalronia.Core.Charts
{
    /// <summary>
    /// The figures of one pie, bar or column chart: one item per slice or bar.
    /// </summary>
    public class Chart
    {
        public List<ItemData> Data { get; set; }

        public class ItemData
        {
            public string Name { get; set; }

            public decimal? Value { get; set; }

            /// <summary>
            /// An HTML colour ("#4BB2C5"); empty leaves the chart's own colour.
            /// </summary>
            public string BackgroundColour { get; set; }
        }
    }
}
