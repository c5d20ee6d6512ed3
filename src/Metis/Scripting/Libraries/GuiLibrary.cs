/*
 * Runs modal dialogs for scripts. Each method gets its services from MetisServices, builds
 * drawables, registers input listeners, then blocks on a ManualResetEventSlim until a listener
 * sets it. Cleanup happens inside the listener for ShowText and after the wait for ShowMenu. If
 * input callbacks were delivered on the calling thread, the wait would never end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Metis.Framework;
using Metis.Graphics;
using Metis.Gui;
using Metis.Input;
using Metis.Services;
using Metis.System.Framework;

namespace Metis.Scripting.Libraries
{
    /// <summary>
    /// The script's text boxes and menus. Each call blocks the script's thread until the player is done with it.
    /// </summary>
    public class GuiLibrary
    {
        /// <summary>
        /// Image name passed to IImageFactory.CreateImage for the text box background.
        /// </summary>
        private const string TEXTBOX_IMAGE = "GUI/textbox";
        /// <summary>
        /// Text box height in the units of IDrawManager.VirtualHeight; ShowMenu also centers its
        /// options in the area above the box.
        /// </summary>
        private const int TEXTBOX_HEIGHT = 150;
        /// <summary>
        /// Inset on each side of the text box: the wrap width is the screen width less 2 × 16, e.g.
        /// 800 gives 768.
        /// </summary>
        private const int PADDING = 16;
        private const int MENU_SPACING = 16;
        /// <summary>
        /// Label color for the marked option; OnExit and WhileNotHovering set it back to white.
        /// </summary>
        private static readonly Color MARKED_COLOR = new Color(255, 210, 90, 255);

        private readonly IInputProxy _confirm;
        private readonly IInputProxy _cancel;
        private readonly IInputProxy _up;
        private readonly IInputProxy _down;

        public GuiLibrary(IInputProxy confirm, IInputProxy cancel, IInputProxy up, IInputProxy down)
        {
            _confirm = confirm;
            _cancel = cancel;
            _up = up;
            _down = down;
        }

        /// <summary>
        /// Types the text out in a text box across the bottom. Confirm while it types shows it whole; confirm when it is whole closes it.
        /// </summary>
        public void ShowText(string text)
        {
            var screen = MetisServices.Get<IDrawManager>();
            var images = MetisServices.Get<IImageFactory>();
            var font = MetisServices.Get<IFontManager>().DialogFont;
            var updateables = MetisServices.Get<IUpdateableManager>();

            // The box spans the full width and sits flush with the bottom: y = VirtualHeight −
            // 150, e.g. 450 for a 600-high screen.
            var background = images.CreateImage(TEXTBOX_IMAGE, new Vector2(0, screen.VirtualHeight - TEXTBOX_HEIGHT));
            background.Width = screen.VirtualWidth;
            background.Height = TEXTBOX_HEIGHT;
            // Text is wrapped to the width inside the padding before the text drawable is made.
            var words = images.CreateText(font, Wrap(font, text, screen.VirtualWidth - PADDING * 2), Vector2.Zero);
            var window = background.CreateWindow(words);
            window.HorizontalBorderPadding = PADDING;
            window.VerticalBorderPadding = PADDING;
            // Registered so its Update runs each frame until the box closes.
            updateables.Add(words);

            var closed = new ManualResetEventSlim();
            // Declared before assignment so the listener can deregister itself from inside its own
            // body.
            Action deregister = null;
            deregister = _confirm.RegisterListener(() => {
                // A confirm while the text is not yet fully shown only completes it, and the box
                // stays open.
                if (!words.FullyVisible) {
                    words.ShowAllText();
                    return;
                }
                // Deregisters before cleanup so later confirm presses no longer reach this box.
                deregister();
                updateables.Remove(words);
                window.Destroy();
                closed.Set();
            });
            // Blocks until the closing confirm, when the listener's Set releases it.
            closed.Wait();
        }

        /// <summary>
        /// Shows one button per option, the first marked. Up and down mark the previous or next; confirm, or a click, picks one.
        /// </summary>
        /// <returns>the 1-based index of the option picked</returns>
        public int ShowMenu(params string[] options)
        {
            var screen = MetisServices.Get<IDrawManager>();
            var images = MetisServices.Get<IImageFactory>();
            var font = MetisServices.Get<IFontManager>().DialogFont;
            var input = MetisServices.Get<IInputManager>();
            var gui = MetisServices.Get<GuiManager>();

            // The callback writes this before Set, and it is read only after Wait returns, so the
            // returned value is the chosen option.
            var picked = 0;
            var chosen = new ManualResetEventSlim();
            var buttons = new List<IButton>();
            // Centers the rows in the area above the text box, using the first option's height for
            // every row; e.g. height 600 and three options of height 20 give 450/2 − 3×36/2 = 171.
            // An empty options array throws on options[0].
            int top = (screen.VirtualHeight - TEXTBOX_HEIGHT) / 2 - options.Length * ((int)font.MeasureString(options[0]).Y + MENU_SPACING) / 2;

            for (int i = 0; i < options.Length; i++) {
                // Copied per pass so each callback captures its own 1-based number, not the shared
                // loop counter.
                int option = i + 1;
                var label = images.CreateText(font, options[i], Vector2.Zero);
                // Shown whole at once; unlike ShowText, the label is never added to the updateable
                // manager.
                label.ShowAllText();
                // Each label is centered by its own width; rows step by the label's height plus
                // 16.
                var position = new Vector2((screen.VirtualWidth - label.Width) / 2, top + i * (label.Height + MENU_SPACING));
                // The button is sized to the label; its behavior recolors the label on hover and
                // picks this option on click.
                var button = gui.CreateButton(label, new MenuOption(label, () => {
                    picked = option;
                    chosen.Set();
                }), position, label.Width, label.Height);
                // Each button goes on the top layer as it is made.
                MetisServices.Get<LayerManager>().AddToTopLayer(button);
                buttons.Add(button);
            }

            // Zero-based index of the marked button, unlike the 1-based value that is returned.
            int marked = 0;
            Action<int> mark = step => {
                // Clamped to the list's ends, so up on the first option or down on the last stays
                // put; e.g. marked 2 of 3, plus 1, stays 2.
                marked = Math.Max(0, Math.Min(buttons.Count - 1, marked + step));
                var button = buttons[marked];
                // Marking only moves the cursor to the button's center; highlighting and picking
                // come from the button reacting to the cursor.
                input.SetCursorPosition((int)button.Position.X + button.Width / 2, (int)button.Position.Y + button.Height / 2);
            };
            // The first option starts marked.
            mark(0);
            var deregisterUp = _up.RegisterListener(() => mark(-1));
            var deregisterDown = _down.RegisterListener(() => mark(1));

            // Unlike ShowText, the up and down listeners are removed here after the wait, not
            // inside a callback.
            chosen.Wait();
            deregisterUp();
            deregisterDown();
            // Every button is destroyed before the chosen number is returned.
            buttons.ForEach(button => button.Destroy());
            return picked;
        }

        /// <summary>
        /// Greedy word wrap that never splits a word; e.g. at width 100, if "one two" measures 90
        /// and "one two three" 130, the lines are "one two" and "three".
        /// </summary>
        private static string Wrap(ITextRenderer font, string text, int width)
        {
            var lines = new List<string>();
            var line = "";
            foreach (var word in text.Split(' ')) {
                var longer = line.Length == 0 ? word : line + " " + word;
                // The line.Length check lets an overlong first word take a line alone instead of
                // pushing out an empty line.
                if (line.Length > 0 && font.MeasureString(longer).X > width) {
                    lines.Add(line);
                    line = word;
                }
                else {
                    line = longer;
                }
            }
            // The last line is always added, so empty text returns an empty string.
            lines.Add(line);
            return string.Join("\n", lines);
        }

        /// <summary>
        /// A menu option's button: marked while the cursor is on it, picks it when clicked.
        /// </summary>
        private class MenuOption : IButtonBehavior
        {
            private readonly ITextDrawable _label;
            private readonly Action _pick;

            public MenuOption(ITextDrawable label, Action pick)
            {
                _label = label;
                _pick = pick;
            }

            public void OnClick()
            {
                _pick();
            }

            public void OnEnter()
            {
                _label.Color = MARKED_COLOR;
            }

            /// <summary>
            /// Both hover callbacks set the same color, so the label stays marked whether entry or
            /// ongoing hovering is reported.
            /// </summary>
            public void WhileHovering()
            {
                _label.Color = MARKED_COLOR;
            }

            public void OnExit()
            {
                _label.Color = Color.White;
            }

            /// <summary>
            /// Both not-hovering callbacks restore white, so the mark leaves the label when the
            /// cursor moves to another option.
            /// </summary>
            public void WhileNotHovering()
            {
                _label.Color = Color.White;
            }
        }
    }
}
