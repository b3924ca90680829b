/*
 * The dialog builds its controls in code, and each Evaluate click sets up a one-off test input,
 * feeds it the sample text as bytes and shows what comes back. The click handler runs on the UI
 * thread and blocks on a ManualResetEvent for up to ten seconds while the input's worker thread
 * parses the block. The block callback stores the result and the property dump in two fields and
 * then signals the event. The click handler resets the event and both strings before it opens the
 * input.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace TELNEREX
{
    /// <summary>
    /// Tries a computed field expression such as "float(s3)*2#SPD2" on a sample block. The block
    /// is fed to a serialInput on a logical "Filter" port whose first field is the expression, so
    /// the result is exactly what an input's IronPython evaluation gives: s0 is the whole block,
    /// s1..sN its fields, sTIME and sTime() as in serialInput, and a failing expression gives "".
    /// </summary>
    public class PythonTester : Form
    {
        /// <summary>
        /// These controls are public fields, so other code can preset the inputs or read the
        /// outputs; the constructor creates them and gives the inputs example values.
        /// </summary>
        public TextBox sle_sample;
        public TextBox sle_separator;
        public TextBox sle_expression;
        public TextBox sle_result;
        public TextBox mle_fields;
        public Button btn_evaluate;

        /// <summary>
        /// Hand-off between the input's worker thread, which sets it once a block is parsed, and
        /// the click handler, which waits on it.
        /// </summary>
        private ManualResetEvent ix_blockDone = new ManualResetEvent(false);
        /// <summary>
        /// Written by the callback before it signals the event and read by the click handler after
        /// the wait, so the Set/WaitOne pair orders the write before the read.
        /// </summary>
        private string is_result;
        private string is_fields;

        public PythonTester()
        {
            Text = "Python Field Tester";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(460, 250);

            Label lbl_sample = new Label();
            lbl_sample.Text = "Sample block:";
            lbl_sample.SetBounds(12, 15, 100, 20);
            sle_sample = new TextBox();
            sle_sample.Text = "12.5,3.1,4.25";
            sle_sample.SetBounds(115, 12, 250, 20);

            Label lbl_separator = new Label();
            lbl_separator.Text = "Sep:";
            lbl_separator.SetBounds(375, 15, 35, 20);
            sle_separator = new TextBox();
            sle_separator.Text = ",";
            sle_separator.SetBounds(412, 12, 36, 20);

            Label lbl_expression = new Label();
            lbl_expression.Text = "Expression:";
            lbl_expression.SetBounds(12, 45, 100, 20);
            sle_expression = new TextBox();
            sle_expression.Text = "float(s3)*2#SPD2";
            sle_expression.SetBounds(115, 42, 250, 20);

            btn_evaluate = new Button();
            btn_evaluate.Text = "Evaluate";
            btn_evaluate.SetBounds(373, 40, 75, 23);
            btn_evaluate.Click += new EventHandler(btn_evaluate_Click);
            // Enter anywhere in the dialog runs the evaluation, as the button does.
            AcceptButton = btn_evaluate;

            Label lbl_result = new Label();
            lbl_result.Text = "Result:";
            lbl_result.SetBounds(12, 75, 100, 20);
            sle_result = new TextBox();
            sle_result.ReadOnly = true;
            sle_result.SetBounds(115, 72, 333, 20);

            mle_fields = new TextBox();
            mle_fields.Multiline = true;
            mle_fields.ReadOnly = true;
            mle_fields.ScrollBars = ScrollBars.Vertical;
            mle_fields.SetBounds(12, 102, 436, 136);

            Controls.Add(lbl_sample);
            Controls.Add(sle_sample);
            Controls.Add(lbl_separator);
            Controls.Add(sle_separator);
            Controls.Add(lbl_expression);
            Controls.Add(sle_expression);
            Controls.Add(btn_evaluate);
            Controls.Add(lbl_result);
            Controls.Add(sle_result);
            Controls.Add(mle_fields);
        }

        private void btn_evaluate_Click(object sender, EventArgs e)
        {
            // Field 1 is the computed field (source 0); the other slots are unnamed so only the
            // expression is evaluated. No start token: the whole line is the block.
            blockConfig lx_block = new blockConfig("", "\r\n");
            lx_block.SourceType = blockConfig.BLK_SOURCETYPE_DATA;
            lx_block.BlockUseStartToken = false;
            lx_block.FieldUseFixedWidth = false;
            // An empty separator box falls back to a comma.
            lx_block.FieldSeparator = sle_separator.Text == "" ? "," : sle_separator.Text;
            // All twelve slots first get an empty name and source f + 1; slot 0 is overwritten
            // just after the loop.
            for (int f = 0; f < 12; f++)
            {
                lx_block.setFieldName(f, "");
                lx_block.setFieldSrcId(f, f + 1);
            }
            lx_block.setFieldName(0, sle_expression.Text);
            lx_block.setFieldSrcId(0, 0);

            serialConfig lx_port = new serialConfig();
            lx_port.serialPort = "Filter";

            // The UI thread is blocked until the block arrives or the wait runs out; both branches
            // below reach the reset to the default cursor.
            Cursor = Cursors.WaitCursor;
            serialInput lx_input = new serialInput(0, lx_port, lx_block, false);
            lx_input.onBlockAvailable += new serialInput.BlockAvailableEvent(wf_onBlockAvailable);
            // Reset before opening the input, so a Set left from an earlier click cannot let
            // WaitOne return before this block is parsed.
            ix_blockDone.Reset();
            is_result = "";
            is_fields = "";
            if (lx_input.Open() == serialInput.serialResult.Success)
            {
                // The sample is sent with the same "\r\n" given to the blockConfig constructor;
                // e.g. "12.5,3.1,4.25" becomes 15 bytes.
                byte[] lb_block = System.Text.Encoding.UTF8.GetBytes(sle_sample.Text + "\r\n");
                lx_input.injectSerialTestData(lb_block, lb_block.Length);
                // On timeout the fields box gets a timeout message; the input is shut down whether
                // or not a block came.
                if (!ix_blockDone.WaitOne(TimeSpan.FromSeconds(10)))
                    is_fields = "No block parsed (timeout)";
                lx_input.shutdown(true);
            }
            else
                is_fields = "Unable to open test input";
            Cursor = Cursors.Default;

            sle_result.Text = is_result;
            mle_fields.Text = is_fields;
        }

        private void wf_onBlockAvailable(int serialChannel, qsrPropertyBag DataProperties, byte[] DataBlock,
                                         int blockLength, int blockSequenceNumber, string[] fieldFragments)
        {
            // Runs on the input's worker thread: keep the values for the click handler.
            is_result = fieldFragments[0] ?? "";
            is_fields = DataProperties.dump();
            // Signalled last, after both strings are stored, so the waiting click handler reads
            // finished values.
            ix_blockDone.Set();
        }
    }
}
