// Stands for the colour names of iTextSharp 5 (BaseColor.BLACK, BaseColor.RED ...) that the
// reports are written against. The served package iTextSharp.LGPLv2.Core spells them
// BaseColor.Black, BaseColor.Red ...; these C# 14 extension members map each name once.
namespace iTextSharp.text
{
    public static class BaseColorNames
    {
        extension(BaseColor)
        {
            public static BaseColor BLACK => BaseColor.Black;
            public static BaseColor WHITE => BaseColor.White;
            public static BaseColor RED => BaseColor.Red;
            public static BaseColor GREEN => BaseColor.Green;
            public static BaseColor BLUE => BaseColor.Blue;
            public static BaseColor ORANGE => BaseColor.Orange;
            public static BaseColor GRAY => BaseColor.Gray;
            public static BaseColor DARK_GRAY => BaseColor.DarkGray;
            public static BaseColor LIGHT_GRAY => BaseColor.LightGray;
        }
    }
}
