/*
 * The breadth across the layout's direction is the largest component's, and with ForceResize every
 * component is resized to exactly its cell by that breadth. Align runs one pass over the
 * components in list order, accumulating an offset, and finally writes the total size back onto
 * the layout. Cell sizes from SetCellSize persist across calls, so later Align calls still use
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Metis.Graphics;

namespace Metis.Gui
{
    /// <summary>
    /// Places a layout's components one after another from the layout's position, each in its cell:
    /// the component's own size, or the size set for that cell.
    /// </summary>
    internal class Aligner
    {
        private readonly Layout _layout;
        /// <summary>
        /// The list is held, not copied, so components the layout adds later are included in the
        /// next Align.
        /// </summary>
        private readonly IList<ITransformable> _components;
        private readonly bool _isHorizontal;
        /// <summary>
        /// Per-index cell lengths keyed by zero-based component index; entries at indexes past the
        /// component count are ignored.
        /// </summary>
        private readonly Dictionary<int, int> _cellSizes = new Dictionary<int, int>();

        public bool ForceResize { get; private set; }

        public Aligner(Layout layout, IList<ITransformable> components, bool isHorizontal, bool forceResize)
        {
            _layout = layout;
            _components = components;
            _isHorizontal = isHorizontal;
            ForceResize = forceResize;
        }

        public void SetCellSize(int cell, int size)
        {
            _cellSizes[cell] = size;
        }

        public void Align(Alignment alignment)
        {
            int offset = 0;
            // DefaultIfEmpty makes the breadth 0 with no components, where Max alone would throw.
            int breadth = _components.Select(Breadth).DefaultIfEmpty(0).Max();

            for (int i = 0; i < _components.Count; i++) {
                var component = _components[i];
                // Horizontal example: cell 1 set to 100 and a component 60 wide give a 100-wide
                // cell; with no entry the cell would be 60.
                int cell = _cellSizes.ContainsKey(i) ? _cellSizes[i] : Length(component);

                if (ForceResize) {
                    if (_isHorizontal) {
                        component.Width = cell;
                        component.Height = breadth;
                    }
                    else {
                        component.Width = breadth;
                        component.Height = cell;
                    }
                }

                // Length is read after any resize above. Center gives half the leftover with
                // integer division, e.g. cell 100 and length 60 give 20; a component longer than
                // its cell gets a negative offset.
                int inCell = alignment == Alignment.Start ? 0
                    : alignment == Alignment.Center ? (cell - Length(component)) / 2
                    : cell - Length(component);

                if (_isHorizontal) {
                    // Across the direction every component sits at the layout's edge; Alignment
                    // applies only along it, and the layout position is truncated to int.
                    component.SetPosition((int)_layout.Position.X + offset + inCell, (int)_layout.Position.Y);
                }
                else {
                    component.SetPosition((int)_layout.Position.X, (int)_layout.Position.Y + offset + inCell);
                }
                // Cells advance by the cell length, not the component length, so a component that
                // overflows its cell overlaps the next one.
                offset += cell;
            }

            // Example: horizontal cells 100 and 50 with heights 20 and 30 make the layout 150 wide
            // by 30 high.
            _layout.Width = _isHorizontal ? offset : breadth;
            _layout.Height = _isHorizontal ? breadth : offset;
        }

        private int Length(ITransformable component)
        {
            return _isHorizontal ? component.Width : component.Height;
        }

        private int Breadth(ITransformable component)
        {
            return _isHorizontal ? component.Height : component.Width;
        }
    }
}
