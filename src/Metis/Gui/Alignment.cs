namespace Metis.Gui
{
    /// <summary>
    /// Where a component sits in its cell, along the layout's direction.
    /// </summary>
    public enum Alignment
    {
        /// <summary>
        /// Start and End are the two ends of the cell along that direction.
        /// </summary>
        Start,
        Center,
        End
    }
}
