/*
 * Declares four alignment options, two horizontal and two vertical, for the state diagram
 * namespace.
 */
using DiagramLib.StateDiagram.Elements;

namespace DiagramLib.StateDiagram
{
    /// <summary>
    /// Alignment options
    /// </summary>
    public enum enAlign
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
