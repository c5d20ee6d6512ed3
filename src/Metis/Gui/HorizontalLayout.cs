/*
 * Lays out components side by side by handing placement to an Aligner built for the horizontal
 * direction, then updates visibility after each pack.
 */
using Metis.Graphics;
using Metis.Utilities.Misc;

namespace Metis.Gui
{
    class HorizontalLayout
        : Layout, IHorizontalLayout
    {
        private Alignment _alignment;
        private Aligner _aligner;

        public override bool ForceResize {
            get { return _aligner.ForceResize; }
            set {
                // Setting ForceResize builds a fresh aligner over the same component list instead
                // of changing the current one.
                _aligner = new Aligner(this, _components, isHorizontal: true, forceResize: value);
            }
        }

        public HorizontalLayout()
        {
        }

        internal void Initialize(Alignment alignment, bool forceResize)
        {
            Initialize();
            _alignment = alignment;
            _aligner = new Aligner(this, _components, isHorizontal: true, forceResize: forceResize);
            ForceResize = forceResize;
        }

        public override void Pack()
        {
            _aligner.Align(_alignment);
            SetVisibility();
        }

        public override object Copy()
        {
            // Only alignment, ForceResize and a copy of each component carry over, and the copy is
            // made through the GUI factory.
            var copy = _gui.CreateHorizontalLayout(_alignment, ForceResize);
            foreach (ITransformable component in _components)
            {
                copy.Add((ITransformable)component.Copy());
            }

            return copy;
        }

        public void SetCellWidth(int cell, int width)
        {
            _aligner.SetCellSize(cell, width);
            // Clearing _packed flags the arrangement as stale after the cell size change.
            _packed = false;
        }

        protected override void ReturnLayout()
        {
            Pool<HorizontalLayout>.Return(this);
        }
    }
}
