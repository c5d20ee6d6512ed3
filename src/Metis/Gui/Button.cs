/*
 * Makes decorated contents clickable. Click and cursor-move listeners are registered once per
 * pooled instance, and a click inside the contents' rectangle triggers the behavior's OnClick.
 * Each cursor move compares the new hover state with the previous one to pick one of four behavior
 * hooks. Returning to the pool unregisters both listeners so a reused instance can register again.
 */
using System;
using Metis.Graphics;
using Metis.Input;
using Metis.Services;
using Metis.Utilities.Misc;
using Metis.Framework;
using Metis.System.Framework;

namespace Metis.Gui
{
    internal class Button
        : ImageDecorator, IButton
    {
        private IInputManager _input;
        private IButtonBehavior _behavior;
        private IInputProxy _click;
        private bool _prevHovering;
        private Action _deregisterClick, _deregisterMove;
        private bool _registered;


        public Button()
        {
        }

        public void Initialize(ITransformable contents, IButtonBehavior behavior, IInputProxy click)
        {
            Initialize(contents);
            Setup(behavior, click);
        }

        public void Initialize(ITransformable contents, IButtonBehavior behavior, IInputProxy click,
            Vector2 position, int width, int height)
        {
            Initialize(contents, position, width, height);
            Setup(behavior, click);
        }

        private void Setup(IButtonBehavior behavior, IInputProxy click)
        {
            _behavior = behavior;
            _click = click;
            _prevHovering = false;

            _input = MetisServices.Get<IInputManager>();
            // _registered stays true across repeated Setup calls and is cleared only in
            // ResetAndReturn, so repeated Setup calls add no second listeners.
            if (!_registered)
            {
                _deregisterClick = click.RegisterListenerWithCursor(OnClick);
                _deregisterMove = _input.RegisterCursorMoveListener(OnCursorMove);
                _registered = true;
            }

            // Feeding in the current cursor position sets _prevHovering right away, so a button
            // created under the cursor gets OnEnter without waiting for the next move.
            var mousePos = _input.GetCursorPosition();
            OnCursorMove((int)mousePos.X, (int)mousePos.Y);
        }

        public void OnClick(int x, int y)
        {
            if (!Visible) {
                return;
            }

            // Hit testing checks a 1x1 rectangle at the cursor against the contents' own bounds,
            // which sit inside any border padding of the button.
            var mousePos = new System.Framework.Rectangle(x, y, 1, 1);
            var buttonArea = new System.Framework.Rectangle((int)Contents.Position.X,
                (int)Contents.Position.Y,
                Contents.Width,
                Contents.Height);

            if (buttonArea.Intersects(mousePos)) {
                _behavior.OnClick();
            }
        }

        public void OnCursorMove(int x, int y)
        {
            if (!Visible) {
                return;
            }

            var mousePos = new System.Framework.Rectangle(x, y, 1, 1);
            var buttonArea = new System.Framework.Rectangle((int)Contents.Position.X, 
                (int)Contents.Position.Y, 
                Contents.Width, 
                Contents.Height);

            var curHovering = buttonArea.Intersects(mousePos);

            // Exactly one hook runs per move: no hover to hover gives OnEnter, hover to no hover
            // gives OnExit, and an unchanged state gives the matching While hook.
            if (!_prevHovering && !curHovering)
            {
                _behavior.WhileNotHovering();
            }
            else if (_prevHovering && curHovering)
            {
                _behavior.WhileHovering();
            }
            else if (!_prevHovering && curHovering)
            {
                _behavior.OnEnter();
            }
            else if (_prevHovering && !curHovering)
            {
                _behavior.OnExit();
            }

            _prevHovering = curHovering;
        }

        protected override void ResetAndReturn()
        {
            _deregisterClick();
            _deregisterMove();
            _registered = false;
            _behavior = null;
            _prevHovering = false;
            Pool<Button>.Return(this);
        }

        public override object Copy()
        {
            var copy = Pool<Button>.Get();
            // The copy gets a copy of the contents but shares the same behavior and click proxy
            // objects.
            copy.Initialize((ITransformable)_contents.Copy(), _behavior, _click, Position, Width, Height);
            return copy;
        }
    }
}
