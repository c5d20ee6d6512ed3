/*
 * Binds one gamepad button to engine listeners through XnaInputManager and returns whatever Action
 * that manager returns from registration. The cursor variant reads the cursor when the button
 * fires, not when the listener is registered, and truncates the coordinates to integers.
 */
using System;
using Metis.Input;
using Microsoft.Xna.Framework.Input;
using MetisXna.Graphics;
using MetisXna.Services;

namespace MetisXna.Input
{
  public class XnaGamepadProxy : IInputProxy
  {
    private XnaInputManager _input;
    private Buttons _button;

    public XnaGamepadProxy(XnaInputManager input, Buttons button)
    {
      this._input = input;
      this._button = button;
    }

    public Action RegisterListener(Action callback)
    {
      return _input.RegisterButtonDownListener(_button, callback);
    }

    public Action RegisterListenerWithCursor(Action<int, int> callback)
    {
      Action converted = () =>
      {
        Metis.System.Framework.Vector2 cursorPos = _input.GetCursorPosition();
        callback((int)cursorPos.X, (int)cursorPos.Y);
      };

      return _input.RegisterButtonDownListener(_button, converted);
    }
  }
}
