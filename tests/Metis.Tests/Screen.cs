/*
 * Copies the top layer's dialog and menu state into plain fields. Read walks the last layer's
 * drawables: a visible Window supplies the text, and each visible Button adds its label to Options
 * in drawing order.
 */
using System.Collections.Generic;
using Metis.Framework;
using Metis.Graphics;
using Metis.Gui;

namespace Metis.Tests
{
    /// <summary>
    /// What the top layer shows the player: the text box's text, and the menu's options with the one marked.
    /// Read on the game thread.
    /// </summary>
    internal class Screen
    {
        public string Text;
        public bool WholeText;
        public readonly List<string> Options = new List<string>();
        /// <summary>
        /// Stays -1 when no visible button is marked, just as Text stays null without a visible
        /// window.
        /// </summary>
        public int Marked = -1;

        public static BaseLayer TopLayer()
        {
            var layers = MetisServices.Get<LayerManager>();
            return (BaseLayer)layers[layers.Count - 1];
        }

        public static Screen Read()
        {
            var screen = new Screen();
            TopLayer().ForEach(drawable => {
                var window = drawable as Window;
                if (window != null && window.Visible) {
                    var text = (TextDrawable)window.Contents;
                    // Wrapped rows are joined back with spaces, so the result compares directly
                    // with the line that was sent.
                    screen.Text = text.Text.Replace("\n", " ");
                    screen.WholeText = text.FullyVisible;
                }
                var button = drawable as Button;
                if (button != null && button.Visible) {
                    var label = (TextDrawable)button.Contents;
                    // A label whose blue is not full counts as marked. Marked takes the index the
                    // label is about to get, and if several match, the last one wins.
                    if (label.Color.B != 255) {
                        screen.Marked = screen.Options.Count;
                    }
                    screen.Options.Add(label.Text);
                }
            });
            return screen;
        }
    }
}
