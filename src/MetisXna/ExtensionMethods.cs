/*
 * Converts rectangles, vectors and colours between the Metis framework types and their XNA
 * equivalents, copying each field unchanged. These are internal helpers that let the XNA layer
 * pass values across the boundary in either direction without scaling or clamping.
 */
using xna = Microsoft.Xna.Framework;
using metis = Metis.System.Framework;

namespace MetisXna
{
    internal static class ExtensionMethods
	{		
		public static xna.Rectangle ToXna(this metis.Rectangle rect)
		{
			return new xna.Rectangle (rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static xna.Vector2 ToXna(this metis.Vector2 vector)
		{
			return new xna.Vector2 (vector.X, vector.Y);
		}

		public static xna.Color ToXna(this metis.Color color)
		{
			return new xna.Color(color.R, color.G, color.B, color.A);
		}

		public static metis.Rectangle ToMetis(this xna.Rectangle rect)
		{
			return new metis.Rectangle (rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static metis.Vector2 ToMetis(this xna.Vector2 vector)
		{
			return new metis.Vector2 (vector.X, vector.Y);
		}

		public static metis.Color ToMetis(this xna.Color color)
		{
			return new metis.Color(color.R, color.G, color.B, color.A);
		}
	}
}
