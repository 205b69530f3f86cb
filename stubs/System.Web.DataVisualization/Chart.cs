// Stands for System.Web.DataVisualization's chart control (Mono does not ship it, no registry
// serves it): it holds the chart areas, series, legends and titles that Zalronia.Reporting's charts set, and
// SaveImage writes a blank PNG of the chart's size (300 x 300 pixels unless set), so the reports
// that place a chart in their PDF make it. Nothing is drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    /// <summary>
    /// Mimics the chart control's object model: every setting is a plain auto-property or
    /// collection that nothing here reads back, except SaveImage, which uses only Width, Height and
    /// BackColor.
    /// </summary>
    public enum Docking
    {
        Top,
        Right,
        Bottom,
        Left
    }

    /// <summary>
    /// The library's SeriesChartType has many more members, so apart from Point these four do not
    /// carry its numeric values, and an int cast to this enum can name a different chart type.
    /// </summary>
    public enum SeriesChartType
    {
        Point,
        Line,
        Column,
        Pie
    }

    public enum ChartValueType
    {
        Auto,
        Double,
        Single,
        Int32,
        Int64,
        UInt32,
        UInt64,
        String,
        DateTime,
        Date,
        Time,
        DateTimeOffset
    }

    public enum RenderType
    {
        ImageTag,
        BinaryStreaming,
        ImageMap
    }

    [Flags]
    public enum AntiAliasingStyles
    {
        None = 0,
        Text = 1,
        Graphics = 2,
        All = 3
    }

    public enum TextAntiAliasingQuality
    {
        Normal,
        High,
        SystemDefault
    }

    public enum ChartDashStyle
    {
        NotSet,
        Dash,
        DashDot,
        DashDotDot,
        Dot,
        Solid
    }

    public class Chart
    {
        public Chart()
        {
            Width = Unit.Pixel(300);
            Height = Unit.Pixel(300);
            ChartAreas = new ChartAreaCollection();
            Series = new SeriesCollection();
            Legends = new LegendCollection();
            Titles = new TitleCollection();
        }

        public Unit Width { get; set; }
        public Unit Height { get; set; }
        public Color BackColor { get; set; }
        public RenderType RenderType { get; set; }
        public AntiAliasingStyles AntiAliasing { get; set; }
        public TextAntiAliasingQuality TextAntiAliasingQuality { get; set; }
        public ChartAreaCollection ChartAreas { get; private set; }
        public SeriesCollection Series { get; private set; }
        public LegendCollection Legends { get; private set; }
        public TitleCollection Titles { get; private set; }

        /// <summary>Writes a blank PNG of the chart's size, in its back colour (white when unset).</summary>
        public void SaveImage(Stream imageStream)
        {
            using (var bitmap = new Bitmap((int)Width.Value, (int)Height.Value))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(BackColor.IsEmpty ? Color.White : BackColor);
                }
                bitmap.Save(imageStream, ImageFormat.Png);
            }
            imageStream.Position = 0;
        }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public Color BackColor { get; set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
    }

    public class Axis
    {
        public Axis()
        {
            MajorGrid = new Grid();
            LabelStyle = new LabelStyle();
        }

        public string Title { get; set; }
        public double Maximum { get; set; }
        public double Interval { get; set; }
        public Grid MajorGrid { get; private set; }
        public LabelStyle LabelStyle { get; private set; }
    }

    public class Grid
    {
        public Color LineColor { get; set; }
    }

    public class LabelStyle
    {
        public int Angle { get; set; }
    }

    public class Legend
    {
        public Legend(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public Docking Docking { get; set; }
        public StringAlignment Alignment { get; set; }
        public float MaximumAutoSize { get; set; }
        public int TextWrapThreshold { get; set; }
        public bool IsTextAutoFit { get; set; }
        public int AutoFitMinFontSize { get; set; }
    }

    public class Title
    {
        public Title(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class Series
    {
        public Series(string name)
        {
            Name = name;
            Points = new DataPointCollection();
        }

        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public string LegendText { get; set; }
        public string CustomProperties { get; set; }
        public Color Color { get; set; }
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        public bool IsValueShownAsLabel { get; set; }
        public Font Font { get; set; }
        public string LabelFormat { get; set; }
        public int BorderWidth { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public Color BorderColor { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class DataPoint
    {
        private readonly Dictionary<string, string> customProperties = new Dictionary<string, string>();

        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public string ToolTip { get; set; }
        public string LegendText { get; set; }
        public string AxisLabel { get; set; }
        public Color Color { get; set; }

        public string this[string name]
        {
            get
            {
                string value;
                return customProperties.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                customProperties[name] = value;
            }
        }
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
    }

    public class SeriesCollection : Collection<Series>
    {
    }

    public class LegendCollection : Collection<Legend>
    {
    }

    public class TitleCollection : Collection<Title>
    {
        public Title Add(string text)
        {
            var title = new Title(text);
            Add(title);
            return title;
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>A point at x (a number, or a label for a string axis) with the value y.</summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            var point = new DataPoint { YValues = Array.ConvertAll(yValue, y => y == null ? 0d : Convert.ToDouble(y)) };
            if (xValue is string)
            {
                point.AxisLabel = (string)xValue;
            }
            else if (xValue != null)
            {
                point.XValue = Convert.ToDouble(xValue);
            }
            Add(point);
            return Count - 1;
        }
    }
}
