/*
 * An integer rectangle given by a corner and a size; Right is X plus Width, and Intersects tests
 * overlap on both axes.
 */
namespace Metis.System.Framework
{
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Right {
            get { return X + Width; }
        }

        public bool Intersects(Rectangle other)
        {
            // Comparisons are strict, so rectangles that only touch, such as X 0 width 10 and X
            // 10, do not intersect.
            return other.X < Right && X < other.Right && other.Y < Y + Height && Y < other.Y + other.Height;
        }
    }
}
