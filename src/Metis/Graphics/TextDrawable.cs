/*
 * Draws a string that is revealed a few characters at a time. Each Update advances VisibleChars by
 * TextSpeed, and Draw renders only that many leading characters. Once the whole string shows,
 * Update fires the stored callback one time and drops it. A negative speed reveals everything at
 * once. Instances are pooled, so Initialize must run after taking one from the pool, and Destroy
 * or Return hands it back.
 */
using System;
using Metis.System.Framework;
using Metis.Game;
using Metis.Utilities.Misc;
using Metis.Graphics;
using Metis.System.Monads;

namespace Metis.Graphics
{
    public class TextDrawable : ITextDrawable
    {
        /// <summary>
        /// Setting TextSpeed to this value makes the next Draw reveal the full string.
        /// </summary>
        public const int NoDelay = -1;

        private ITextRenderer _renderer;

        public Vector2 Position {
            get { return _position; }
            set { SetPosition((int)value.X, (int)value.Y); }
        }

        public float Alpha { get; set; }
        public Color Color { get; set; }

        public bool Visible { get; set; }
        public string Text { get; set; }
        public float VisibleChars { get; set; }
        public float TextSpeed { get; set; }

        /// <summary>
        /// Size is measured from the current text on every read; assigning Height or Width has no
        /// effect.
        /// </summary>
        public int Height {
            get { return (int)_renderer.MeasureString(Text).Y; }
            set {}
        }

        public int Width {
            get { return (int)_renderer.MeasureString(Text).X; }
            set {}
        }

        public bool FullyVisible {
            get
            {
                // A negative VisibleChars counts as fully visible; for "Hello", any VisibleChars
                // of 5 or more lets Update fire the callback.
                return VisibleChars < 0 || VisibleChars >= Text.Length;
            }
        }

        public void Initialize(ITextRenderer renderer, string text, Vector2 position)
        {
            _renderer = renderer;
            Text = text ?? "";
            // TextSpeed is set before InitTransients because the starting VisibleChars depends on
            // its sign: speed 1 starts the reveal at zero characters.
            TextSpeed = 1;
            InitTransients();
            Position = position;
            Visible = true;
            Alpha = 1;
            Color = Color.White;
            _destroyed = false;
        }

        public void Draw()
        {
            if (!Visible) {
                return;
            }

            if (TextSpeed == NoDelay) {
                VisibleChars = 999999999;
            }

            // VisibleChars is truncated and capped at the text length; with TextSpeed 0.5 and text
            // "Hello", four updates give VisibleChars 2 and draw "He".
            var drawMe = Text.Substring(0, Math.Min((int)VisibleChars, Text.Length));
            _renderer.DrawText(drawMe, Position, Color, Alpha);
        }

        public void SetLayer(ILayer layer)
        {
            _layer = GraphicsUtils.SetLayer(this, _layer, layer);
        }

        public void ShowAllText()
        {
            TextSpeed = NoDelay;
        }

        public void Update()
        {
            if (FullyVisible)
            {
                if (_callback != null)
                {
                    _callback();
                    _callback = null;
                }
            }
            else
            {
                VisibleChars = TextSpeed >= 0 ? VisibleChars + TextSpeed : 999999;
            }
        }


        #region Internals

        Maybe<ILayer> _layer;
        private bool _destroyed;
        private Action _callback;
        private Vector2 _position;

        public bool IsDestroyed()
        {
            return _destroyed;
        }

        public void Destroy()
        {
            GraphicsUtils.RemoveFromLayer(this, _layer);
            Visible = false;
            _destroyed = true;
            Pool<TextDrawable>.Return(this);
        }

        public void SetPosition(int x, int y)
        {
            _position = new Vector2(x, y);
        }

        public void AdjustPosition(int deltaX, int deltaY)
        {
            SetPosition((int)Position.X + deltaX, (int)Position.Y + deltaY);
        }

        private void InitTransients()
        {
            VisibleChars = TextSpeed >= 0 ? 0 : 999999;
        }

        public void SetText(string text)
        {
            Text = text;
        }

        public void SetCallback(Action callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// The copy carries over only renderer, text and position; colour, alpha, speed, visibility
        /// and callback go back to Initialize's defaults.
        /// </summary>
        public object Copy()
        {
            var copy = Pool<TextDrawable>.Get();
            copy.Initialize(_renderer, Text, Position);
            return copy;
        }

        public void Return()
        {
            Text = string.Empty;
            _destroyed = true;
            _callback = null;
            _position = Vector2.Zero;
            Alpha = 0;
            Color = Color.White;
            Visible = false;

            _renderer = null;

            Pool<TextDrawable>.Return(this);
        }
        #endregion
    }
}
