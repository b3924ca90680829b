/*
 * Drives four serial inputs and two serial outputs from a form's run, stop, setup and test buttons
 * and its menu items. Running an input opens it and, when it is set up as a filter, subscribes its
 * injectSerialTestData to another input's onSerialAvailable event so that input's data flows into
 * it; stopping removes that subscription before shutting the input down. The output setup dialogs
 * and the overlay typewriter windows share m_overlay and m_overlay2, and each typewriter reports
 * its closing through a callback that saves the overlay and clears the stored window reference.
 * Profile menu items reload registry settings and push them into every input and output, a timer
 * closes the form once no stream is open, and send2DVR forwards messages to a stored window
 * handle.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO.Ports;
using System.Web;
using System.Management;
using System.Linq;


using PelnoVo.NEXUS;



namespace TELNEREX
{
public partial class TELNEREXForm : System.Windows.Forms.Form
{
    #region TELNEREXForm pushbutton and sq4 event handlers

    #region Input Form Buttons
    /// <summary>
    /// Opens input 2 (ix_inputs[1]); on failure only an error box is shown and the buttons stay as
    /// they are, so the user can fix settings and press run again.
    /// </summary>
    private void btn_run2_Click(System.Object sender, System.EventArgs e)
    {
        if (ix_inputs[1].Open() != serialInput.serialResult.Success)
        {
            MessageBox.Show("Unable to open [" + gb_input2.Text + "]: Check settings", "Error");
        }
        else
        {
            //... NOTE. A disabled Filter simply acts like a straight throughput and
            //          will force the Inputs to act independantly.
            if (ix_inputs[1].isInputFilter()) {
                // The filter number names the input whose data feeds this one. Input 2 subscribes
                // its own injectSerialTestData to that input's onSerialAvailable event, so every
                // chunk the source raises is pushed into input 2 as well.
                switch (ix_inputs[1].InputFilterNo()) {
                    // Filter number 1 is input 2 itself, so nothing is wired and the input runs on
                    // its own data alone.
                    case (1):
                        {
                            break;
                        }
                    case (2):
                        {
                            ix_inputs[2].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[1].injectSerialTestData);
                            break;
                        }
                    case (3):
                        {
                            ix_inputs[3].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[1].injectSerialTestData);
                            break;
                        }
                    // 0 and any number outside 1 to 3 fall through to input 1 (ix_inputs[0]) as
                    // the source; for example, a filter number of 7 subscribes to ix_inputs[0].
                    case (0):
                    default:
                        {
                            ix_inputs[0].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[1].injectSerialTestData);
                            break;
                        }
                }
            }
            // Buttons change only after a successful open, which keeps Run, Setup and Stop
            // consistent with whether the port is actually open.
            btn_run2.Enabled = false;
            btn_setup2.Enabled = false;
            btn_stop2.Enabled = true;
        }
    }
    /// <summary>
    /// Same flow as btn_run2_Click for input 3 (ix_inputs[2]); here filter number 2 is the input
    /// itself and is left unwired.
    /// </summary>
    private void btn_run3_Click(System.Object sender, System.EventArgs e)
    {
		if (ix_inputs[2].Open() != serialInput.serialResult.Success)
        {
            MessageBox.Show("Unable to open [" + gb_input3.Text + "]: Check settings", "Error");
        }
        else
        {
			// When input 3 is a filter, it subscribes to the source input's onSerialAvailable; 0
			// or an out-of-range number selects ix_inputs[0].
			if (ix_inputs[2].isInputFilter()) {
                switch (ix_inputs[2].InputFilterNo()) {
                    case (1):
                        {
                            ix_inputs[1].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[2].injectSerialTestData);
                            break;
                        }
                    case (2):
                        {
                            break;
                        }
                    case (3):
                        {
                            ix_inputs[3].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[2].injectSerialTestData);
                            break;
                        }
                    case (0):
                    default:
                        {
                            ix_inputs[0].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[2].injectSerialTestData);
                            break;
                        }
                }
            }
            // Setup stays disabled while the input runs, so its block settings cannot be changed
            // under an open port.
            btn_run3.Enabled = false;
            btn_setup3.Enabled = false;
            btn_stop3.Enabled = true;
        }
    }
    /// <summary>
    /// Same flow for input 4 (ix_inputs[3]); filter number 3 is the input itself and adds no
    /// subscription.
    /// </summary>
    private void btn_run4_Click(System.Object sender, System.EventArgs e)
    {
        if (ix_inputs[3].Open() != serialInput.serialResult.Success)
        {
            MessageBox.Show("Unable to open [" + gb_input4.Text + "]: Check settings", "Error");
        }
        else
        {
            if (ix_inputs[3].isInputFilter()) {
                switch (ix_inputs[3].InputFilterNo()) {
                    case (1):
                        {
                            ix_inputs[1].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[3].injectSerialTestData);
                            break;
                        }
                    case (2):
                        {
                            ix_inputs[2].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[3].injectSerialTestData);
                            break;
                        }
                    // Case 3 points at ix_inputs[3], which is this input, so no handler is added.
                    case (3):
                        {
                            break;
                        }
                    case (0):
                    default:
                        {
                            ix_inputs[0].onSerialAvailable +=
                                new serialInput.DownStreamFilter(ix_inputs[3].injectSerialTestData);
                            break;
                        }
                }
            }
            btn_run4.Enabled = false;
            btn_setup4.Enabled = false;
            btn_stop4.Enabled = true;
        }
    }

    /// <summary>
    /// Undoes the wiring made when input 1 was run, resets its buttons, then shuts the port down.
    /// </summary>
    private void btn_stop1_Click(System.Object sender, System.EventArgs e)
    {

		// Removing with a freshly built delegate works because delegate equality compares target
		// and method, so it matches the one added at run time; if no matching handler was added,
		// the -= leaves the event unchanged.
		if (ix_inputs[0].isInputFilter()) {
            switch (ix_inputs[0].InputFilterNo()) {
                case (1):
                    {
                        ix_inputs[1].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData);
                        break;
                    }
                case (2):
                    {
                        ix_inputs[2].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData);
                        break;
                    }
                case (3):
                    {
                        ix_inputs[3].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData);
                        break;
                    }
                // Unlike the other stop handlers, 0 and any unlisted number remove nothing here,
                // since 0 names input 1 itself.
                default:
                    {
                        break;
                    }
            }
        }

        // Input 1 also has a Test button, which is re-enabled together with Run and Setup.
        btn_run1.Enabled = true;
        btn_test1.Enabled = true;
        btn_setup1.Enabled = true;
        btn_stop1.Enabled = false;
        
        // Shutdown comes after the unsubscription, so the source input no longer calls into this
        // input once it is closed.
        ix_inputs[0].shutdown(false);
    }
    /// <summary>
    /// Mirrors btn_run2_Click: removes input 2's handler from the same source chosen at run time,
    /// so the switch must stay in step with the run handler.
    /// </summary>
    private void btn_stop2_Click(System.Object sender, System.EventArgs e)
    {

		if (ix_inputs[1].isInputFilter()) {
            switch (ix_inputs[1].InputFilterNo()) {
                case (1):
                    {
                        break;
                    }
                case (2):
                    {
                        ix_inputs[2].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[1].injectSerialTestData);
                        break;
                    }
                case (3):
                    {
                        ix_inputs[3].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[1].injectSerialTestData);
                        break;
                    }
                // 0 and out-of-range numbers remove from ix_inputs[0], matching the default branch
                // used when the input was run.
                case (0):
                default:
                    {
                        ix_inputs[0].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[1].injectSerialTestData);
                        break;
                    }
            }
        }

        btn_run2.Enabled = true;
        btn_setup2.Enabled = true;
        btn_stop2.Enabled = false;
        ix_inputs[1].shutdown(false);
    }
    /// <summary>
    /// Removes input 3's handler from the source picked by its filter number, with the same
    /// case-to-input mapping as btn_run3_Click.
    /// </summary>
    private void btn_stop3_Click(System.Object sender, System.EventArgs e)
    {
        if (ix_inputs[2].isInputFilter()) {
            switch (ix_inputs[2].InputFilterNo()) {
                case (1):
                    {
                        ix_inputs[1].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[2].injectSerialTestData);
                        break;
                    }
                case (2):
                    {
                        break;
                    }
                case (3):
                    {
                        ix_inputs[3].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[2].injectSerialTestData);
                        break;
                    }
                case (0):
                default:
                    {
                        ix_inputs[0].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[2].injectSerialTestData);
                        break;
                    }
            }
        }

        btn_run3.Enabled = true;
        btn_setup3.Enabled = true;
        btn_stop3.Enabled = false;
        ix_inputs[2].shutdown(false);
    }
    /// <summary>
    /// Removes input 4's handler from its source, resets the buttons, then shuts the port down.
    /// </summary>
    private void btn_stop4_Click(System.Object sender, System.EventArgs e)
    {

        if (ix_inputs[3].isInputFilter()) {
            switch (ix_inputs[3].InputFilterNo()) {
                case (1):
                    {
                        ix_inputs[1].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[3].injectSerialTestData);
                        break;
                    }
                case (2):
                    {
                        ix_inputs[2].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[3].injectSerialTestData);
                        break;
                    }
                // With filter number 3 the handler is removed from ix_inputs[3] itself;
                // btn_run4_Click added nothing in this case, so this removal finds no match.
                case (3):
                    {
                        ix_inputs[3].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[3].injectSerialTestData);
                        break;
                    }
                case (0):
                default:
                    {
                        ix_inputs[0].onSerialAvailable -=
                            new serialInput.DownStreamFilter(ix_inputs[3].injectSerialTestData);
                        break;
                    }
            }
        }

        btn_run4.Enabled = true;
        btn_setup4.Enabled = true;
        btn_stop4.Enabled = false;
        ix_inputs[3].shutdown(false);
    }
    #endregion





    /// <summary>
    /// Opens the modal setup dialog for output 1, then reapplies its stream layout and switches the
    /// form between overlay and raw display depending on the chosen port.
    /// </summary>
    private void btn_outputSetup_Click(System.Object sender, System.EventArgs e)
    {

        // m_overlay is passed by ref, so the dialog's constructor can replace the form's overlay
        // object.
        SerialOutputSetup2 wf_setup = new SerialOutputSetup2(ix_options, 1, ref m_overlay, m_MSTinfo, ix_nexusFields);
        wf_setup.ig_ParentGroupbox = gb_output1;
        wf_setup.iw_ParentTypewriter = iw_typewriter2;
        wf_setup.iw_TELNEREXForm = this;
        // iw_setup refers to the dialog only while it is showing; ShowDialog blocks until it
        // closes, after which the reference is cleared.
        iw_setup = wf_setup;
        wf_setup.ShowDialog(this);
        iw_setup = null;

        // Whether or not output 1 is open, the stream configuration from ix_options is reapplied
        // and its field list is shown in sle_out_fields1.
        if (ix_outputs[0].isOpen == false)
        {
            ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
            sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();
        }
        else
        {
            ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
            sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();
        }

        
        // A port name containing "OVERLAY" selects the overlay target: the overlay checkbox
        // replaces the raw output box.
        if (ix_options.gx_serialOut1.serialConfig.serialPort.Contains("OVERLAY"))
        {
            // In remote-controlled mode the overlay checkbox stays hidden even for an overlay
            // target.
            if (!ib_RemoteControlled)
                cb_overlay.Visible = true;
            sle_out_raw1.Visible = false;
            // An already open typewriter reloads its fields so it reflects the new settings.
            if (iw_typewriter2 != null)
            {
                iw_typewriter2.requestFieldRefresh();
            }
            
        }
        else
        {
            // Leaving the overlay target hides the checkbox, shows raw output, and asks whether to
            // close an open typewriter.
            cb_overlay.Visible = false;
            sle_out_raw1.Visible = true;
            if (iw_typewriter2 != null)
            {
                // The default button is Button2 (No), so pressing Enter keeps the typewriter open.
                DialogResult wi_rc = MessageBox.Show("You have de-selected the Overlay target.\n\nWould you like to close the overlay typewriter ?", "Close Overlay TypeWriter",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Hand,
                                                    MessageBoxDefaultButton.Button2);
                // On Yes the reference is cleared here as well as by the close callback, so
                // cb_overlay_Click can open a new typewriter.
                if (wi_rc == DialogResult.Yes) { iw_typewriter2.requestClose(); iw_typewriter2 = null; }
                else iw_typewriter2.requestFieldRefresh();
            }
        }
    }

    /// <summary>
    /// Same flow as btn_outputSetup_Click for output 2, using m_overlay2, gb_output2 and the
    /// secondary typewriter.
    /// </summary>
    private void btn_output2Setup_Click(System.Object sender, System.EventArgs e)
    {
        // Without m_overlay2 the second output has no overlay to edit, so the handler does
        // nothing; the other output-2 handlers use the same guard.
        if (m_overlay2 == null) return;

        SerialOutputSetup2 wf_setup = new SerialOutputSetup2(ix_options, 2, ref m_overlay2, m_MSTinfo, ix_nexusFields);
        wf_setup.ig_ParentGroupbox = gb_output2;
        wf_setup.iw_ParentTypewriter = iw_typewriter2secondary;
        wf_setup.iw_TELNEREXForm = this;
        iw_setup = wf_setup;
        wf_setup.ShowDialog(this);
        iw_setup = null;

        if (ix_outputs[1].isOpen == false)
        {
            ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
            sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();
        }
        else
        {
            ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
            sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();
        }

        if (ix_options.gx_serialOut2.serialConfig.serialPort.Contains("OVERLAY"))
        {
            if (!ib_RemoteControlled)
                cb_overlay2.Visible = true;
            sle_out_raw2.Visible = false;
            if (iw_typewriter2secondary != null)
            {
                iw_typewriter2secondary.requestFieldRefresh();
            }
        }
        else
        {
            cb_overlay2.Visible = false;
            sle_out_raw2.Visible = true;
            if (iw_typewriter2secondary != null)
            {
                DialogResult wi_rc = MessageBox.Show("You have de-selected the Overlay target.\n\nWould you like to close the overlay typewriter ?", "Close Overlay TypeWriter",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Hand,
                                                    MessageBoxDefaultButton.Button2);
                if (wi_rc == DialogResult.Yes) { iw_typewriter2secondary.requestClose(); iw_typewriter2secondary = null; }
                else iw_typewriter2secondary.requestFieldRefresh();
            }
        }
    }

    /// <summary>
    /// Opens output 1 against m_overlay and, only on success, enables Stop and disables Run and
    /// Setup.
    /// </summary>
    private void btn_runOutput_Click(System.Object sender, System.EventArgs e)
    {
        if (ix_outputs[0].Open(ref m_overlay) != serialOutput.serialResult.Success)
        {
            MessageBox.Show("Unable to open [" + gb_output1.Text + "]: Check settings", "Error");
        }
        else
        {
            btn_stopOutput.Enabled = true;
            btn_runOutput.Enabled = false;
            btn_outputSetup.Enabled = false;
        }
    }

    /// <summary>
    /// Output 2 handlers return silently when either the second output or its overlay is missing,
    /// so those buttons have no effect in that state.
    /// </summary>
    private void btn_runOutput2_Click(System.Object sender, System.EventArgs e)
    {
        if (ix_outputs[1] == null) return;
        if (m_overlay2 == null) return;
        if (ix_outputs[1].Open(ref m_overlay2) != serialOutput.serialResult.Success)
        {
            MessageBox.Show("Unable to open [" + gb_output2.Text + "]: Check settings", "Error");
        }
        else
        {
            btn_stopOutput2.Enabled = true;
            btn_runOutput2.Enabled = false;
            btn_output2Setup.Enabled = false;
        }
    }



    /// <summary>
    /// Sends one test update through output 1, opening the port first if it is closed.
    /// </summary>
    private void btn_testOut1_Click(System.Object sender, System.EventArgs e)
    {
        // wast_used records whether the port was already open before the test, so the buttons are
        // only touched when this handler opened it.
        bool wast_used = false;
        if (ix_outputs[0].isOpen) wast_used = true;
        else
        {
            wast_used = false;
            // A failed open aborts the test before any data is sent.
            if (ix_outputs[0].Open(ref m_overlay) != serialOutput.serialResult.Success)
            {
                MessageBox.Show("Unable to open Output serial device : Check settings", "Error");
                return;
            }
        }
        // Pushes ix_properties[0] through the output; output 2's test sends the same property set.
        ix_outputs[0].dataUpdate(1, ref ix_properties[0], true);
        // A port opened for the test stays open, so Run and Stop are switched to match the running
        // state.
        if (!wast_used)
        {
            btn_runOutput.Enabled = false;
            btn_stopOutput.Enabled = true;
        }
    }

    /// <summary>
    /// Same test flow for output 2, guarded by the same null checks as the other output-2 handlers.
    /// </summary>
    private void btn_testOut2_Click(System.Object sender, System.EventArgs e)
    {
        if (ix_outputs[1] == null) return;
        if (m_overlay2 == null) return;
        bool wast_used = false;
        if (ix_outputs[1].isOpen) wast_used = true;
        else
        {
            wast_used = false;
            if (ix_outputs[1].Open(ref m_overlay2) != serialOutput.serialResult.Success)
            {
                MessageBox.Show("Unable to open Output serial device : Check settings", "Error");
                return;
            }
        }
        ix_outputs[1].dataUpdate(1, ref ix_properties[0], true);
        if (!wast_used)
        {
            btn_runOutput2.Enabled = false;
            btn_stopOutput2.Enabled = true;
        }
    }


    /// <summary>
    /// Resets output 1's buttons, then shuts it down.
    /// </summary>
    private void btn_stopOutput_Click(System.Object sender, System.EventArgs e)
    {
        btn_stopOutput.Enabled = false;
        btn_runOutput.Enabled = true;
        btn_outputSetup.Enabled = true;
        ix_outputs[0].shutdown(false);
    }

    private void btn_stopOutput2_Click(System.Object sender, System.EventArgs e)
    {
        if (ix_outputs[1] == null) return;
        if (m_overlay2 == null) return;
        btn_stopOutput2.Enabled = false;
        btn_runOutput2.Enabled = true;
        btn_output2Setup.Enabled = true;
        ix_outputs[1].shutdown(false);
    }

    #endregion

    #region TELNEREXForm functions

    /// <summary>
    /// Each tick closes the form only after every stream has closed; any open output or input
    /// returns early so a later tick can try again.
    /// </summary>
    private void t_closePending_Tick(System.Object sender, System.EventArgs e)
    {
        if (ix_outputs[0].isOpen == true) return;
        // ix_outputs[1] may be null, so it only blocks closing when it exists and is open.
        if (ix_outputs[1] != null)
            if (ix_outputs[1].isOpen == true) return;

        int i;
        // Checks all four inputs, which requires ix_inputs to hold at least four entries.
        for (i = 0; i < 4; i++) if (ix_inputs[i].isOpen == true) return;

        Close();
    }

    #endregion

    #region Menu command handlers
    /// <summary>
    /// The setup menu items reuse the matching button handlers, so menu and button follow the same
    /// path.
    /// </summary>
    private void setupInput1ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        button1_Click(sender, e);
    }

    private void setupInput2ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        button2_Click(sender, e);
    }

    private void setupInput3ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        button3_Click(sender, e);
    }

    private void setupInput4ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        button4_Click(sender, e);
    }

    private void setupOutputToolStripMenuItem_Click(object sender, EventArgs e)
    {
        btn_outputSetup_Click(sender, e);
    }

    /// <summary>
    /// Shows a fixed message; no update lookup is performed.
    /// </summary>
    private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MessageBox.Show("You are on the latest update of this release.\n\nCheck with PelnoVo support for upgrades to newer releases.", "PelnoVo Marine : Software Update Query");
    }

    /// <summary>
    /// Creates a new about box on each use and shows it non-modally, owned by this form.
    /// </summary>
    private void aboutTELNEREXToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ix_about = new AboutBox(ref ix_options);
        ix_about.Show(this);
        ix_about.BringToFront();
        // Starts t_closeAbout, the timer tied to the about box.
        t_closeAbout.Enabled = true;
        ix_about.Focus();
    }

    /// <summary>
    /// Loads the default registry profile and pushes its settings into every input and output.
    /// </summary>
    private void defaultToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // loadREG overwrites the settings in ix_options, which must happen before the setBlockInfo
        // calls below read them.
        ix_options.loadREG(ix_options.regDefaultKey, ix_options.regDefaultBase);
        toolStripTextBox1.Text = "ProfileSelected: Default";

        // Pairing is fixed: ix_inputs[n] takes gx_blockIn(n+1), and each field box shows the
        // resulting property bag.
        ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
        sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();

        ix_inputs[1].setBlockInfo(ix_options.gx_blockIn2.dataBlockConfig);
        sle_in_fields2.Text = ix_inputs[1].getPropertyBag().dump();

        ix_inputs[2].setBlockInfo(ix_options.gx_blockIn3.dataBlockConfig);
        sle_in_fields3.Text = ix_inputs[2].getPropertyBag().dump();

        ix_inputs[3].setBlockInfo(ix_options.gx_blockIn4.dataBlockConfig);
        sle_in_fields4.Text = ix_inputs[3].getPropertyBag().dump();

        // ix_outputs[1] is used without the null check the output-2 button handlers apply.
        ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
        sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();

        ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
        sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();
        // resetComsGui runs last, after every stream has its new configuration.
        resetComsGui();
    }

    /// <summary>
    /// Same as the default profile except the registry path has "\\Profile1" appended to the base,
    /// e.g. base plus "\\Profile1".
    /// </summary>
    private void profile1ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ix_options.loadREG(ix_options.regDefaultKey, ix_options.regDefaultBase + "\\Profile1");
        toolStripTextBox1.Text = "ProfileSelected: #1";

        ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
        sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();

        ix_inputs[1].setBlockInfo(ix_options.gx_blockIn2.dataBlockConfig);
        sle_in_fields2.Text = ix_inputs[1].getPropertyBag().dump();

        ix_inputs[2].setBlockInfo(ix_options.gx_blockIn3.dataBlockConfig);
        sle_in_fields3.Text = ix_inputs[2].getPropertyBag().dump();

        ix_inputs[3].setBlockInfo(ix_options.gx_blockIn4.dataBlockConfig);
        sle_in_fields4.Text = ix_inputs[3].getPropertyBag().dump();

        ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
        sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();

        ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
        sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();
        resetComsGui();
    }

    /// <summary>
    /// Loads registry profile 2 from base + "\\Profile2" and reapplies all stream settings.
    /// </summary>
    private void profile2ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ix_options.loadREG(ix_options.regDefaultKey, ix_options.regDefaultBase + "\\Profile2");
        toolStripTextBox1.Text = "ProfileSelected: #2";

        ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
        sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();

        ix_inputs[1].setBlockInfo(ix_options.gx_blockIn2.dataBlockConfig);
        sle_in_fields2.Text = ix_inputs[1].getPropertyBag().dump();

        ix_inputs[2].setBlockInfo(ix_options.gx_blockIn3.dataBlockConfig);
        sle_in_fields3.Text = ix_inputs[2].getPropertyBag().dump();

        ix_inputs[3].setBlockInfo(ix_options.gx_blockIn4.dataBlockConfig);
        sle_in_fields4.Text = ix_inputs[3].getPropertyBag().dump();

        ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
        sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();

        ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
        sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();
        resetComsGui();
    }

    /// <summary>
    /// Loads registry profile 3 from base + "\\Profile3" and reapplies all stream settings.
    /// </summary>
    private void profile3ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ix_options.loadREG(ix_options.regDefaultKey, ix_options.regDefaultBase + "\\Profile3");
        toolStripTextBox1.Text = "ProfileSelected: #3";

        ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
        sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();

        ix_inputs[1].setBlockInfo(ix_options.gx_blockIn2.dataBlockConfig);
        sle_in_fields2.Text = ix_inputs[1].getPropertyBag().dump();

        ix_inputs[2].setBlockInfo(ix_options.gx_blockIn3.dataBlockConfig);
        sle_in_fields3.Text = ix_inputs[2].getPropertyBag().dump();

        ix_inputs[3].setBlockInfo(ix_options.gx_blockIn4.dataBlockConfig);
        sle_in_fields4.Text = ix_inputs[3].getPropertyBag().dump();

        ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
        sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();

        ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
        sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();
        resetComsGui();
    }


    /// <summary>
    /// Writes the current ix_options settings back to the registry.
    /// </summary>
    private void saveConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ix_options.saveREG(false);
    }



    /// <summary>
    /// Both flags are updated before Close() is called, so any handling that Close triggers already
    /// sees them.
    /// </summary>
    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ib_RemoteControlled = false;
        ib_allowClose = true;
        Close();
    }


    #endregion

    /// <summary>
    /// Opens a new non-modal PythonTester window on each click; no reference to it is kept.
    /// </summary>
    private void btn_pyTest_Click(object sender, EventArgs e)
    {
        PythonTester pt = new PythonTester();
        pt.Show();
    }

	#region OverlayTypeWriter
	/// <summary>
	/// Opens the primary overlay typewriter for output 1; the null check allows only one such
	/// window at a time.
	/// </summary>
	private void cb_overlay_Click(object sender, EventArgs e)
    {
        if (iw_typewriter2 != null) return;
        
        // The typewriter gets output 1's stream configuration and m_overlay by ref, so its
        // constructor can replace the overlay object.
        iw_typewriter2 = new OverlayTypeWriter2(ref ix_options,
                                    1,
                                    ix_options.gx_streamOut1.dataStreamConfig,
                                    ref m_overlay, 
                                    true,
                                    m_MSTinfo,
                                    ix_nexusFields);
        iw_typewriter2.iw_MSTinstance = this;
        // The close callback saves the overlay and clears iw_typewriter2, which allows another
        // typewriter to open later.
        iw_typewriter2.icb_CloseEvent += new OverlayTypeWriter2.OverlayTypeWriter2Callback(wf_typewriter2Closed);
        iw_typewriter2.Show();
        // Location is set after Show, placing the window at the form's top-left corner.
        iw_typewriter2.Location = Location;
    }

    /// <summary>
    /// Opens the secondary typewriter for output 2, only when none is open and m_overlay2 exists.
    /// </summary>
    private void cb_overlay2_Click(object sender, EventArgs e)
    {
        if (iw_typewriter2secondary != null) return;
        if (m_overlay2 == null) return;

        iw_typewriter2secondary = new OverlayTypeWriter2(ref ix_options,
                                    2,
                                    ix_options.gx_streamOut2.dataStreamConfig,
                                    ref m_overlay2,
                                    true,
                                    m_MSTinfo,
                                    ix_nexusFields);
        iw_typewriter2secondary.iw_MSTinstance = this;
        iw_typewriter2secondary.icb_CloseEvent += new OverlayTypeWriter2.OverlayTypeWriter2Callback(wf_typewriter2ClosedSecondary);
        iw_typewriter2secondary.Show();
        iw_typewriter2secondary.Location = Location;
    }


    /*      NOTE.. these 2 functions are called directly from the typewriter
     *              issue when remotely called - only want this to work in non-remote mode
    */
    public void wf_typewriter2OpenSecondary( object Sender )
    {
        // Same construction as cb_overlay2_Click, reachable from outside the form; it opens
        // nothing if a secondary typewriter exists or m_overlay2 is null.
        if (iw_typewriter2secondary != null) return;
        if (m_overlay2 == null) return;

        iw_typewriter2secondary = new OverlayTypeWriter2(ref ix_options,
                                    2,
                                    ix_options.gx_streamOut2.dataStreamConfig,
                                    ref m_overlay2,
                                    true,
                                    m_MSTinfo,
                                    ix_nexusFields);
        iw_typewriter2secondary.iw_MSTinstance = this;
        iw_typewriter2secondary.icb_CloseEvent += new OverlayTypeWriter2.OverlayTypeWriter2Callback(wf_typewriter2ClosedSecondary);
        iw_typewriter2secondary.Show();
        iw_typewriter2secondary.Location = Location;
    }

    /// <summary>
    /// Close callback for the secondary typewriter: saves its overlay and frees the slot.
    /// </summary>
    public void wf_typewriter2ClosedSecondary( object Sender )
    {
        // When m_overlay2 is null nothing is saved and iw_typewriter2secondary is not cleared.
        if (m_overlay2 != null)
        {
            // The sender's type is recognised by its ToString() text; a sender whose text contains
            // the wide typewriter's name skips the template save.
            string ws_temp = Sender.ToString();

            if (ws_temp.Contains( "PelnoVo.OverlayTypeWriterWide") == true)
            {
            }
            else
            {
                // Any other sender is cast to OverlayTypeWriter2, which throws if it is some other
                // type.
                OverlayTypeWriter2 w_tw = (OverlayTypeWriter2)Sender;
                //...NOTE template should only be on disk in this case
                w_tw.cf_saveOverlay(m_overlay2.templatePath);
            }

            // The overlay is saved in both cases, after any template save.
            m_overlay2.save();

            iw_typewriter2secondary = null;
        }
    }

    /// <summary>
    /// Close callback for the primary typewriter: restores the window, saves the overlay and frees
    /// the slot.
    /// </summary>
    public void wf_typewriter2Closed(object Sender)
    {
        string ws_temp = Sender.ToString();
        // The window is restored to normal unless the typewriter was opened remotely; the flag is
        // then cleared for the next opening.
        if (!ib_tw_remoteOpened) WindowState = FormWindowState.Normal;
        ib_tw_remoteOpened = false;

        // Same sender test as the secondary callback; only non-wide typewriters save the template
        // to m_overlay.templatePath.
        if (ws_temp.Contains("PelnoVo.OverlayTypeWriterWide") == true)
        {
        }
        else
        {
            OverlayTypeWriter2 w_tw = (OverlayTypeWriter2)Sender;
            //...NOTE template should only be on disk in this case
            w_tw.cf_saveOverlay(m_overlay.templatePath);
        }
        m_overlay.save();

        // Clearing the reference lets cb_overlay_Click open a new typewriter.
        iw_typewriter2 = null;
    }
	#endregion

	#region Send2DVR
	/// <summary>
	/// Sends only when a window handle has been stored, always with message number 1083.
	/// </summary>
	public void send2DVR(int msgType, IntPtr data)
	{
		if (ix_DVR_hWnd != IntPtr.Zero) send2DVR(ix_DVR_hWnd, 1083, msgType, data);

	}

	public static void send2DVR(IntPtr hWnd, int msg, int msgType, IntPtr data)
	{
		// Passes the handle and message number unchanged, msgType widened to IntPtr, and data as
		// given.
		SendMessage(hWnd, msg, (IntPtr)msgType, data);

		return;
	}

	#endregion

}

}
