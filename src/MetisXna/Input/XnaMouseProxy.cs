/*
 * Binds one mouse button to engine listeners. Both registrations go through the cursor-button
 * listener of XnaInputManager, and the plain variant simply discards the coordinates it receives.
 */
using System;
using Metis.Input;
using MetisXna.Graphics;
using MetisXna.Services;

namespace MetisXna.Input
{
  public class XnaMouseProxy : IInputProxy
  {
    #region Fields

    private XnaInputManager _input;
    private MouseButtons _button;

    #endregion

    #region Constructor

    public XnaMouseProxy(XnaInputManager input, MouseButtons button)
    {
      this._input = input;
      this._button = button;
    }

    #endregion

    #region IInputProxy Members

    public Action RegisterListener(Action callback)
    {
      // The coordinates are dropped so a parameterless callback can share the cursor-based
      // registration.
      Action<int, int> newCallback = (x, y) => callback();
      return _input.RegisterCursorButtonDownListener(_button, newCallback);
    }

    public Action RegisterListenerWithCursor(Action<int, int> callback)
    {
      return _input.RegisterCursorButtonDownListener(_button, callback);
    }

    #endregion
  }
}
