// Replacement for the FastColoredTextBox library: only the members DiagramLib calls, written from its callers.
namespace FastColoredTextBoxNS
{
    /// <summary>
    /// A position in the text: line index and character index within that line, both from 0.
    /// </summary>
    public struct Place
    {
        public int iChar;
        public int iLine;

        public Place(int iChar, int iLine)
        {
            this.iChar = iChar;
            this.iLine = iLine;
        }

        public static Place Empty
        {
            get { return new Place(); }
        }

        public static bool operator ==(Place p1, Place p2)
        {
            return p1.iChar == p2.iChar && p1.iLine == p2.iLine;
        }

        public static bool operator !=(Place p1, Place p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            return obj is Place && this == (Place)obj;
        }

        public override int GetHashCode()
        {
            return iLine * 65536 + iChar;
        }
    }
}
