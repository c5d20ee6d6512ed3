using Metis.System.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using MetisXna;

namespace Metis.Input
{
  /// <summary>
  /// Convenience wrapper for XNA GestureSample
  /// </summary>
  public struct GestureArgs
  {
    /// <summary>
    /// The (usually) first cursor position in a gesture
    /// </summary>
    public Vector2 Position { get; private set; }

    /// <summary>
    /// The second cursor position in a gesture.  Only valid for Pinch
    /// </summary>
    public Vector2 Position2 { get; private set; }
    
    /// <summary>
    /// The cursor movement delta (only for Horizontal Drag, Vertical Drag, Free Drag, Flick)
    /// </summary>
    public Vector2 Delta { get; private set; }

    /// <summary>
    /// The second cursor movement delta.  Only valid for Pinch.
    /// </summary>
    public Vector2 Delta2 { get; private set; }

    /// <summary>
    /// The time this gesture was detected.
    /// </summary>
    public global::System.TimeSpan Timestamp { get; private set; }

    /// <summary>
    /// Chaining to the default constructor zero-fills the struct first, so the auto-property
    /// setters below may be called; without it the compiler rejects setting properties on an
    /// unassigned struct.
    /// </summary>
    public GestureArgs(GestureSample gesture) : this()
    {
      // Every value is copied whatever the gesture type, so fields that do not apply to a gesture
      // simply hold what XNA put there.
      Position = gesture.Position.ToMetis();
      Position2 = gesture.Position2.ToMetis();
      Delta = gesture.Delta.ToMetis();
      Delta2 = gesture.Delta2.ToMetis();
      Timestamp = gesture.Timestamp;
    }
  }
}
