namespace DiagramLib.StateDiagram
{
    /// <summary>
    /// Connection point type. This type shares its name with the one in DiagramLib, so code that
    /// imports both namespaces must qualify the name.
    /// </summary>
    public enum enConnectionPointType
    {
        CPT_INPUT,
        CPT_OUTPUT
    }

    /// <summary>
    /// Connection point position
    /// </summary>
    public enum enConnectionPointPosition
    {
        TOP,
        LEFT,
        RIGHT,
        BOTTOM,
        /// <summary>
        /// CENTER has the value 4 and has no counterpart in the DiagramLib position type.
        /// </summary>
        CENTER
    }

    /// <summary>
    /// State of a connectionpoint
    /// </summary>
    public enum enConnectionPointState
    {
        Normal,
        IsSelected,
        IsMatching
    }
}
