namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Warten auf: Bedingung, Steuergerät und Kommentar, wie bei der Verzweigung
    /// </summary>
    public class DialogWaitForProperties : DialogDecisionProperties
    {
        public DialogWaitForProperties(GraphDesignerTabPage page)
            : base(page)
        {
            decisionControl1.labelHeadline.Text = "Warten, bis";
            groupBox1.Text = "Ereignis";
            Name = "DialogWaitForProperties";
            Text = "Warten auf - Parameter";
        }

        /// <summary>
        /// The operand picker may change it; the caller reads it back on OK. DeWaitFor reads the
        /// name of the device it is given, so while the list has devices the first one stands in
        /// for none, as in DeWaitFor.ProjektLoadComplete.
        /// </summary>
        public override SmartStepDeviceInfo SelectedDevice
        {
            get
            {
                if (base.SelectedDevice == null && Devices != null && Devices.Count > 0)
                    return Devices[0];
                return base.SelectedDevice;
            }
            set { base.SelectedDevice = value; }
        }
    }
}
