/*
 * Polls the keyboard, player-one gamepad, mouse and touch panel on each Update and calls the
 * callbacks registered for each input. Each Register method returns an action that removes its
 * callback again. The cursor position is kept in virtual coordinates and shared by mouse and
 * touch. UpdateCursor moves the cursor icon and notifies move listeners when that position
 * changes. When any event fires, its time is recorded, and polling is skipped until the input
 * delay has passed.
 */
using Metis.Services;
using System.Collections.Generic;
using System;
using Metis.Framework;
using Metis.Graphics;
using Metis.Input;
using Metis.Utilities.Collections;
using Metis.System.Monads;
using Metis.System.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using MetisXna.Input;

namespace MetisXna.Services
{
	public class XnaInputManager : IInputManager
	{
		readonly DynamicDictionary<Keys, DynamicList<Action>> _keyDownEvents = new DynamicDictionary<Keys, DynamicList<Action>>();
		readonly DynamicDictionary<Buttons, DynamicList<Action>> _gamepadButtonDownEvents = new DynamicDictionary<Buttons, DynamicList<Action>>();

		private ITimeManager _time;
		readonly DynamicDictionary<MouseButtons, DynamicList<Action<int, int>>> _cursorButtonDownEvents = new DynamicDictionary<MouseButtons, DynamicList<Action<int, int>>>();
		readonly List<Action<int, int>> _tapEvents = new List<Action<int, int>>();
		readonly List<Action<int, int>> _cursorMoveEvents = new List<Action<int, int>>();
		readonly Dictionary<GestureType, List<Action<GestureArgs>>> _gestureEvents = new  Dictionary<GestureType, List<Action<GestureArgs>>>();

		Maybe<Metis.Gui.Cursor> _cursor;
		Vector2 _cursorPosition;
		Vector2 _oldCursorPosition;
		private Maybe<ICoordinateTransformer> _transformer;
		private readonly float _inputDelayInSeconds;
		/// <summary>
		/// Stays 0 until the first event fires; Update treats 0 as "no delay pending".
		/// </summary>
		private double _timeOfLastInputEvent;

		/// <summary>
		/// Mouse state from the previous poll, used to detect mouse movement.
		/// </summary>
		MouseState _mouse;

		GestureSample _gesture;
		GestureSample _oldGesture;
		/// <summary>
		/// Set by UpdateTouch when a gesture is read and cleared by CheckTouchTap, so each gesture
		/// is dispatched once.
		/// </summary>
		bool _newGesture;

		public XnaInputManager(float inputDelayInSeconds, GestureType enabledGestures, ITimeManager time, Maybe<ICoordinateTransformer> transformer)
		{
			_inputDelayInSeconds = inputDelayInSeconds;
			TouchPanel.EnabledGestures = enabledGestures;
			_time = time;
			_transformer = transformer;
			_cursor = Maybe<Metis.Gui.Cursor>.Empty;
		}

		public void SetCursor(string filename)
		{
			IImageDrawable icon = MetisServices.Get<IImageFactory>().CreateImage(filename);
			_cursor = new Metis.Gui.Cursor(icon).ToMaybe();
		}

		public Vector2 GetCursorPosition()
		{
			return _cursorPosition;
		}

		public void SetCursorPosition(int x, int y)
		{
			// Keeping the previous position lets UpdateCursor detect the move on the next Update.
			_oldCursorPosition = _cursorPosition;
			_cursorPosition = new Vector2(x, y);
		}

		public void AdjustCursorPosition(int deltaX, int deltaY)
		{
			// The current position is truncated to whole pixels before the delta is added.
			SetCursorPosition((int)_cursorPosition.X + deltaX, (int)_cursorPosition.Y + deltaY);
		}

		public Action RegisterKeyDownListener(Keys key, Action callback)
		{
			if(_keyDownEvents.ContainsKey(key)) {
				_keyDownEvents[key].Add(callback);
			}
			else {
				_keyDownEvents.Add(key, new DynamicList<Action>{callback});
			}
			// The key's list stays in the dictionary even after its last callback is removed.
			Action remove = () => {
				_keyDownEvents[key].Remove(callback);
			};
			return remove;
		}

		public Action RegisterButtonDownListener(Buttons button, Action callback)
		{
			if(_gamepadButtonDownEvents.ContainsKey(button)) {
				_gamepadButtonDownEvents[button].Add(callback);
			}
			else {
				_gamepadButtonDownEvents.Add(button, new DynamicList<Action>{callback});
			}
			Action remove = () => {
				_gamepadButtonDownEvents[button].Remove(callback);
			};
			return remove;
		}

		public Action RegisterCursorButtonDownListener(MouseButtons button, Action<int, int> callback)
		{
			if(_cursorButtonDownEvents.ContainsKey(button)) {
				_cursorButtonDownEvents[button].Add(callback);
			}
			else {
				_cursorButtonDownEvents.Add(button, new DynamicList<Action<int, int>>{callback});
			}
			Action remove = () => {
				_cursorButtonDownEvents[button].Remove(callback);
			};
			return remove;
		}

		public Action RegisterTapListener(Action<int, int> callback)
		{
			_tapEvents.Add(callback);
			Action remove = () => {
				_tapEvents.Remove(callback);
			};
			return remove;
		}

		public Action RegisterGestureListener(GestureType gesture, Action<GestureArgs> callback)
		{
			if(_gestureEvents.ContainsKey(gesture)) {
				_gestureEvents[gesture].Add(callback);
			}
			else {
				_gestureEvents.Add(gesture, new List<Action<GestureArgs>>{callback});
			}
			Action remove = () => {
				_gestureEvents[gesture].Remove(callback);
			};
			return remove;
		}

		public Action RegisterCursorMoveListener(Action<int, int> callback)
		{
			_cursorMoveEvents.Add(callback);
			Action remove = () => {
				_cursorMoveEvents.Remove(callback);
			};
			return remove;
		}

		public void Update()
		{
			double time = _time.GetCurrentTime();
			// Throttles all input. With a 0.2 second delay and a last event at 5.0, an Update at
			// 5.1 returns without polling and one at 5.2 polls again.
			if (time - _timeOfLastInputEvent < _inputDelayInSeconds && _timeOfLastInputEvent != 0)
				return;
			// Mouse polling sets the cursor before UpdateCursor runs. Touch runs afterwards, so a
			// position moved by touch is reported on the next Update.
			UpdateKeyboard (time);
			UpdateGamepad (time);
			UpdateMouse (time);
			UpdateCursor();
			UpdateTouch();
			CheckTouchTap (time);
		}

		private void UpdateTouch()
		{
			if(TouchPanel.IsGestureAvailable) {
				_newGesture = true;
				_oldGesture = _gesture;
				_gesture = TouchPanel.ReadGesture();
				// A gesture at the same spot as the previous one leaves the cursor in place but is
				// still dispatched by CheckTouchTap.
				if(_gesture.Position.X == _oldGesture.Position.X && _gesture.Position.Y == _oldGesture.Position.Y) {
					_oldCursorPosition = _cursorPosition;
					return;
				}
				_oldCursorPosition = _cursorPosition;
				_cursorPosition = ToVirtual(new Vector2(_gesture.Position.X, _gesture.Position.Y));
			}
		}

		private void CheckTouchTap(double time)
		{
			if(!_newGesture)
				return;
			_newGesture = false;
			// Tap and gesture coordinates are the raw panel positions; only the cursor position
			// goes through ToVirtual.
			var x = (int)_gesture.Position.X;
			var y = (int)_gesture.Position.Y;
			// A tap acts as a left click and also fires tap listeners. Only invoking listeners
			// starts the input delay.
			if(_gesture.GestureType == GestureType.Tap) {
				if(_cursorButtonDownEvents.ContainsKey(MouseButtons.Left)) {
					NotifyPositionEvents(_cursorButtonDownEvents[MouseButtons.Left], x, y);
					_timeOfLastInputEvent = time;
				}
				if(_tapEvents.Count > 0) {
					NotifyPositionEvents(_tapEvents, x, y);
					_timeOfLastInputEvent = time;
				}
			}
			else {
				foreach(GestureType gesture in _gestureEvents.Keys) {
					if(_gesture.GestureType == gesture) {
						// Listeners run over a copy of the list, so a listener can remove itself
						// while the gesture is dispatched.
						new List<Action<GestureArgs>>(_gestureEvents[gesture]).ForEach( a => a(new GestureArgs(_gesture)) );
						_timeOfLastInputEvent = time;
						return;
					}
				}
			}
		}

		private void UpdateGamepad(double time)
		{
			_gamepadButtonDownEvents.ForEachKey((button) => {
				// Polling the held state fires the callbacks on every Update while the button
				// stays down, not only when it is first pressed; the input delay limits how often
				// that repeats.
				if(GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.One).IsButtonDown(button)) {
					lock(_gamepadButtonDownEvents) {
						_gamepadButtonDownEvents[button].ForEach(@event => @event());
					}
					_timeOfLastInputEvent = time;
				}
			});
		}

		private void UpdateKeyboard(double time)
		{
			_keyDownEvents.ForEachKey((key) => {
				if(Keyboard.GetState().IsKeyDown(key)) {
					lock(_keyDownEvents) {
						_keyDownEvents[key].ForEach(@event => @event());
					}
					_timeOfLastInputEvent = time;
				}
			});
		}

		private void UpdateMouse(double time)
		{
			MouseState mouse = Mouse.GetState();
			// The cursor moves only when the raw mouse position changes, so a still mouse does not
			// overwrite a position set by touch.
			if(mouse.X != _mouse.X || mouse.Y != _mouse.Y) {
				Vector2 position = ToVirtual(new Vector2(mouse.X, mouse.Y));
				SetCursorPosition((int)position.X, (int)position.Y);
			}
			_mouse = mouse;
			_cursorButtonDownEvents.ForEachKey((button) => {
				if(IsButtonDown(mouse, button)) {
					lock(_cursorButtonDownEvents) {
						// Button listeners receive the virtual cursor position, truncated to
						// integers by the float overload.
						NotifyPositionEvents(_cursorButtonDownEvents[button], _cursorPosition.X, _cursorPosition.Y);
					}
					_timeOfLastInputEvent = time;
				}
			});
		}

		private Vector2 ToVirtual(Vector2 actual)
		{
			// Without a transformer, coordinates pass through unchanged.
			return _transformer.HasValue ? _transformer.Value.TransformActualToVirtual(actual) : actual;
		}

		private static bool IsButtonDown(MouseState mouse, MouseButtons button)
		{
			switch(button) {
				case MouseButtons.Left:
					return mouse.LeftButton == ButtonState.Pressed;
				case MouseButtons.Right:
					return mouse.RightButton == ButtonState.Pressed;
				// Middle is handled by the default branch.
				default:
					return mouse.MiddleButton == ButtonState.Pressed;
			}
		}

		private void UpdateCursor()
		{
			// Nothing happens when the position is unchanged. Otherwise the icon moves, move
			// listeners are notified, and the old position is synced so the move is reported once.
			if(_cursorPosition.X != _oldCursorPosition.X || _cursorPosition.Y != _oldCursorPosition.Y) {
				if(_cursor.HasValue)
					_cursor.Value.Update(_cursorPosition);
				NotifyPositionEvents(_cursorMoveEvents, _cursorPosition.X, _cursorPosition.Y);
				_oldCursorPosition = _cursorPosition;
			}
		}

		private void NotifyPositionEvents(IEnumerable<Action<int, int>> actions, int x, int y)
		{
			// A List is reused and any other sequence is copied. Callbacks then run over a
			// snapshot, so they can register or unregister listeners while being notified.
			var list = actions as List<Action<int, int>> ?? new List<Action<int, int>>(actions);
			lock(list) {
				new List<Action<int, int>>(list).ForEach(a => a(x, y));
			}
		}

		private void NotifyPositionEvents(IEnumerable<Action<int, int>> actions, float x, float y)
		{
			// The casts truncate toward zero, so 3.9 becomes 3 and -0.5 becomes 0.
			NotifyPositionEvents(actions, (int)x, (int)y);
		}
	}
}
