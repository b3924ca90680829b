/*
 * Edits one of the two output configurations held in dvrOptions: where the output goes (a COM port
 * or a prefixed network or overlay target, plus line settings) and how each record is built from
 * up to 12 field slots. The constructor picks the serial and stream tables for the chosen output,
 * Load fills the port list and calls cb_reset to copy those tables into the controls, and cb_apply
 * writes the controls back and saves both tables. Every edit handler funnels into control_Changed,
 * which sets ib_dirty unless ib_formLoading is set. FormClosing reads ib_dirty to warn before
 * unsaved edits are lost.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO.Ports;

/* Form to configure a serial output: where it goes and what it sends */
/*-------------------------------------------------------------------*/

namespace TELNEREX
  { // begin namespace TELNEREX

    //===================================================================================
    // CLASS:   SerialOutputSetup2
    //===================================================================================
    public partial class SerialOutputSetup2 : System.Windows.Forms.Form
      { // class SerialOutputSetup2

        /// <summary>
        /// When set, cb_apply retitles this group box from the saved config; when null, no title is
        /// changed.
        /// </summary>
        public GroupBox ig_ParentGroupbox = null;
        public OverlayTypeWriter2 iw_ParentTypewriter = null;
        public object iw_TELNEREXForm = null;

        /// <summary>
        /// Source of the two tables edited here; it is also handed to the source field chooser.
        /// </summary>
        private dvrOptions ix_pOptions;
        /// <summary>
        /// 1 edits gx_serialOut1/gx_streamOut1, 2 edits gx_serialOut2/gx_streamOut2.
        /// </summary>
        private int m_output = 1;
        /// <summary>
        /// Chosen once by the constructor from m_output; every read in cb_reset and every write and
        /// save in cb_apply goes through these two.
        /// </summary>
        private tbl_serialConfig ix_serialConfig;
        private tbl_streamConfig ix_streamConfig;
        private overlay m_overlay = null;
        /// <summary>
        /// Only passed on to sourceFieldChooser, so the "..." buttons can offer their fields.
        /// </summary>
        private PelnoVo.SyriTixHD.MSTinfo ix_MSTinfo = null;
        private PelnoVo.NEXUS.nexusFields ix_nexusFields = null;

        /// <summary>
        /// Set by control_Changed and cleared only by cb_reset and cb_apply; FormClosing checks it.
        /// </summary>
        private bool ib_dirty = false;
        /// <summary>
        /// Starts true so that value changes raised while the form is being filled do not count as
        /// user edits.
        /// </summary>
        private bool ib_formLoading = true;

        //===================================================================================
        // CONSTRUCTOR:   SerialOutputSetup2
        //===================================================================================
        public SerialOutputSetup2(dvrOptions aOptions, int aOutputNumber, ref overlay aOverlay, PelnoVo.SyriTixHD.MSTinfo aMSTinfo, PelnoVo.NEXUS.nexusFields aNexusFields)
         {
            InitializeComponent();
            // Only hides the box; cb_reset still loads its value and cb_apply still saves it.
            if (!aOptions.showLogOptions)
             {
                this.cbx_logToCSV.Visible = false;
             }
            this.ix_pOptions = aOptions;
            this.m_output = aOutputNumber;
            this.m_overlay = aOverlay;
            this.ix_MSTinfo = aMSTinfo;
            this.ix_nexusFields = aNexusFields;
            // Any number other than 2, such as 0 or 3, edits output 1.
            if (m_output == 2)
             {
                ix_serialConfig = ix_pOptions.gx_serialOut2;
                ix_streamConfig = ix_pOptions.gx_streamOut2;
             }
            else
             {
                ix_serialConfig = ix_pOptions.gx_serialOut1;
                ix_streamConfig = ix_pOptions.gx_streamOut1;
             }
         }

        private void SerialOutputSetup2_Load(object sender, EventArgs e)
        {
            List<string> is_ports = new List<string>();
            foreach (string is_port in SerialPort.GetPortNames())
            {
                is_ports.Add(is_port);
            }
            // A plain string sort, so COM10 is listed before COM2.
            is_ports.Sort();

            // The network and overlay entries are prefixes: the address is typed after them.
            ddlb_serialPort.Items.Clear();
            ddlb_serialPort.Items.AddRange(is_ports.ToArray());
            ddlb_serialPort.Items.Add("UDP://");
            ddlb_serialPort.Items.Add("TCP://");
            ddlb_serialPort.Items.Add("SyriTix://");
            ddlb_serialPort.Items.Add("OVERLAY:");

            this.Text = "TELNEREX Output Configuration [ OUTPUT " + m_output.ToString() + " ]";

            // Must run after the port list is filled; cb_reset clears ib_formLoading itself, so
            // the next line only repeats that.
            cb_reset();
            ib_formLoading = false;
        }

        /// <summary>
        /// Copies the stored serial and stream configs into the controls.
        /// </summary>
        private void cb_reset()
        {
            // Setting control values below fires their change events; this flag keeps
            // control_Changed from marking the form dirty.
            ib_formLoading = true;
            ddlb_serialPort.Text = ix_serialConfig.serialConfig.serialPort;
            ddlb_baudRate.Text = ix_serialConfig.serialConfig.sBaudRate.ToString();
            ddlb_dataBits.Text = ix_serialConfig.serialConfig.sDataBits.ToString();
            ddlb_parity.Text = ix_serialConfig.serialConfig.sPartity.ToString();
            ddlb_stopBits.Text = serialConfig.stopbits2string(ix_serialConfig.serialConfig.sStopBits);
            ddlb_flowControl.Text = serialConfig.flowControl2string(ix_serialConfig.serialConfig.sFlowControl);
            // Called directly so the enabled state matches the loaded port, whatever the change
            // events did.
            cb_enableLineSettings();

            streamConfig ix_stream = ix_streamConfig.dataStreamConfig;
            // Tokens and the add before and after texts are stored encoded; decodeString gives
            // editable text and cb_apply reverses it with encodeString.
            sle_streamStart.Text = blockConfig.decodeString(ix_stream.StreamStartToken);
            sle_streamEnd.Text = blockConfig.decodeString(ix_stream.StreamEndToken);
            cbx_addCRLF.Checked = ix_stream.StreamEndAddCRLF;
            cbx_logToCSV.Checked = ix_stream.StreamLogEnabled;

            for (int i = 0; i < 12; i++)
            {
                ig_AddBefore[i].Text = blockConfig.decodeString(ix_stream.getAddBefore(i));
                // "None" marks an unused slot; it is shown as an empty box.
                ig_SrcField[i].Text = (ix_stream.getSrcField(i) == "None") ? "" : ix_stream.getSrcField(i);
                // Setting Value outside Minimum..Maximum would throw, so the stored number is
                // clamped first: with the designer's 0..999, a stored 1500 shows as 999 and -3 as
                // 0, and a later Apply saves the clamped value.
                ig_FieldPad[i].Value = Math.Max(ig_FieldPad[i].Minimum, Math.Min(ig_FieldPad[i].Maximum, ix_stream.getFieldPad(i)));
                ig_FieldWidth[i].Value = Math.Max(ig_FieldWidth[i].Minimum, Math.Min(ig_FieldWidth[i].Maximum, ix_stream.getFieldWidth(i)));
                ig_AddAfter[i].Text = blockConfig.decodeString(ix_stream.getAddAfter(i));
            }
            ib_formLoading = false;
            ib_dirty = false;
        }

        /// <summary>
        /// Saves the controls to both tables and retitles the parent group box from the saved
        /// config, the way resetComsGui does.
        /// </summary>
        private void cb_apply()
        {
            // Only the port is trimmed; the other line settings are parsed from the combo text by
            // the serialConfig converters.
            ix_serialConfig.serialConfig.serialPort = ddlb_serialPort.Text.Trim();
            ix_serialConfig.serialConfig.sBaudRate = serialConfig.string2baudrate(ddlb_baudRate.Text);
            ix_serialConfig.serialConfig.sDataBits = serialConfig.string2dataBits(ddlb_dataBits.Text);
            ix_serialConfig.serialConfig.sStopBits = serialConfig.string2stopBits(ddlb_stopBits.Text);
            ix_serialConfig.serialConfig.sPartity = serialConfig.string2parity(ddlb_parity.Text);
            ix_serialConfig.serialConfig.sFlowControl = serialConfig.string2flowControl(ddlb_flowControl.Text);
            // The serial table is saved before any stream field is written; if this save throws,
            // the stream table is not saved and ib_dirty stays true.
            ix_serialConfig.save();

            streamConfig ix_stream = ix_streamConfig.dataStreamConfig;
            ix_stream.StreamStartToken = blockConfig.encodeString(sle_streamStart.Text);
            ix_stream.StreamEndToken = blockConfig.encodeString(sle_streamEnd.Text);
            ix_stream.StreamEndAddCRLF = cbx_addCRLF.Checked;
            ix_stream.StreamLogEnabled = cbx_logToCSV.Checked;
            for (int i = 0; i < 12; i++)
            {
                ix_stream.setAddBefore(i, blockConfig.encodeString(ig_AddBefore[i].Text));
                // A blank or whitespace-only box is saved as "None", the marker cb_reset shows as
                // empty; any other text is saved untrimmed.
                ix_stream.setSrcField(i, (ig_SrcField[i].Text.Trim() == "") ? "None" : ig_SrcField[i].Text);
                ix_stream.setFieldPad(i, (int)ig_FieldPad[i].Value);
                ix_stream.setFieldWidth(i, (int)ig_FieldWidth[i].Value);
                ix_stream.setAddAfter(i, blockConfig.encodeString(ig_AddAfter[i].Text));
            }
            ix_streamConfig.save();
            // Cleared only after both saves have returned.
            ib_dirty = false;

            if (ig_ParentGroupbox != null)
            {
                serialConfig ix_serial = ix_serialConfig.serialConfig;
                // SyriTix targets show the port alone; others add the line settings, so COM3 at
                // 9600 baud with 8 data bits gives "Output 1 [COM3:9600-8-" followed by the parity
                // and stop bit strings and "]".
                if (ix_serial.serialPort.Contains("SyriTix"))
                    ig_ParentGroupbox.Text = "Output " + m_output + " [" + ix_serial.serialPort + "]";
                else
                    ig_ParentGroupbox.Text = "Output " + m_output + " [" + ix_serial.serialPort + ":" + ix_serial.sBaudRate + "-" + ix_serial.sDataBits + "-" + serialConfig.parity2string(ix_serial.sPartity) + "-" + serialConfig.stopbits2string(ix_serial.sStopBits) + "]";
            }
        }

        /// <summary>
        /// Baud, data bits, parity and stop bits only mean something on a COM port. Flow control
        /// stays on: Hardware makes a TCP target connect when the output opens.
        /// </summary>
        private void cb_enableLineSettings()
        {
            bool ib_comPort = !(ddlb_serialPort.Text.Contains("://") || ddlb_serialPort.Text.Contains("OVERLAY"));
            ddlb_baudRate.Enabled = ib_comPort;
            ddlb_dataBits.Enabled = ib_comPort;
            ddlb_parity.Enabled = ib_comPort;
            ddlb_stopBits.Enabled = ib_comPort;
        }

        private void ddlb_serialPort_TextChanged(object sender, EventArgs e)
        {
            // The enabled state is updated on every keystroke in the port box, not only when the
            // choice is applied.
            cb_enableLineSettings();
            control_Changed(sender, e);
        }

        private void control_Changed(object sender, EventArgs e)
        {
            // Never clears the flag; only cb_reset and cb_apply do.
            if (!ib_formLoading) ib_dirty = true;
        }

        /// <summary>
        /// Each slot's "..." button carries its slot index in Tag; the chooser starts from the
        /// slot's current value and its result is used only when it returns OK.
        /// </summary>
        private void btn_srcField_Click(object sender, EventArgs e)
        {
            // The designer stores the slot index, 0 to 11, as a boxed int in Tag, which this cast
            // depends on.
            int i = (int)((Button)sender).Tag;
            using (sourceFieldChooser wf_chooser = new sourceFieldChooser(ix_pOptions, ix_MSTinfo, ix_nexusFields, ig_SrcField[i].Text))
            {
                if (wf_chooser.ShowDialog(this) == DialogResult.OK)
                {
                    // Writing Text fires TextChanged, so a chosen field marks the form dirty like
                    // a typed one.
                    ig_SrcField[i].Text = wf_chooser.outputField;
                }
            }
        }

        private void btn_apply_Click(object sender, EventArgs e)
        {
            cb_apply();
        }

        private void btn_reset_Click(object sender, EventArgs e)
        {
            // Reloads the stored tables and drops all edits without asking.
            cb_reset();
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // Goes through FormClosing, so unsaved edits still raise the warning.
            this.Close();
        }

        private void SerialOutputSetup2_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ib_dirty)
            {
                // Cancel is the default button, so pressing Enter keeps the form open; any result
                // other than OK cancels the close.
                if (MessageBox.Show("You have made changes but have not yet saved them.\n\nIf you continue you will loose your changes.\n\nContinue anyway ?", "Unsaved Changes", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    e.Cancel = true;
                }
            }
        }

    }//class SerialOutputSetup2

}//namespace TELNEREX
