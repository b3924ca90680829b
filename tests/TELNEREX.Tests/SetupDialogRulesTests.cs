/*
 * Drives the input setup dialog and the output field chooser on a single-threaded UI thread
 * through onSta, checking what their controls show and what they write back into the options. Each
 * test builds options for one instance, often saves them with saveREG, opens a form, works its
 * controls found by name, then asserts on control state or reloads the options to see what was
 * stored. Modal windows raised by a click are answered by a timer started before that click, since
 * PerformClick does not return until the modal window closes. The constructor and Dispose both
 * remove the instance's keys and template files, so no test sees what another left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// The input setup dialog and the output's field chooser as the main window opens them, on
    /// instance "DlgRuleTest" (its registry key and template files are removed afterwards).
    /// </summary>
    public class SetupDialogRulesTests : IDisposable
    {
        private const string INSTANCE = "DlgRuleTest";
        private const string TEMPLATE = "DlgRuleTest_template.msx";

        public SetupDialogRulesTests() { cleanUp(); }

        public void Dispose() { cleanUp(); }

        /// <summary>
        /// File.Delete does not throw for a missing file, so this runs the same before a test as
        /// after it; NMEA_template.msx is the copy the template test makes.
        /// </summary>
        private static void cleanUp()
        {
            removeKeys(INSTANCE);
            File.Delete(TEMPLATE);
            File.Delete("NMEA_template.msx");
        }

        private static bool isOn(Control parent, string name)
        {
            Control c = find<Control>(parent, name);
            // Any control that is not a CheckBox is cast to RadioButton, so a name that resolves
            // to another control type throws InvalidCastException.
            return c is CheckBox ? ((CheckBox)c).Checked : ((RadioButton)c).Checked;
        }

        private static void click(Control parent, string button)
        {
            find<Button>(parent, button).PerformClick();
        }

        // Acts on the next modal window titled title (a message box or file dialog) once it shows.
        private static void answer(string title, Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread's message loop, which the modal
            // window's own loop keeps pumping, so the polling runs while the click that opened the
            // window is still blocked. It stops before calling act, so act runs once even if the
            // window stays open across later ticks.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Text == title) { timer.Stop(); act(f); return; }
            };
            timer.Start();
        }

        private static SerialInputSetup2 open(dvrOptions opts, int input, serialInput parent = null)
        {
            // serialPort carries the input number; Show plus DoEvents lets the form's load
            // handlers fill its controls before the test reads them.
            SerialInputSetup2 setup = new SerialInputSetup2(opts) { serialPort = input, ig_ParentSerial = parent };
            setup.Show();
            Application.DoEvents();
            return setup;
        }

        [Fact]
        public void TemplateSavedFromInput1IsListedAndAppliedToInput2()
        {
            dvrOptions opts = options(INSTANCE);
            // The field name and separator set on input 1 are what the saved template must carry
            // over to input 2.
            opts.gx_blockIn1.dataBlockConfig.setFieldName(0, "HDG");
            opts.gx_blockIn1.dataBlockConfig.FieldSeparator = ";";
            opts.saveREG();
            // The working directory is read here so the path typed into the save dialog is
            // absolute and the file lands where File.Exists checks below.
            string cwd = Environment.CurrentDirectory;
            onSta(delegate
            {
                SerialInputSetup2 setup = open(opts, 1);
                // Save As shows after four quick clicks on the template box
                MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
                // OnClick is protected, so reflection raises the click directly on the group box;
                // four calls reach the count that reveals btn_saveAs.
                for (int i = 0; i < 4; i++) onClick.Invoke(find<GroupBox>(setup, "gb_template"), new object[] { EventArgs.Empty });
                Assert.True(find<Button>(setup, "btn_saveAs").Visible);
                answer("Select the MSX Template File (should end in _template)", delegate (Form f)
                {
                    // The file-name box is found by its default text and given the path without
                    // extension; the assertion below shows the saved file ends in .msx.
                    foreach (Control c in f.Controls) if (c is ComboBox && c.Text == "new_template.msx") c.Text = Path.Combine(cwd, "DlgRuleTest_template");
                    foreach (Control c in f.Controls) if (c is Button && c.Text == "Save") ((Button)c).PerformClick();
                });
                click(setup, "btn_saveAs");
                setup.Close();
            });
            Assert.True(File.Exists(TEMPLATE), "template not saved");
            File.Copy(TEMPLATE, "NMEA_template.msx");

            onSta(delegate
            {
                SerialInputSetup2 setup = open(opts, 2);
                ComboBox templates = find<ComboBox>(setup, "ddlb_template");
                // The list starts with NONE, then each template as "instance: (file)".
                Assert.Equal(new object[] { "NONE", "DlgRuleTest: (DlgRuleTest_template.msx)" }, templates.Items.Cast<object>());
                templates.SelectedIndex = 1;
                answer("APPLY TEMPLATE", delegate (Form f) { f.DialogResult = DialogResult.OK; });
                click(setup, "btn_useTemplate");
                // Applying copies the template's field name and separator into input 2's controls,
                // resets the choice to NONE and hides the apply button.
                Assert.Equal("HDG", find<TextBox>(setup, "sle_name1").Text);
                Assert.Equal(";", find<TextBox>(setup, "sle_fieldSeparator").Text);
                Assert.Equal("NONE", templates.Text);
                Assert.False(find<Button>(setup, "btn_useTemplate").Visible);
                setup.Close();
            });
            // Options reloaded from the registry show the applied field name was stored for input
            // 2.
            Assert.Equal("HDG", options(INSTANCE).gx_blockIn2.dataBlockConfig.getFieldName(0));
        }

        [Fact]
        public void SourceKindsAreReadBackAndResetRestoresTheStoredOne()
        {
            dvrOptions opts = options(INSTANCE);
            // A UDP scheme with address and port makes input 3 a UDP client.
            opts.gx_serialIn3.serialConfig.serialPort = "UDP://127.0.0.1:4001";
            opts.saveREG();
            onSta(delegate
            {
                SerialInputSetup2 setup = open(opts, 3);
                // port text, address, port, then the boxes that are on
                Func<string> source = delegate
                {
                    string s = find<TextBox>(setup, "sle_serialPort").Text + " " + find<TextBox>(setup, "sle_ip_address").Text + " " + find<TextBox>(setup, "sle_ip_port").Text;
                    foreach (string c in new[] { "cbx_ip_listener", "rb_proto_udp", "rb_proto_tcp", "rb_InputAnother" })
                        if (isOn(setup, c)) s += " " + c.Substring(c.LastIndexOf('_') + 1);
                    // " line" is added only while the baud-rate box is enabled; each box that is
                    // on adds the text after its last underscore, so cbx_ip_listener gives
                    // "listener".
                    return s + (find<ComboBox>(setup, "ddlb_baudRate").Enabled ? " line" : "");
                };
                // a UDP client
                Assert.Equal("UDP://127.0.0.1:4001 127.0.0.1 4001 udp", source());
                Assert.Equal("Input Source : UDP://127.0.0.1:4001", find<GroupBox>(setup, "gb_inputSource").Text);

                // a TCP listener typed in, then Reset
                click(setup, "btn_inputSource_toggle");
                Assert.Equal("Input Type : RAW-SERIAL-DATA", find<GroupBox>(setup, "gb_inputType").Text);
                find<RadioButton>(setup, "rb_proto_tcp").Checked = true;
                find<CheckBox>(setup, "cbx_ip_listener").Checked = true;
                Assert.Equal("TCP://0.0.0.0:4001 0.0.0.0 4001 listener tcp", source());
                // Reset re-reads the stored port string and discards the TCP listener typed in.
                click(setup, "btn_reset");
                Assert.Equal("UDP://127.0.0.1:4001 127.0.0.1 4001 udp", source());

                // another input: not itself; Apply stores it and stays open while changes were pending
                find<RadioButton>(setup, "rb_InputAnother").Checked = true;
                ComboBox clone = find<ComboBox>(setup, "ddlb_inputClone_source");
                // Index 2 is input 3 itself, which the list shows as NOT SUPPORTED; index 0 is
                // input 1.
                clone.SelectedIndex = 2;
                Assert.Equal("NOT SUPPORTED", clone.Text);
                clone.SelectedIndex = 0;
                click(setup, "btn_apply");
                // Apply writes the clone source into the options in memory; the form stays open
                // because changes were pending.
                Assert.Equal("Filter->INPUT1", opts.gx_serialIn3.serialConfig.serialPort);
                Assert.True(setup.Visible);
                opts.gx_serialIn3.serialConfig.serialPort = "TCP://127.0.0.1";
                click(setup, "btn_reset");
                // A stored TCP source with no port reads back with port 2001.
                Assert.Equal("TCP://127.0.0.1:2001 127.0.0.1 2001 tcp", source());    // the default port
                opts.gx_serialIn3.serialConfig.serialPort = "Filter->INPUT1";
                click(setup, "btn_reset");
                // With another input as source, the address and port boxes keep their previous
                // values.
                Assert.Equal("Filter->INPUT1 127.0.0.1 2001 tcp InputAnother", source());
                Assert.Equal("Filter->INPUT1", clone.Text);

                // collapsing the open section leaves both collapsed: the narrow form
                click(setup, "btn_inputSource_toggle");
                Assert.Equal(532, setup.Width);
                // Apply with nothing pending closes
                click(setup, "btn_apply");
                // With nothing pending, Apply closes the form.
                Assert.False(setup.Visible);
            });
        }

        [Fact]
        public void GridCaptureDetectsSplitsAndAddsFieldsThatApplyStores()
        {
            dvrOptions opts = options(INSTANCE);
            opts.gx_serialIn3.serialConfig.serialPort = "Filter->INPUT1";
            // An overlay source with a 24 by 4 grid; all twelve names are cleared below so the
            // stored fields are only those the dialog adds.
            opts.gx_blockIn3.dataBlockConfig.SourceType = blockConfig.BLK_SOURCETYPE_OVERLAY;
            opts.gx_blockIn3.dataBlockConfig.ovl_width = 24;
            opts.gx_blockIn3.dataBlockConfig.ovl_height = 4;
            for (int i = 0; i < 12; i++) opts.gx_blockIn3.dataBlockConfig.setFieldName(i, "");
            opts.saveREG();
            serialInput parent = new serialInput(3, opts.gx_serialIn3.serialConfig, opts.gx_blockIn3.dataBlockConfig, false);
            try
            {
                onSta(delegate
                {
                    SerialInputSetup2 setup = open(opts, 3, parent);
                    // Overlay sources label the field columns LINE, FROM and TO.
                    Assert.Equal("LINE FROM TO", find<Label>(setup, "lbl_srcField_line").Text + " " + find<Label>(setup, "lbl_offset_from").Text + " " + find<Label>(setup, "lbl_length_to").Text);
                    // the fields section's button widens the form (the other sections are collapsed)
                    click(setup, "btn_inputType_toggle");
                    Assert.Equal(532, setup.Width);
                    click(setup, "btn_fields_toggle");
                    Assert.Equal(1040, setup.Width);

                    // the live source opens the parent input, whose grid is shown
                    find<CheckBox>(setup, "cbx_liveSource").Checked = true;
                    Assert.True(parent.isOpen);
                    byte[] data = Encoding.ASCII.GetBytes("{A19DEPTH 12.5  SPD 3\r\n01/02/2024  12:30:00");
                    parent.injectSerialTestData(data, data.Length);
                    DateTime until = DateTime.Now.AddSeconds(10);
                    // Polls for up to 10 seconds, pumping messages, until grid label lbl_ovl_02
                    // shows the start of the second data line.
                    while (!find<Label>(setup, "lbl_ovl_02").Text.StartsWith("01/02/2024  12:30:00") && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(20); }

                    ListView list = find<ListView>(setup, "lv_params");
                    // Joins a row's cells with "|": line, from, to, type, text; "to" is inclusive,
                    // so "DEPTH 12.5 " spans 0 through 10, eleven characters.
                    Func<int, string> row = delegate (int i)
                    {
                        string s = "";
                        foreach (ListViewItem.ListViewSubItem sub in list.Items[i].SubItems) s += sub.Text + "|";
                        return s;
                    };
                    click(setup, "btn_tl_detect");
                    Assert.Equal(4, list.Items.Count);
                    Assert.Equal("0|0|10|Labeled Float|DEPTH 12.5 |", row(0));
                    Assert.Equal("0|12|17|Labeled Integer|SPD 3 |", row(1));
                    Assert.Equal("1|0|10|Date|01/02/2024 |", row(2));
                    Assert.Equal("1|12|20|Time|12:30:00 |", row(3));

                    list.Items[0].Selected = true;
                    // Splitting row 0 at its space gives "DEPTH" from 0 to 5 and "12.5 " from 6 to
                    // 10, so the list now has five rows.
                    click(setup, "btn_tl_split");
                    Assert.Equal("0|0|5|Labeled Float|DEPTH|", row(0));
                    Assert.Equal("0|6|10|Labeled Float|12.5 |", row(1));

                    list.SelectedIndices.Clear();
                    // Rows 1, 3 and 4 after the split are "12.5 ", the date and the time.
                    foreach (int i in new[] { 1, 3, 4 }) list.Items[i].Selected = true;
                    click(setup, "btn_tl_addSelected");
                    click(setup, "btn_apply");
                    // Apply with pending changes keeps the form open.
                    Assert.True(setup.Visible);
                    setup.Close();
                });
                // Closing the dialog must also close the input it opened through the live source.
                Assert.False(parent.isOpen, "the input opened by the dialog is left open");
                blockConfig saved = options(INSTANCE).gx_blockIn3.dataBlockConfig;
                Assert.Equal(blockConfig.BLK_SOURCETYPE_OVERLAY, saved.SourceType);
                string fields = "";
                for (int i = 0; i < 4; i++)
                    fields += saved.getFieldName(i) + "/" + saved.getFieldSrcId(i) + "/" + saved.getFieldOffset(i) + "/" + saved.getFieldLength(i) + "/" + saved.getFieldStripWS(i) + " ";
                // Stored lengths are to minus from, dropping the trailing space: 10 - 6 = 4 for
                // TLF0, 10 for DATE and 20 - 12 = 8 for TIME; the fourth slot stays unnamed.
                Assert.Equal("TLF0/0/6/4/False DATE/1/0/10/False TIME/1/12/8/False /4/0/0/False ", fields);
            }
            finally { parent.shutdown(true); }
        }

        [Fact]
        public void ChooserListsNamedInputFieldsAndReadsBackTheSlotValue()
        {
            dvrOptions opts = options(INSTANCE);
            blockConfig[] blocks = { opts.gx_blockIn1.dataBlockConfig, opts.gx_blockIn2.dataBlockConfig, opts.gx_blockIn3.dataBlockConfig, opts.gx_blockIn4.dataBlockConfig };
            foreach (blockConfig b in blocks)
                for (int i = 0; i < 12; i++) { b.setFieldName(i, ""); b.setFieldSrcId(i, i + 1); }
            blocks[0].setFieldName(0, "HDG");
            // A field named "None" is left out of the chooser list, as the expected items show.
            blocks[0].setFieldName(2, "None");
            blocks[0].setFieldName(4, "SPD");
            blocks[1].setFieldName(11, "float(s1)*2#DBL");     // a Python field: its name follows '#'
            blocks[1].setFieldSrcId(11, 0);
            blocks[3].SourceType = blockConfig.BLK_SOURCETYPE_OVERLAY;
            blocks[3].setFieldName(1, "ROW");                  // line 0 of the grid, not Python
            blocks[3].setFieldSrcId(1, 0);
            onSta(delegate
            {
                // The chooser opens on an existing slot value, whose options are parsed back into
                // the controls.
                sourceFieldChooser chooser = new sourceFieldChooser(opts, null, null, "${I2F12 DBL:S3F2+}");
                chooser.Show();
                Application.DoEvents();
                ListBox fields = find<ListBox>(chooser, "lb_inputFields");
                // Each entry is I, the input number, F, the field number counted from 1 in two
                // digits, then the name: field index 11 of input 2 gives I2F12.
                Assert.Equal(new object[] { "I1F01 HDG", "I1F05 SPD", "I2F12 DBL", "I4F02 ROW" }, fields.Items.Cast<object>());
                // the slot's value stays, its options are read back
                TextBox output = find<TextBox>(chooser, "sle_output");
                Assert.Equal("${I2F12 DBL:S3F2+}", output.Text);
                // S3F2 reads back as split, column 3, field 2.
                Assert.True(find<RadioButton>(chooser, "rb_split").Checked);
                Assert.Equal("3 2", find<TextBox>(chooser, "sle_column").Text + " " + find<ComboBox>(chooser, "ddlb_field").Text);
                Assert.False(find<CheckBox>(chooser, "cbx_singleField").Checked);

                // a CUT pick is put in at the caret
                find<RadioButton>(chooser, "rb_cut").Checked = true;
                fields.SelectedIndex = 1;
                // Choosing cut turns the S of the options into C for the picked field.
                Assert.Equal("${I1F05 SPD:C3F2+}", find<TextBox>(chooser, "sle_selected").Text);
                // With the caret at 0, Add puts the pick before the existing text.
                output.SelectionStart = 0;
                click(chooser, "btn_add");
                click(chooser, "btn_apply");
                Assert.Equal(DialogResult.OK, chooser.DialogResult);
                // Apply sets DialogResult to OK and exposes the combined text as outputField.
                Assert.Equal("${I1F05 SPD:C3F2+}${I2F12 DBL:S3F2+}", chooser.outputField);
            });
        }
    }
}
