/*
 * Holds a named constant as a name and its definition text. The constructor sets both, and the
 * properties can change them afterwards.
 */
namespace DiagramLib
{
    public class SymbolConstant
    {
        private string _name;
        private string _definitionString;

        public SymbolConstant(string name, string definition)
        {
            Name = name;
            DefinitionString = definition;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public string DefinitionString
        {
            get { return _definitionString; }
            set { _definitionString = value; }
        }
    }
}
