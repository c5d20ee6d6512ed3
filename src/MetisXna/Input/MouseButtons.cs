/*
 * Names the three mouse buttons that cursor-button listeners can be registered for.
 */
using Metis;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Metis.Input;
using Metis.Framework;
using Metis.Utilities.Collections;

namespace MetisXna.Input
{
	public enum MouseButtons
	{
		Left,
		Right,
		Middle
	}
}
