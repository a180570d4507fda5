// Stand-in: the brushes and colours of System.Windows.Media that MonthBudget.BalanceColor uses.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
    }

    public abstract class Brush
    {
    }

    /// <summary>
    /// Silverlight's SolidColorBrush also has a parameterless constructor and Opacity; this one
    /// takes only a colour.
    /// </summary>
    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
