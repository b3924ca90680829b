namespace TELNEREX
{
    partial class SerialOutputSetup2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Components
        private System.Windows.Forms.GroupBox gb_outputTarget;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ddlb_serialPort;
        private System.Windows.Forms.Label st_targetHint;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ddlb_baudRate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox ddlb_dataBits;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox ddlb_parity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox ddlb_stopBits;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox ddlb_flowControl;
        private System.Windows.Forms.GroupBox gb_stream;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox sle_streamStart;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox sle_streamEnd;
        private System.Windows.Forms.CheckBox cbx_addCRLF;
        private System.Windows.Forms.CheckBox cbx_logToCSV;
        private System.Windows.Forms.GroupBox gb_dataFields;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btn_apply;
        private System.Windows.Forms.Button btn_reset;
        private System.Windows.Forms.Button btn_close;

        /// <summary>
        /// Index 0 to 11 is output slot 1 to 12, as in streamConfig.
        /// </summary>
        private System.Windows.Forms.Label[] ig_FieldNumber = new System.Windows.Forms.Label[12];
        private System.Windows.Forms.TextBox[] ig_AddBefore = new System.Windows.Forms.TextBox[12];
        private System.Windows.Forms.TextBox[] ig_SrcField = new System.Windows.Forms.TextBox[12];
        private System.Windows.Forms.Button[] ig_SrcFieldPick = new System.Windows.Forms.Button[12];
        private System.Windows.Forms.NumericUpDown[] ig_FieldPad = new System.Windows.Forms.NumericUpDown[12];
        private System.Windows.Forms.NumericUpDown[] ig_FieldWidth = new System.Windows.Forms.NumericUpDown[12];
        private System.Windows.Forms.TextBox[] ig_AddAfter = new System.Windows.Forms.TextBox[12];
        #endregion

        private void InitializeComponent()
        {
            this.gb_outputTarget = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ddlb_serialPort = new System.Windows.Forms.ComboBox();
            this.st_targetHint = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ddlb_baudRate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ddlb_dataBits = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ddlb_parity = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ddlb_stopBits = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ddlb_flowControl = new System.Windows.Forms.ComboBox();
            this.gb_stream = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.sle_streamStart = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.sle_streamEnd = new System.Windows.Forms.TextBox();
            this.cbx_addCRLF = new System.Windows.Forms.CheckBox();
            this.cbx_logToCSV = new System.Windows.Forms.CheckBox();
            this.gb_dataFields = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.btn_apply = new System.Windows.Forms.Button();
            this.btn_reset = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.gb_outputTarget.SuspendLayout();
            this.gb_stream.SuspendLayout();
            this.gb_dataFields.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_outputTarget
            // 
            this.gb_outputTarget.Controls.Add(this.label1);
            this.gb_outputTarget.Controls.Add(this.ddlb_serialPort);
            this.gb_outputTarget.Controls.Add(this.st_targetHint);
            this.gb_outputTarget.Controls.Add(this.label2);
            this.gb_outputTarget.Controls.Add(this.ddlb_baudRate);
            this.gb_outputTarget.Controls.Add(this.label3);
            this.gb_outputTarget.Controls.Add(this.ddlb_dataBits);
            this.gb_outputTarget.Controls.Add(this.label4);
            this.gb_outputTarget.Controls.Add(this.ddlb_parity);
            this.gb_outputTarget.Controls.Add(this.label5);
            this.gb_outputTarget.Controls.Add(this.ddlb_stopBits);
            this.gb_outputTarget.Controls.Add(this.label6);
            this.gb_outputTarget.Controls.Add(this.ddlb_flowControl);
            this.gb_outputTarget.Location = new System.Drawing.Point(12, 12);
            this.gb_outputTarget.Name = "gb_outputTarget";
            this.gb_outputTarget.Size = new System.Drawing.Size(680, 84);
            this.gb_outputTarget.TabIndex = 0;
            this.gb_outputTarget.TabStop = false;
            this.gb_outputTarget.Text = "OUTPUT TARGET";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 24);
            this.label1.Name = "label1";
            this.label1.Text = "Port";
            // 
            // ddlb_serialPort
            // 
            this.ddlb_serialPort.Location = new System.Drawing.Point(60, 20);
            this.ddlb_serialPort.Name = "ddlb_serialPort";
            this.ddlb_serialPort.Size = new System.Drawing.Size(250, 21);
            this.ddlb_serialPort.TabIndex = 1;
            this.ddlb_serialPort.TextChanged += new System.EventHandler(this.ddlb_serialPort_TextChanged);
            // 
            // st_targetHint
            // 
            this.st_targetHint.AutoSize = true;
            this.st_targetHint.Location = new System.Drawing.Point(318, 24);
            this.st_targetHint.Name = "st_targetHint";
            this.st_targetHint.Text = "COMn, UDP://ip:port, TCP://ip:port, SyriTix://ip:port,camera, OVERLAY:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 54);
            this.label2.Name = "label2";
            this.label2.Text = "Baud";
            // 
            // ddlb_baudRate
            // 
            this.ddlb_baudRate.Items.AddRange(new object[] {"1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200"});
            this.ddlb_baudRate.Location = new System.Drawing.Point(60, 50);
            this.ddlb_baudRate.Name = "ddlb_baudRate";
            this.ddlb_baudRate.Size = new System.Drawing.Size(70, 21);
            this.ddlb_baudRate.TabIndex = 2;
            this.ddlb_baudRate.TextChanged += new System.EventHandler(this.control_Changed);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(145, 54);
            this.label3.Name = "label3";
            this.label3.Text = "Data";
            // 
            // ddlb_dataBits
            // 
            this.ddlb_dataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_dataBits.Items.AddRange(new object[] {"7", "8"});
            this.ddlb_dataBits.Location = new System.Drawing.Point(185, 50);
            this.ddlb_dataBits.Name = "ddlb_dataBits";
            this.ddlb_dataBits.Size = new System.Drawing.Size(45, 21);
            this.ddlb_dataBits.TabIndex = 3;
            this.ddlb_dataBits.SelectedIndexChanged += new System.EventHandler(this.control_Changed);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(245, 54);
            this.label4.Name = "label4";
            this.label4.Text = "Parity";
            // 
            // ddlb_parity
            // 
            this.ddlb_parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_parity.Items.AddRange(new object[] {"None", "Odd", "Even", "Mark", "Space"});
            this.ddlb_parity.Location = new System.Drawing.Point(290, 50);
            this.ddlb_parity.Name = "ddlb_parity";
            this.ddlb_parity.Size = new System.Drawing.Size(65, 21);
            this.ddlb_parity.TabIndex = 4;
            this.ddlb_parity.SelectedIndexChanged += new System.EventHandler(this.control_Changed);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(370, 54);
            this.label5.Name = "label5";
            this.label5.Text = "Stop";
            // 
            // ddlb_stopBits
            // 
            this.ddlb_stopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_stopBits.Items.AddRange(new object[] {"1", "1.5", "2"});
            this.ddlb_stopBits.Location = new System.Drawing.Point(410, 50);
            this.ddlb_stopBits.Name = "ddlb_stopBits";
            this.ddlb_stopBits.Size = new System.Drawing.Size(45, 21);
            this.ddlb_stopBits.TabIndex = 5;
            this.ddlb_stopBits.SelectedIndexChanged += new System.EventHandler(this.control_Changed);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(470, 54);
            this.label6.Name = "label6";
            this.label6.Text = "Flow";
            // 
            // ddlb_flowControl
            // 
            this.ddlb_flowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_flowControl.Items.AddRange(new object[] {"None", "Hardware", "Xon/Xoff"});
            this.ddlb_flowControl.Location = new System.Drawing.Point(510, 50);
            this.ddlb_flowControl.Name = "ddlb_flowControl";
            this.ddlb_flowControl.Size = new System.Drawing.Size(85, 21);
            this.ddlb_flowControl.TabIndex = 6;
            this.ddlb_flowControl.SelectedIndexChanged += new System.EventHandler(this.control_Changed);
            // 
            // gb_stream
            // 
            this.gb_stream.Controls.Add(this.label7);
            this.gb_stream.Controls.Add(this.sle_streamStart);
            this.gb_stream.Controls.Add(this.label8);
            this.gb_stream.Controls.Add(this.sle_streamEnd);
            this.gb_stream.Controls.Add(this.cbx_addCRLF);
            this.gb_stream.Controls.Add(this.cbx_logToCSV);
            this.gb_stream.Location = new System.Drawing.Point(12, 102);
            this.gb_stream.Name = "gb_stream";
            this.gb_stream.Size = new System.Drawing.Size(680, 54);
            this.gb_stream.TabIndex = 1;
            this.gb_stream.TabStop = false;
            this.gb_stream.Text = "OUTPUT STREAM";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 24);
            this.label7.Name = "label7";
            this.label7.Text = "Start";
            // 
            // sle_streamStart
            // 
            this.sle_streamStart.Location = new System.Drawing.Point(60, 20);
            this.sle_streamStart.Name = "sle_streamStart";
            this.sle_streamStart.Size = new System.Drawing.Size(120, 20);
            this.sle_streamStart.TabIndex = 1;
            this.sle_streamStart.TextChanged += new System.EventHandler(this.control_Changed);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(195, 24);
            this.label8.Name = "label8";
            this.label8.Text = "End";
            // 
            // sle_streamEnd
            // 
            this.sle_streamEnd.Location = new System.Drawing.Point(235, 20);
            this.sle_streamEnd.Name = "sle_streamEnd";
            this.sle_streamEnd.Size = new System.Drawing.Size(120, 20);
            this.sle_streamEnd.TabIndex = 2;
            this.sle_streamEnd.TextChanged += new System.EventHandler(this.control_Changed);
            // 
            // cbx_addCRLF
            // 
            this.cbx_addCRLF.AutoSize = true;
            this.cbx_addCRLF.Location = new System.Drawing.Point(375, 22);
            this.cbx_addCRLF.Name = "cbx_addCRLF";
            this.cbx_addCRLF.TabIndex = 3;
            this.cbx_addCRLF.Text = "Add CR/LF";
            this.cbx_addCRLF.CheckedChanged += new System.EventHandler(this.control_Changed);
            // 
            // cbx_logToCSV
            // 
            this.cbx_logToCSV.AutoSize = true;
            this.cbx_logToCSV.Location = new System.Drawing.Point(480, 22);
            this.cbx_logToCSV.Name = "cbx_logToCSV";
            this.cbx_logToCSV.TabIndex = 4;
            this.cbx_logToCSV.Text = "Log to CSV";
            this.cbx_logToCSV.CheckedChanged += new System.EventHandler(this.control_Changed);
            // 
            // gb_dataFields
            // 
            this.gb_dataFields.Controls.Add(this.label9);
            this.gb_dataFields.Controls.Add(this.label10);
            this.gb_dataFields.Controls.Add(this.label11);
            this.gb_dataFields.Controls.Add(this.label12);
            this.gb_dataFields.Controls.Add(this.label13);
            this.gb_dataFields.Location = new System.Drawing.Point(12, 162);
            this.gb_dataFields.Name = "gb_dataFields";
            this.gb_dataFields.Size = new System.Drawing.Size(680, 364);
            this.gb_dataFields.TabIndex = 2;
            this.gb_dataFields.TabStop = false;
            this.gb_dataFields.Text = "OUTPUT FIELDS";
            // 
            // label9 .. label13: column headings
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(36, 20);
            this.label9.Name = "label9";
            this.label9.Text = "Add Before";
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(126, 20);
            this.label10.Name = "label10";
            this.label10.Text = "Source Field / Template";
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(470, 20);
            this.label11.Name = "label11";
            this.label11.Text = "Pad";
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(526, 20);
            this.label12.Name = "label12";
            this.label12.Text = "Width";
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(582, 20);
            this.label13.Name = "label13";
            this.label13.Text = "Add After";
            // 
            // one row of controls for each of the 12 output slots
            // 
            for (int i = 0; i < 12; i++)
            {
                int y = 40 + i * 26;
                this.ig_FieldNumber[i] = new System.Windows.Forms.Label();
                this.ig_FieldNumber[i].AutoSize = true;
                this.ig_FieldNumber[i].Location = new System.Drawing.Point(8, y + 3);
                this.ig_FieldNumber[i].Text = (i + 1).ToString();

                this.ig_AddBefore[i] = new System.Windows.Forms.TextBox();
                this.ig_AddBefore[i].Location = new System.Drawing.Point(36, y);
                this.ig_AddBefore[i].Name = "sle_addBefore" + (i + 1);
                this.ig_AddBefore[i].Size = new System.Drawing.Size(84, 20);
                this.ig_AddBefore[i].TextChanged += new System.EventHandler(this.control_Changed);

                this.ig_SrcField[i] = new System.Windows.Forms.TextBox();
                this.ig_SrcField[i].Location = new System.Drawing.Point(126, y);
                this.ig_SrcField[i].Name = "sle_srcField" + (i + 1);
                this.ig_SrcField[i].Size = new System.Drawing.Size(304, 20);
                this.ig_SrcField[i].TextChanged += new System.EventHandler(this.control_Changed);

                this.ig_SrcFieldPick[i] = new System.Windows.Forms.Button();
                this.ig_SrcFieldPick[i].Location = new System.Drawing.Point(434, y - 1);
                this.ig_SrcFieldPick[i].Name = "btn_srcField" + (i + 1);
                this.ig_SrcFieldPick[i].Size = new System.Drawing.Size(28, 22);
                this.ig_SrcFieldPick[i].Tag = i;
                this.ig_SrcFieldPick[i].Text = "...";
                this.ig_SrcFieldPick[i].Click += new System.EventHandler(this.btn_srcField_Click);

                this.ig_FieldPad[i] = new System.Windows.Forms.NumericUpDown();
                this.ig_FieldPad[i].Location = new System.Drawing.Point(470, y);
                this.ig_FieldPad[i].Maximum = new decimal(999);
                this.ig_FieldPad[i].Name = "nud_pad" + (i + 1);
                this.ig_FieldPad[i].Size = new System.Drawing.Size(50, 20);
                this.ig_FieldPad[i].ValueChanged += new System.EventHandler(this.control_Changed);

                this.ig_FieldWidth[i] = new System.Windows.Forms.NumericUpDown();
                this.ig_FieldWidth[i].Location = new System.Drawing.Point(526, y);
                this.ig_FieldWidth[i].Maximum = new decimal(999);
                this.ig_FieldWidth[i].Name = "nud_width" + (i + 1);
                this.ig_FieldWidth[i].Size = new System.Drawing.Size(50, 20);
                this.ig_FieldWidth[i].ValueChanged += new System.EventHandler(this.control_Changed);

                this.ig_AddAfter[i] = new System.Windows.Forms.TextBox();
                this.ig_AddAfter[i].Location = new System.Drawing.Point(582, y);
                this.ig_AddAfter[i].Name = "sle_addAfter" + (i + 1);
                this.ig_AddAfter[i].Size = new System.Drawing.Size(84, 20);
                this.ig_AddAfter[i].TextChanged += new System.EventHandler(this.control_Changed);

                this.gb_dataFields.Controls.Add(this.ig_FieldNumber[i]);
                this.gb_dataFields.Controls.Add(this.ig_AddBefore[i]);
                this.gb_dataFields.Controls.Add(this.ig_SrcField[i]);
                this.gb_dataFields.Controls.Add(this.ig_SrcFieldPick[i]);
                this.gb_dataFields.Controls.Add(this.ig_FieldPad[i]);
                this.gb_dataFields.Controls.Add(this.ig_FieldWidth[i]);
                this.gb_dataFields.Controls.Add(this.ig_AddAfter[i]);
            }
            // 
            // btn_apply
            // 
            this.btn_apply.Location = new System.Drawing.Point(12, 536);
            this.btn_apply.Name = "btn_apply";
            this.btn_apply.Size = new System.Drawing.Size(90, 28);
            this.btn_apply.TabIndex = 3;
            this.btn_apply.Text = "Apply";
            this.btn_apply.Click += new System.EventHandler(this.btn_apply_Click);
            // 
            // btn_reset
            // 
            this.btn_reset.Location = new System.Drawing.Point(108, 536);
            this.btn_reset.Name = "btn_reset";
            this.btn_reset.Size = new System.Drawing.Size(90, 28);
            this.btn_reset.TabIndex = 4;
            this.btn_reset.Text = "Reset";
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            // 
            // btn_close
            // 
            this.btn_close.Location = new System.Drawing.Point(602, 536);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 28);
            this.btn_close.TabIndex = 5;
            this.btn_close.Text = "Close";
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // SerialOutputSetup2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 576);
            this.Controls.Add(this.gb_outputTarget);
            this.Controls.Add(this.gb_stream);
            this.Controls.Add(this.gb_dataFields);
            this.Controls.Add(this.btn_apply);
            this.Controls.Add(this.btn_reset);
            this.Controls.Add(this.btn_close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialOutputSetup2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TELNEREX Output Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SerialOutputSetup2_FormClosing);
            this.Load += new System.EventHandler(this.SerialOutputSetup2_Load);
            this.gb_outputTarget.ResumeLayout(false);
            this.gb_outputTarget.PerformLayout();
            this.gb_stream.ResumeLayout(false);
            this.gb_stream.PerformLayout();
            this.gb_dataFields.ResumeLayout(false);
            this.gb_dataFields.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
