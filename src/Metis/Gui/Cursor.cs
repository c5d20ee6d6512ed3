/*
 * Shows an image as a pointer: the constructor adds it to the top drawing layer, and Update
 * centres the image on the given point.
 */
using Metis.Framework;
using Metis.System.Framework;
using Metis.Services;
using Metis.Tween;
using Metis.Graphics;

namespace Metis.Gui
{
	public class Cursor
	{
		private IImageDrawable _icon;

		public Cursor(IImageDrawable icon)
		{
			_icon = icon;
			MetisServices.Get<LayerManager>().AddToTopLayer(_icon);
		}

		public void Update(Vector2 position)
		{
			_icon.SetPosition((int)position.X - _icon.Width / 2, (int)position.Y - _icon.Height / 2);
		}
	}
}
