/*
 * Cursor access; GuiLibrary's menus mark options by moving the cursor with SetCursorPosition.
 */
using System;
using Metis.System.Framework;

namespace Metis.Services
{
    public interface IInputManager
    {
        Vector2 GetCursorPosition();
        void SetCursorPosition(int x, int y);
        Action RegisterCursorMoveListener(Action<int, int> callback);
    }
}
