namespace DiagramLib.StateDiagram.Elements
{
    /// <summary>
    /// Specifies the search mode for connections.
    /// </summary>
    public enum enSearchConnectionType
    {
        /// <summary>
        /// Searches for connections over input connection points.
        /// </summary>
        OnlyInputs,
        /// <summary>
        /// Searches for connections over output connection points.
        /// </summary>
        OnlyOutputs,
        /// <summary>
        /// Searches for connections over input and output connection points.
        /// </summary>
        InputsAndOutputs
    }
}
