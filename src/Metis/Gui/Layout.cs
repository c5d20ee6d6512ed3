/*
 * Base for layouts that own a component list and leave the actual arrangement to the subclass's
 * Pack. Initialize must run first, since it creates the list that Add, Draw and Destroy use. Draw
 * packs only while the packed flag is clear, then draws each component in add order. Destroy
 * detaches the layout from its layer, destroys each component and lets the subclass hand the
 * layout back through ReturnLayout.
 */
using System.Collections.Generic;
using Metis.Framework;
using Metis.Graphics;
using Metis.Services;
using Metis.System.Framework;
using Metis.System.Monads;

namespace Metis.Gui
{
    /// <summary>
    /// Components arranged by the layout: packed before they are next drawn whenever the layout or its contents change.
    /// </summary>
    public abstract class Layout : ITransformable
    {
        protected List<ITransformable> _components;
        protected GuiManager _gui;
        /// <summary>
        /// Cleared by Add, SetPosition and Initialize, and set by Draw after Pack; changing Width,
        /// Height or a component's own size does not clear it.
        /// </summary>
        protected bool _packed;

        /// <summary>
        /// The layer this layout is in, if any; GraphicsUtils treats a null or empty value as no
        /// layer.
        /// </summary>
        private Maybe<ILayer> _layer;
        private Vector2 _position;

        public abstract bool ForceResize { get; set; }

        public Vector2 Position {
            get { return _position; }
            // Setting Position truncates to whole numbers and goes through SetPosition, so it also
            // clears the packed flag.
            set { SetPosition((int)value.X, (int)value.Y); }
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public bool Visible { get; set; }

        public abstract void Pack();

        public abstract object Copy();

        protected abstract void ReturnLayout();

        /// <summary>
        /// Resets state for a fresh or reused instance; it replaces the component list, so earlier
        /// components are dropped, and it needs GuiManager registered in MetisServices or Get
        /// throws.
        /// </summary>
        protected void Initialize()
        {
            _components = new List<ITransformable>();
            _gui = MetisServices.Get<GuiManager>();
            _packed = false;
            _position = Vector2.Zero;
            Visible = true;
        }

        public void Add(ITransformable component)
        {
            _components.Add(component);
            _packed = false;
        }

        /// <summary>
        /// Pushes the layout's Visible value onto every component.
        /// </summary>
        protected void SetVisibility()
        {
            foreach (var component in _components) {
                component.Visible = Visible;
            }
        }

        public void Draw()
        {
            if (!Visible) {
                return;
            }

            if (!_packed) {
                Pack();
                // Set only after Pack returns, so if Pack throws the next Draw tries again; a
                // hidden layout never packs.
                _packed = true;
            }

            foreach (var component in _components) {
                component.Draw();
            }
        }

        public void SetPosition(int x, int y)
        {
            _position = new Vector2(x, y);
            _packed = false;
        }

        public void SetLayer(ILayer layer)
        {
            // Removes the layout from its current layer before adding it to the new one, and keeps
            // the new one.
            _layer = GraphicsUtils.SetLayer(this, _layer, layer);
        }

        public void Destroy()
        {
            // Leaves the layer first and clears the reference so a later Destroy or SetLayer
            // removes nothing, then destroys each component before ReturnLayout.
            GraphicsUtils.RemoveFromLayer(this, _layer);
            _layer = Maybe<ILayer>.Empty;
            foreach (var component in _components) {
                component.Destroy();
            }
            ReturnLayout();
        }
    }
}
