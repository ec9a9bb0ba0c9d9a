namespace DiagramLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;

    /// <summary>
    /// Stores the operand for decision expression.
    /// </summary>
    public class DecisionOperandBase : ICloneable
    {
        #region Private Fields

        /// <summary>
        /// Name of symbol representing this operand
        /// </summary>
        private String _symbolName;

        /// <summary>
        /// Image that represents the symbol type of this operand
        /// </summary>
        protected Image _typeImage;

        /// <summary>
        /// Page the operand belongs to; copied by reference when cloned.
        /// </summary>
        private GraphDesignerTabPage _graphicPage;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Name of symbol representing this operand
        /// </summary>
        public String SymbolName
        {
            get { return this._symbolName; }
            set { this._symbolName = value; }
        }

        /// <summary>
        /// Image that represents the symbol type of this operand
        /// </summary>
        public Image TypeImage
        {
            get { return this._typeImage; }
        }

        public GraphDesignerTabPage GraphicPage
        {
            get { return this._graphicPage; }
            set { this._graphicPage = value; }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Save the operand parameter to xml format.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public virtual void WriteToXml(XmlWriter writer)
        {
        }

        /// <summary>
        /// Load the parameter from XML node.
        /// </summary>
        /// <param name="node"></param>
        public virtual void ReadFromXmlNode(XmlNode node)
        {
        }

        /// <summary>
        /// Adds the Instruction lines to the given code lines list.
        /// Used to add code lines for source operand.
        /// </summary>
        /// <param name="cl">List where lines should be added to.</param>
        /// <param name="register">register</param>
        /// <param name="comment">comment</param>
        /// <param name="Panel">Panel</param>
        /// <param name="SelectedDevice">SeletedDevice</param>
        /// <param name="codeGen">Code Generator</param>
        public virtual void AddCodeLines(List<string> cl, string register, string comment, DiagramPanel Panel, SmartStepDeviceInfo SelectedDevice, CodeGenerator codeGen)
        {
        }

        /// <summary>
        /// Adds the Instruction lines to the given code lines list.
        /// Used to write the store code lines for source operand of expression
        /// if necessary.
        /// </summary>
        /// <param name="cl">List where lines should be added to.</param>
        /// <param name="register">register</param>
        /// <param name="comment">comment</param>
        public virtual void AddCodeLinesStore(List<string> cl, string register, string comment)
        {
        }

        /// <summary>
        /// Clone this and return as new instance. 
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // Shallow copy: the image and graphic page are shared with the original.
            return this.MemberwiseClone();
        }

        #endregion Public Methods and Operators
    }

}
