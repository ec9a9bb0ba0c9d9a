/*
 * Describes one device parameter by name, wire type, array index, boxed value, display name and
 * group, and writes itself as an XML element. Protocol_2 fills instances from decoded replies and
 * reads them back when sending. For DPT_S8 and DPT_STRING, value must hold exactly an sbyte or a
 * string, because SendParameter casts those two directly.
 */
using System.Xml;

namespace SmartStepLib
{
    public class ParameterInfo
    {        
        
        public enParameterType type;
        public string name;
        public object value;
        /// <summary>
        /// Holds the array index. Both constructors fill it from pindex, and Protocol_2 sends and
        /// decodes it as two big-endian bytes.
        /// </summary>
        public int arraySize;
        public string FriendlyName;

        private enParameterGroup _group;



        public ParameterInfo()
        {
        }

        public ParameterInfo(string pname, enParameterType ptype, int pindex, object pvalue)
        {
            this.type = ptype;
            this.name = pname;
            this.arraySize = pindex;
            this.value = pvalue;
        }

        public ParameterInfo(string pname, enParameterType ptype, int pindex, object pvalue, string friendlyName, enParameterGroup pGroup)
        {
            this.type = ptype;
            this.name = pname;
            this.arraySize = pindex;
            this.value = pvalue;
            this.FriendlyName = friendlyName;
            _group = pGroup;
        }

        public enParameterGroup Group
        {
            get { return _group; }
            set { _group = value; }
        }

        #region "write parameter to Xml file"
        /// <summary>
        /// Writes key, type name, index and value, but not name, FriendlyName or group. value must
        /// not be null, because ToString is called on it.
        /// </summary>
        public void WriteToXml(XmlWriter writer, string key)
        {            
            writer.WriteStartElement("parameter");
                writer.WriteElementString("key", key);
                writer.WriteElementString("type", type.ToString());
                writer.WriteElementString("index", arraySize.ToString());
                writer.WriteElementString("value", value.ToString());
            writer.WriteEndElement();                       
        }
        #endregion
    }
}
