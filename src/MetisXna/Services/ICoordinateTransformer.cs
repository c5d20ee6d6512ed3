/*
 * Converts points between physical screen coordinates and the virtual resolution, in both
 * directions.
 */
using Metis.System.Framework;

namespace MetisXna.Services
{
	public interface ICoordinateTransformer
	{
		Vector2 TransformActualToVirtual(Vector2 input);
		Vector2 TransformVirtualToActual(Vector2 input);
	}
}
