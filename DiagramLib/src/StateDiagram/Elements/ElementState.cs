using DiagramLib.StateDiagram;
using System.Windows.Forms;

namespace DiagramLib.StateDiagram.Elements
{
    #region Enumerations

    /// <summary>
    /// State of an element.
    /// </summary>
    public enum ElementState
    {
        /// <summary>
        /// Normal unselected state.
        /// </summary>
        NONE,
        /// <summary>
        /// Selcted state.
        /// </summary>
        SELECTED
    };
    #endregion
}
