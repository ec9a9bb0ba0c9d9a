/*
 * Defines two selection states: NONE as zero and SELECTED as one.
 */
using System.Windows.Forms;
using DiagramLib.Dialoge;

using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

namespace DiagramLib
{
    public enum ElementState { NONE=0, SELECTED = 1}
}
