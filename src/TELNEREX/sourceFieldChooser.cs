/*
 * A dialog for building an overlay output string from field tokens of the form ${id},
 * ${id:C<column>F<n>} or ${id:S<column>F<n>}, with an optional trailing + on the field number. The
 * load handler fills three list boxes from the four input blocks in ix_pOptions and from the
 * optional MSTinfo and nexusFields sources. Picking a list item stores its text in
 * is_valueSelected; the cut/split controls and parseValue turn it into a preview token, and
 * addToOutput inserts that token at the caret in the output box. A default string passed to the
 * constructor is parsed back into those controls, and on close the output box text becomes the
 * value read through outputField.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TELNEREX
{
    public partial class sourceFieldChooser : Form
    {
        /// <summary>
        /// Supplies the four input data blocks whose field names populate the serial input list on
        /// load.
        /// </summary>
        dvrOptions ix_pOptions;

        private GroupBox groupBox1;
        private ListBox lb_inputFields;
        private TextBox sle_output;
        private Label label1;
        private GroupBox groupBox4;
        private ListBox lb_dvrFields;
        private GroupBox groupBox2;
        private ListBox lb_external;
        private Button btn_apply;
        private Button btn_cancel;
        private Timer timer1;
        private Button btn_add;
        private RadioButton rb_none;
        private RadioButton rb_split;
        private RadioButton rb_cut;
        private ComboBox ddlb_field;
        private Label st_column;
        private Label st_field;
        private CheckBox cbx_singleField;
        private TextBox sle_column;
        private TextBox sle_selected;

        /// <summary>
        /// Result read by the caller after the dialog closes.
        /// </summary>
        public string outputField
        {
            get { return m_output;  }
        }

        private string m_output = "";
        /// <summary>
        /// Records which list box last received focus ("input", "dvr" or "external"); it stays
        /// empty until one is entered.
        /// </summary>
        private string is_fieldSelected = "";
        /// <summary>
        /// Raw item text or parsed id that preview and ADD build tokens from; it stays empty until
        /// a list selection or a parsed default sets it.
        /// </summary>
        private string is_valueSelected = "";

        // function accessible data
        private bool bHasDVR = false;
        private bool bHasDDL = false;
        private bool bHasEINSPECT = false;
        private bool bHasNexus = false;

        /// <summary>
        /// Optional sources: when null, the load handler adds no external or DVR entries from them.
        /// </summary>
        private PelnoVo.NEXUS.nexusFields ix_nexusFields = null;
        private PelnoVo.SyriTixHD.MSTinfo ix_MSTinfo = null;




        /// <summary>
        /// This overload never disables timer1, so the designer placeholder in the output box is
        /// cleared on the first tick, about one second after creation.
        /// </summary>
        public sourceFieldChooser(dvrOptions aOptions, string aMsg = "")
        {
            ix_pOptions = aOptions;
            InitializeComponent();
        }

        /// <summary>
        /// Passing a non-null MSTinfo or nexusFields enables those sources, and a default value
        /// pre-loads the output box and the cut/split controls.
        /// </summary>
        public sourceFieldChooser(dvrOptions aOptions, PelnoVo.SyriTixHD.MSTinfo aMSTinfo, PelnoVo.NEXUS.nexusFields aNexusFields, string aDefaultValue="")
        {
            ix_pOptions = aOptions;
            if (aMSTinfo != null)
            {
                ix_MSTinfo = aMSTinfo;
                bHasDDL = true;
                bHasDVR = true;
                bHasEINSPECT = true;
            }
            if (aNexusFields != null)
            {
                ix_nexusFields = aNexusFields;
                bHasNexus = true;
            }
            // Must run before the default-value block, because parseOutputToSelected and
            // parseValue read and set controls created here.
            InitializeComponent();

            if (aDefaultValue != "" && aDefaultValue != "None")
            {
                // Stops the one-shot timer so it cannot blank the default that is written into the
                // output box next.
                timer1.Enabled = false;
                sle_output.Text = aDefaultValue;
                m_output = aDefaultValue;
                // Only the first ${...} token is decoded: "${I1F03 Speed:C64F2+} km" checks CUT,
                // sets column 64, field 2 and clears SINGLE FIELD, and the preview is rebuilt as
                // "${I1F03 Speed:C64F2+}".
                sle_selected.Text = parseValue(parseOutputToSelected(aDefaultValue));
            }
        }

        /// <summary>
        /// Each of the four blocks contributes up to 12 slots, labelled block and slot, for example
        /// I2F05 for block 2, index 4.
        /// </summary>
        private void sourceFieldChooser_Load(object sender, EventArgs e)
        {
            List<string> list = new List<string>();
            int i;
            string fieldName;

            // deal with input fields
            for (i = 0; i < 12; i++)
            {
                fieldName = ix_pOptions.gx_blockIn1.dataBlockConfig.getFieldName(i);
                // Empty or "None" slots are skipped, so slot numbers in the list can have gaps.
                if (fieldName == "" || fieldName == "None") continue;
                // With source id 0 and SourceType other than 2, the stored name is shown through
                // serialInput.getNameFromPython; otherwise it is shown as stored.
                if (ix_pOptions.gx_blockIn1.dataBlockConfig.getFieldSrcId(i) == 0 &&
                    ix_pOptions.gx_blockIn1.dataBlockConfig.SourceType != 2)
                    list.Add("I1F" + (i+1).ToString("00") + " " + serialInput.getNameFromPython(fieldName));
                else list.Add("I1F" + (i + 1).ToString("00") + " " + fieldName);
            }
            for (i = 0; i < 12; i++)
            {
                fieldName = ix_pOptions.gx_blockIn2.dataBlockConfig.getFieldName(i);
                if (fieldName == "" || fieldName == "None") continue;
                if (ix_pOptions.gx_blockIn2.dataBlockConfig.getFieldSrcId(i) == 0 &&
                    ix_pOptions.gx_blockIn2.dataBlockConfig.SourceType != 2)
                    list.Add("I2F" + (i + 1).ToString("00") + " " + serialInput.getNameFromPython(fieldName));
                else list.Add("I2F" + (i + 1).ToString("00") + " " + fieldName);
            }
            for (i = 0; i < 12; i++)
            {
                fieldName = ix_pOptions.gx_blockIn3.dataBlockConfig.getFieldName(i);
                if (fieldName == "" || fieldName == "None") continue;
                if (ix_pOptions.gx_blockIn3.dataBlockConfig.getFieldSrcId(i) == 0 &&
                    ix_pOptions.gx_blockIn3.dataBlockConfig.SourceType != 2)
                    list.Add("I3F" + (i + 1).ToString("00") + " " + serialInput.getNameFromPython(fieldName));
                else list.Add("I3F" + (i + 1).ToString("00") + " " + fieldName);
            }
            for (i = 0; i < 12; i++)
            {
                fieldName = ix_pOptions.gx_blockIn4.dataBlockConfig.getFieldName(i);
                if (fieldName == "" || fieldName == "None") continue;
                if (ix_pOptions.gx_blockIn4.dataBlockConfig.getFieldSrcId(i) == 0 &&
                    ix_pOptions.gx_blockIn4.dataBlockConfig.SourceType != 2)
                    list.Add("I4F" + (i + 1).ToString("00") + " " + serialInput.getNameFromPython(fieldName));
                else list.Add("I4F" + (i + 1).ToString("00") + " " + fieldName);
            }
            // Added in one batch after all four blocks are collected, so the list keeps block
            // order and then slot order.
            lb_inputFields.Items.AddRange(list.ToArray());

            // deal with DDL fields
            if (ix_MSTinfo!=null)
            {
                string[] providers = ix_MSTinfo.getProviderListAsArray();
                for (i = 0; i < providers.Length; i++)
                {
                    // The provider name picks the target list and the prefix passed to
                    // getParamListAsArray: DVR goes to the core list with I5F-, DDL and EINSPECT
                    // go to the external list with I6F-, NEXUS with I7F-, and any other provider
                    // with I8F-.
                    switch (providers[i])
                    {
                        case "DVR": lb_dvrFields.Items.AddRange(ix_MSTinfo.getParamListAsArray("DVR", "I5F-")); break;
                        case "DDL": lb_external.Items.AddRange(ix_MSTinfo.getParamListAsArray("DDL", "I6F-")); break;
                        case "EINSPECT": lb_external.Items.AddRange(ix_MSTinfo.getParamListAsArray("EINSPECT", "I6F-")); break;
                        case "NEXUS": lb_external.Items.AddRange(ix_MSTinfo.getParamListAsArray("NEXUS", "I7F-")); break;
                        default: lb_external.Items.AddRange(ix_MSTinfo.getParamListAsArray(providers[i], "I8F-")); break;
                    }
                }
            }
            if (ix_nexusFields != null)
            {
                // Nexus fields are appended after any MSTinfo providers, using the same I7F-
                // prefix as the NEXUS provider.
                lb_external.Items.AddRange(ix_nexusFields.ToArray(false,false,"I7F-"));
            }
        }

        /// <summary>
        /// Runs on every close path and copies the output box into m_output, so outputField
        /// reflects the box text at the moment of closing.
        /// </summary>
        private void sourceFieldChooser_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_output = sle_output.Text;
            e.Cancel = false;
        }
        #region support functions

        /// <summary>
        /// Decodes the first ${...} token of a string into the radio buttons, column box, field box
        /// and single-field check, and returns the field id. Anything it cannot decode leaves NONE
        /// checked. Changing these controls fires updateSelected along the way.
        /// </summary>
        private string parseOutputToSelected(string aValue)
        {
            // Plain text with no leading ${ is returned whole, so the caller previews it as
            // ${text}.
            if (!aValue.StartsWith("${"))
            {   // negative: no field id
                rb_none.Checked = true;
                return aValue;
            }
            string value = aValue;
            int ind = aValue.IndexOf('}');
            // A missing '}' or an empty "${}" is not decoded.
            if (ind == -1 || ind == 2)
            {
                rb_none.Checked = true;
                return aValue;
            }
            value = aValue.Substring(2, ind - 2);

            string fieldId = "";
            string attributes = "";
            string delim = "";
            int cind;

            // The id is everything before the first ':'; with no ':' the whole body is the id and
            // there are no attributes.
            ind = value.IndexOf(":");
            if (ind < 0)
            {
                fieldId = value;
                attributes = "";
                rb_none.Checked = true;
                is_valueSelected = fieldId;
                sle_selected.Text = fieldId;
                return fieldId;
            }
            fieldId = value.Substring(0, ind);
            is_valueSelected = fieldId;

            attributes = value.Substring(ind + 1);
            if (attributes == "")
            {
                rb_none.Checked = true;
                return fieldId;
            }

            // Cut mode: 'C' followed by a column, then optionally 'F', a field number and '+'.
            if (attributes[0] == 'C')
            {
                if (attributes.IndexOf("F") < 0)
                {
                    // Without F, the column runs up to the last digit: "C64" gives last digit
                    // index 2, so Substring(1, 2) is "64". An attribute with no digit after 'C'
                    // falls back to NONE.
                    ind = attributes.LastIndexOfAny("0123456789".ToCharArray());
                    if (ind > 0)
                    {
                        rb_cut.Checked = true;
                        ddlb_field.Text = "1";
                        sle_column.Text = attributes.Substring(1, ind);
                    }
                    else
                    {
                        rb_none.Checked = true;
                    }
                }
                else
                {
                    // With F, "C64F2+" splits into b = "64" and a = "2+".
                    ind = attributes.IndexOf("F");
                    string a = attributes.Substring(ind + 1);
                    string b = attributes.Substring(1, ind - 1);
                    ind = b.LastIndexOfAny("0123456789".ToCharArray())+1;
                    // Drops anything after the last digit of the column part, so "C64xF2" still
                    // yields column "64".
                    if (ind != b.Length) b = b.Substring(0, ind);
                    // A trailing '+' means more than a single field, so SINGLE FIELD is unchecked;
                    // a missing field number defaults to "1".
                    if (a.EndsWith("+"))
                    {
                        a = a.Substring(0, a.Length - 1);
                        cbx_singleField.Checked = false;
                    }
                    else cbx_singleField.Checked = true;
                    if (a == "") a = "1";
                    rb_cut.Checked = true;
                    sle_column.Text = b;
                    ddlb_field.Text = a;
                }
                return fieldId;
            }
            else if (attributes[0] == 'S')
            {
                // Split mode: 'S' followed by a column, then optionally a bracketed list, then
                // optionally 'F' with a field number and '+'.
                delim = " \t";
                if (attributes.IndexOf("[") < 0)
                {   // not using > [ < no delim list
                    // "S12" sets column 12 and field 1; a bare "S" falls back to NONE.
                    if (attributes.IndexOf("F") < 0)
                    {
                        string a = attributes.Substring(1);
                        if (a == "")
                        {
                            rb_none.Checked = true;
                            return fieldId;
                        }
                        sle_column.Text = attributes.Substring(1);
                        ddlb_field.Text = "1";
                        rb_split.Checked = true;
                    }
                    else
                    {
                        ind = attributes.IndexOf("F");
                        string b = attributes.Substring(1, ind-1);
                        string a = attributes.Substring(ind + 1);

                        if (a.EndsWith("+"))
                        {
                            a = a.Substring(0, a.Length - 1);
                            cbx_singleField.Checked = false;
                        }
                        else cbx_singleField.Checked = true;
                        if (a == "") a = "1";
                        rb_split.Checked = true;
                        ddlb_field.Text = a;
                        sle_column.Text = b;
                    }

                }
                else
                {
                    // w/ F and w/out F
                    int bind = attributes.IndexOf("[");
                    // The column is the text between 'S' and '['; an empty column such as "S[,]"
                    // falls back to NONE.
                    string b = attributes.Substring(1, bind - 1);
                    string c = attributes.Substring(bind);
                    if (b == "")
                    {
                        rb_none.Checked = true;
                        return fieldId;
                    }
                    ind = c.IndexOf("]");
                    if (ind != -1)
                    {
                        delim = c.Substring(1, ind - 1);
                    }
                    // The field number is searched from the start of the whole attribute string.
                    // If there is no F, the field box keeps its current text.
                    ind = attributes.IndexOf("F");
                    if (ind != -1)
                    {
                        string a = attributes.Substring(ind + 1);
                        if (a.EndsWith("+"))
                        {
                            a = a.Substring(0, a.Length - 1);
                            cbx_singleField.Checked = false;
                        }
                        else cbx_singleField.Checked = true;
                        if (a == "") a = "1";
                        ddlb_field.Text = a;
                    }
                    rb_split.Checked = true;
                    sle_column.Text = b;

                }
                return fieldId;
            }
            else
            {
                // Any other attribute letter keeps the id and selects NONE.
                rb_none.Checked = true;
                return fieldId;
            }
        }

        /// <summary>
        /// Builds the token for an id from the current controls. Attributes are added only when CUT
        /// or SPLIT is checked and the column is non-empty. Example: id "X", SPLIT, column 64,
        /// field 2, SINGLE FIELD unchecked gives "${X:S64F2+}".
        /// </summary>
        private string parseValue(string aValue)
        {
            string bValue = aValue;
            int selected = sle_output.SelectionStart;
            if (!rb_none.Checked)
            {
                if (sle_column.Text != "")
                {
                    if (rb_cut.Checked) bValue += ":C";
                    else bValue += ":S";
                    bValue += sle_column.Text;
                    if (ddlb_field.Text != "")
                    {
                        bValue += "F" + ddlb_field.Text;
                        if (!cbx_singleField.Checked) bValue += "+";
                    }
                }

            }
            // The id is wrapped even when it is empty, giving "${}".
            bValue = "${" + bValue + "}";
            return bValue;
        }

        /// <summary>
        /// Inserts the token for aValue at the output box caret, or appends it when the caret is at
        /// the end, then leaves the caret just after the token.
        /// </summary>
        private void addToOutput(string aValue)
        {
            string bValue = parseValue(aValue);
            int selected = sle_output.SelectionStart;
            // A caret strictly inside the text means insertion: for "AB" with caret 1 and token
            // "${X}", the result is "A${X}B" with the caret at 5.
            if (selected >= 0 && selected < sle_output.Text.Length)
            {
                string a = "";
                string b = "";
                if (selected > 0)
                {
                    a = sle_output.Text.Substring(0, selected);
                    if (selected < sle_output.Text.Length)
                    {
                        b = sle_output.Text.Substring(selected);
                    }
                    else { }
                }
                else b = sle_output.Text;
                sle_output.Text = a + bValue + b;
                sle_output.SelectionStart = selected + bValue.Length;
            }
            else
            {
                sle_output.Text += bValue;
                sle_output.SelectionStart = sle_output.Text.Length;
            }
            // Keeps m_output in step with the box, so the result is current even before the dialog
            // closes.
            m_output = sle_output.Text;

        }
        #endregion





        /// <summary>
        /// Does nothing when the list has no selection; the whole item text, including its prefix,
        /// becomes the token id.
        /// </summary>
        private void btn_addIF_Click(object sender, EventArgs e)
        {
            int index = lb_inputFields.SelectedIndex;
            if (index == -1) return;
            string selected = (string)lb_inputFields.Items[index];
            addToOutput(selected);
        }

        /// <summary>
        /// Double-click reuses the add handler with null arguments, and that handler reads the
        /// list's selection instead of its sender.
        /// </summary>
        private void lb_inputFields_DoubleClick(object sender, EventArgs e)
        {
            btn_addIF_Click(null, null);
        }

        private void lb_dvrFields_DoubleClick(object sender, EventArgs e)
        {
            btn_addDVRF_Click(null, null);
        }

        private void btn_addDVRF_Click(object sender, EventArgs e)
        {
            int index = lb_dvrFields.SelectedIndex;
            if (index == -1) return;
            string selected = (string)lb_dvrFields.Items[index];
            addToOutput(selected);
        }

        private void lb_external_DoubleClick(object sender, EventArgs e)
        {
            btn_addExternal_Click(null, null);
        }

        private void btn_addExternal_Click(object sender, EventArgs e)
        {
            int index = lb_external.SelectedIndex;
            if (index == -1) return;
            string selected = (string)lb_external.Items[index];
            addToOutput(selected);
            // Returns focus to the output box, so its caret position is used for the next
            // insertion.
            sle_output.Focus();
        }

        private void sle_output_TextChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Copies the box into m_output, then Close raises FormClosing, which copies it again.
        /// </summary>
        private void btn_apply_Click(object sender, EventArgs e)
        {
            btn_apply.Focus();
            m_output = sle_output.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            m_output = "";
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// One-shot: it clears the designer placeholder text from the output box on the first tick
        /// and then disables itself.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            sle_output.Text = "";
            timer1.Enabled = false;
        }

        /// <summary>
        /// These Enter handlers record the most recently focused list for the dispatcher below.
        /// </summary>
        private void lb_inputFields_Entered(object sender, EventArgs e)
        {
            is_fieldSelected = "input";
        }

        private void lb_dvrFields_Entered(object sender, EventArgs e)
        {
            is_fieldSelected = "dvr";
        }

        private void lb_external_Entered(object sender, EventArgs e)
        {
            is_fieldSelected = "external";
        }

        /// <summary>
        /// Forwards to the add handler of the last focused list and shows a message when no list
        /// has been entered yet.
        /// </summary>
        private void btn_add_Click(object sender, EventArgs e)
        {
            if (is_fieldSelected == "")
            {
                MessageBox.Show("Please Select a value to be added", "VALUE NOT SELECTED", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                switch (is_fieldSelected)
                {
                    case "input": btn_addIF_Click(null, null); break;
                    case "dvr": btn_addDVRF_Click(null, null); break;
                    case "external": btn_addExternal_Click(null, null); break;
                }
            }
        }

        /// <summary>
        /// Shared by all three list boxes. Deselection (-1) is ignored, so the previous value and
        /// preview stay.
        /// </summary>
        private void selectedIndexChanged(object sender, EventArgs e)
        {
            ListBox obj = (ListBox)sender;
            if (obj.SelectedIndex == -1) return;
            is_valueSelected = obj.Text;
            sle_selected.Text = parseValue(obj.Text);

        }

        /// <summary>
        /// Wired to the radio buttons, column box, field box and single-field check, so every
        /// change re-renders the preview from the remembered value.
        /// </summary>
        private void updateSelected(object sender, EventArgs e)
        {
            sle_selected.Text = parseValue(is_valueSelected);
        }

        /// <summary>
        /// The ADD button adds is_valueSelected. Before any selection it is empty, so with NONE
        /// checked this inserts "${}".
        /// </summary>
        private void btn_add_Click_1(object sender, EventArgs e)
        {
            addToOutput(is_valueSelected);
        }
    }
}
