namespace DiagramLib
{
    /// <summary>
    /// Eintrag der Funktionsliste im Dialog der I/O Operationen; ToString liefert den angezeigten
    /// Namen.
    /// </summary>
    public class IoOperationFunction
    {
        private enOperationFunction _function;

        public IoOperationFunction(enOperationFunction function)
        {
            _function = function;
        }

        /// <summary>
        /// die gewählte Funktion
        /// </summary>
        public enOperationFunction Function
        {
            get { return _function; }
        }

        /// <summary>
        /// Anzeige in der Funktionsliste
        /// </summary>
        public override string ToString()
        {
            switch (_function)
            {
                case enOperationFunction.ofReadDigInput: return "Digitalen Eingang lesen";
                case enOperationFunction.ofSetDigOutput: return "Digitalen Ausgang setzen";
                case enOperationFunction.ofReadAnalogInput: return "Analogen Eingang lesen";
            }
            return _function.ToString();
        }
    }
}
