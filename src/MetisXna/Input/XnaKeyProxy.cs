/*
 * Binds one keyboard key to engine listeners through XnaInputManager and returns the Action the
 * manager gives back. The cursor variant reads the cursor position at the moment the key fires and
 * truncates it to integers.
 */
using System;
using Metis.Input;
using Microsoft.Xna.Framework.Input;
using MetisXna.Graphics;
using MetisXna.Services;

namespace MetisXna.Input
{
  public class XnaKeyProxy : IInputProxy
  {
    private XnaInputManager _input;
    private Keys _key;

    public XnaKeyProxy(XnaInputManager input, Keys key)
    {
      this._input = input;
      this._key = key;
    }

    public Action RegisterListener(Action callback)
    {
      return _input.RegisterKeyDownListener(_key, callback);
    }

    public Action RegisterListenerWithCursor(Action<int, int> callback)
    {
      Action converted = () =>
      {
        Metis.System.Framework.Vector2 cursorPos = _input.GetCursorPosition();
        callback((int)cursorPos.X, (int)cursorPos.Y);
      };

      return _input.RegisterKeyDownListener(_key, converted);
    }
  }
}
