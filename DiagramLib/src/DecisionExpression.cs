namespace DiagramLib
{
    using System;
    using System.Xml;

    /// <summary>
    /// Declares a Decision expression. Allowed for Case and If commands.
    /// Source operand is checked toward Operand2 while Operand2 could be
    /// a variable, input, constant, timer or state.
    /// </summary>
    public class DecisionExpression : ICloneable
    {
        #region Private Fields

        /// <summary>
        /// Source operand, first operand to compare from.
        /// </summary>
        private DecisionOperandBase _source;

        /// <summary>
        /// Operator
        /// </summary>
        private enDecisionOperator _operator;

        /// <summary>
        /// Operand to compare with source operand.
        /// </summary>
        private DecisionOperandBase _operand2;

        #endregion Private Fields

        
        #region Public Properties

        /// <summary>
        /// Source operand, first operand to compare from.
        /// </summary>
        public DecisionOperandBase Source
        {
            get { return this._source; }
            set { this._source = value; }
        }

        /// <summary>
        /// Operator
        /// </summary>
        public enDecisionOperator Operator
        {
            get { return this._operator; }
            set { this._operator = value; }
        }

        /// <summary>
        /// Operand to compare with source operand.
        /// </summary>
        public DecisionOperandBase Operand2
        {
            get { return this._operand2; }
            set { this._operand2 = value; }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Save the decision expression into XML file format.
        /// </summary>
        /// <param name="writer"></param>
        public void WriteToXml(XmlWriter writer)
        {
            // Both operand elements are always written, even when empty, so the reader can find
            // them by name; a missing operand leaves an element without an optype child.
            writer.WriteStartElement("expression");
            
            writer.WriteStartElement("sourceoperand");
            if (this.Source != null)
                this.Source.WriteToXml(writer);
            writer.WriteEndElement();

            writer.WriteElementString("operator", this.Operator.ToString());

            writer.WriteStartElement("operand2");
            if (this.Operand2 != null)
                this.Operand2.WriteToXml(writer);
            writer.WriteEndElement();
            
            writer.WriteEndElement();
        }

        /// <summary>
        /// Load the decision expression from the XML node.
        /// </summary>
        /// <param name="node">Root node is the expression.</param>
        public void ReadFromXmlNode(XmlNode node)
        {
            // load sourceoperand
            XmlNode sNode = node["sourceoperand"];
            if (sNode != null)
            {
                // An unknown or missing optype keeps the operand already held by this instance,
                // and its reader then runs on this node.
                XmlElement e = sNode["optype"];
                if (e != null)
                {
                    // get enDecisionOperandType from node
                    switch (e.InnerText)
                    {
                        case "variable":
                            this.Source = new VariableOperand();
                            break;
                        case "input":
                            this.Source = new DigitalInputOperand();
                            break;
                        case "constant":
                            this.Source = new ConstantOperand();
                            break;
                        case "timer":
                            this.Source = new TimerOperand();
                            break;
                        case "state":
                            this.Source = new StateOperand();
                            break;
                    }
                }

                // load new operand type and content from node
                if (this.Source != null)
                    this.Source.ReadFromXmlNode(sNode);
            }

            // load operator
            XmlElement xmlElement = node["operator"];
            if (xmlElement != null)
            {
                enDecisionOperator op;
                // Parsing ignores case; an unreadable operator keeps the current value.
                if (Enum.TryParse(xmlElement.InnerText, true, out op)) this.Operator = op;
            }

            // load operand2
            XmlNode o2Node = node["operand2"];
            if (o2Node != null)
            {
                // Unlike the source, the second operand is only read when an optype child exists.
                XmlElement e = o2Node["optype"];
                if (e != null)
                {
                    // get enDecisionOperandType from node
                    switch (e.InnerText)
                    {
                        case "variable":
                            this.Operand2 = new VariableOperand();
                            break;
                        case "input":
                            this.Operand2 = new DigitalInputOperand();
                            break;
                        case "constant":
                            this.Operand2 = new ConstantOperand();
                            break;
                        case "timer":
                            this.Operand2 = new TimerOperand();
                            break;
                        case "state":
                            this.Operand2 = new StateOperand();
                            break;
                    }

                    // load new operand type and content from node
                    if (this.Operand2 != null)
                        this.Operand2.ReadFromXmlNode(o2Node);
                }
            }
        }

        /// <summary>
        /// Clone this itself and return as new instance.
        /// </summary>
        /// <returns>New instance.</returns>
        public virtual object Clone()
        {
            DecisionExpression clone = new DecisionExpression();
            // An operand that is missing, as in a loaded expression that was never set, stays
            // missing in the copy.
            clone.Source = this.Source != null ? (DecisionOperandBase)this.Source.Clone() : null;
            clone.Operator = this.Operator;
            clone.Operand2 = this.Operand2 != null ? (DecisionOperandBase)this.Operand2.Clone() : null;
            return clone;
        }

        #endregion Public Methods and Operators
    }
}
