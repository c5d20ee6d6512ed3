/*
 * A plain RGBA color with byte channels, 0 to 255; White has all four at 255.
 */
namespace Metis.System.Framework
{
    public struct Color
    {
        public static readonly Color White = new Color(255, 255, 255, 255);

        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }
}
