using System;
using System.Xml;

namespace DiagramLib
{
    /// <summary>
    /// Settings of one controller as listed in the device window. ToString supplies the displayed
    /// name.
    /// </summary>
    public class SmartStepDeviceInfo
    {
        string _name;
        /// <summary>
        /// Defaults to 1. StateOperand uses it as the target of its TXREQ request.
        /// </summary>
        int _address = 1;
        enBoardType _boardType;
        int _numberOfInputs;
        int _numberOfOutputs;

        /// <summary>
        /// Name des Steuergeräts, kann vom Benutzer vergeben werden
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Adresse des Steuergeräts, kann vom Benutzer vergeben werden
        /// </summary>
        public int Address
        {
            get { return _address; }
            set { _address = value; }
        }
        /// <summary>
        /// Typ des Steuergeräts, wird beim abfragen des Steuergeräts gesetzt. Entweder SmartStep oder SmartPad
        /// </summary>
        public enBoardType BoardType
        {
            get { return _boardType; }
            set { _boardType = value; }
        }
        /// <summary>
        /// Anzahl der digitalen Ein-/Ausgänge
        /// </summary>
        public int NumberOfInputs
        {
            get { return _numberOfInputs; }
            set { _numberOfInputs = value; }
        }
        public int NumberOfOutputs
        {
            get { return _numberOfOutputs; }
            set { _numberOfOutputs = value; }
        }

        /// <summary>
        /// Anzeige des Namens im Steuergerätefenster
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Schreibt Steuergeräteinstellungen in die XMl-Datei
        /// </summary>
        /// <param name="writer">Instanz des XMLTextWriters</param>
        internal void WriteToXml(XmlWriter writer)
        {
            // Only type and name are stored. Address and the input and output counts are neither
            // written nor read here.
            writer.WriteElementString("type", BoardType.ToString());
            writer.WriteElementString("name", Name);
        }

        /// <summary>
        /// Liest Steuergeräteinstellungen ein
        /// </summary>
        /// <param name="deviceInfo">XML-Datei Node</param>
        internal void ReadFromXmlNode(XmlNode deviceInfo)
        {
            XmlElement xmlNode = deviceInfo["type"];

            if (xmlNode != null)
            {
                // On unknown text, Enum.TryParse sets _boardType to the enum's default value
                // instead of keeping the previous one.
                Enum.TryParse<enBoardType>(xmlNode.InnerText, out _boardType);
            }
            xmlNode = deviceInfo["name"];
            if (xmlNode != null)
            {
                Name = xmlNode.InnerText;
            }
        }
    }
}
