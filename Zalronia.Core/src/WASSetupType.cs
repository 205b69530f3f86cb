namespace Zalronia.Core
{
    /// <summary>
    /// The waste analyser setups, as the weighbridge setting wbwasteanalysermode stores them
    /// (a number, compared as one in the weighbridge settings).
    /// </summary>
    public static class WASSetupType
    {
        public const int None = 0;
        public const int WasteAnalyserSoftware = 1;
        public const int PortableAnalyser = 2;
    }
}
