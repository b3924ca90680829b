/*
 * Builds a small fixed-size dialog entirely in code: the constructor sets the window style, then
 * creates three labels and an OK button at absolute pixel positions and adds them to the form.
 * Product name, version and date come from static members of dvrOptions; only the licensee comes
 * from the passed instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELNEREX
{
    /// <summary>
    /// Product name, version, date and licensee. Shown modelessly by TELNEREXForm, which closes
    /// it with t_closeAbout; OK closes it at once.
    /// </summary>
    public class AboutBox : Form
    {
        public Label lbl_productName;
        public Label lbl_productVersion;
        public Label lbl_licensedTo;
        public Button btn_ok;

        /// <summary>
        /// Only gs_licensed_to is read from aOptions, and its text is fixed into the label here, so
        /// later changes to the options do not update the box.
        /// </summary>
        public AboutBox(ref dvrOptions aOptions)
        {
            Text = "About " + dvrOptions.productName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            // Labels are 316px wide from x=12, leaving 12px on each side of the 340px client area;
            // OK at x=253 plus 75px also ends at 328.
            ClientSize = new Size(340, 130);

            lbl_productName = new Label();
            lbl_productName.Text = dvrOptions.productName;
            // The bold font is derived from the form's own font, so it follows the form's default.
            lbl_productName.Font = new Font(Font, FontStyle.Bold);
            lbl_productName.SetBounds(12, 12, 316, 20);

            lbl_productVersion = new Label();
            lbl_productVersion.Text = "Version " + dvrOptions.productVersion + " (" + dvrOptions.productDate + ")";
            lbl_productVersion.SetBounds(12, 38, 316, 20);

            lbl_licensedTo = new Label();
            lbl_licensedTo.Text = "Licensed to: " + aOptions.gs_licensed_to;
            lbl_licensedTo.SetBounds(12, 64, 316, 20);

            btn_ok = new Button();
            btn_ok.Text = "OK";
            btn_ok.SetBounds(253, 96, 75, 23);
            btn_ok.Click += new EventHandler(btn_ok_Click);
            // Enter clicks btn_ok, so Enter closes the box the same way OK does.
            AcceptButton = btn_ok;

            Controls.Add(lbl_productName);
            Controls.Add(lbl_productVersion);
            Controls.Add(lbl_licensedTo);
            Controls.Add(btn_ok);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
