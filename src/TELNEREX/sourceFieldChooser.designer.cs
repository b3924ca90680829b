namespace TELNEREX
{
    partial class sourceFieldChooser
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(sourceFieldChooser));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lb_inputFields = new System.Windows.Forms.ListBox();
            this.sle_output = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lb_dvrFields = new System.Windows.Forms.ListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lb_external = new System.Windows.Forms.ListBox();
            this.btn_apply = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btn_add = new System.Windows.Forms.Button();
            this.rb_none = new System.Windows.Forms.RadioButton();
            this.rb_split = new System.Windows.Forms.RadioButton();
            this.rb_cut = new System.Windows.Forms.RadioButton();
            this.ddlb_field = new System.Windows.Forms.ComboBox();
            this.st_column = new System.Windows.Forms.Label();
            this.st_field = new System.Windows.Forms.Label();
            this.cbx_singleField = new System.Windows.Forms.CheckBox();
            this.sle_column = new System.Windows.Forms.TextBox();
            this.sle_selected = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lb_inputFields);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 168);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SERIAL INPUT FIELDS";
            // 
            // lb_inputFields
            // 
            this.lb_inputFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lb_inputFields.FormattingEnabled = true;
            this.lb_inputFields.Location = new System.Drawing.Point(6, 19);
            this.lb_inputFields.Name = "lb_inputFields";
            this.lb_inputFields.ScrollAlwaysVisible = true;
            this.lb_inputFields.Size = new System.Drawing.Size(388, 134);
            this.lb_inputFields.TabIndex = 1;
            this.lb_inputFields.SelectedIndexChanged += new System.EventHandler(this.selectedIndexChanged);
            this.lb_inputFields.DoubleClick += new System.EventHandler(this.lb_inputFields_DoubleClick);
            this.lb_inputFields.Enter += new System.EventHandler(this.lb_inputFields_Entered);
            // 
            // sle_output
            // 
            this.sle_output.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sle_output.Location = new System.Drawing.Point(13, 566);
            this.sle_output.Name = "sle_output";
            this.sle_output.Size = new System.Drawing.Size(806, 22);
            this.sle_output.TabIndex = 4;
            this.sle_output.Text = "SELECT OR ENTER YOUR  OVERLAY OUTPUT FIELDS AND TEXT";
            this.sle_output.TextChanged += new System.EventHandler(this.sle_output_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 540);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "OUTPUT FIELD STRING";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lb_dvrFields);
            this.groupBox4.Location = new System.Drawing.Point(418, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(400, 168);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "DVR CORE FIELDS";
            // 
            // lb_dvrFields
            // 
            this.lb_dvrFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lb_dvrFields.FormattingEnabled = true;
            this.lb_dvrFields.Location = new System.Drawing.Point(6, 19);
            this.lb_dvrFields.Name = "lb_dvrFields";
            this.lb_dvrFields.ScrollAlwaysVisible = true;
            this.lb_dvrFields.Size = new System.Drawing.Size(388, 134);
            this.lb_dvrFields.TabIndex = 2;
            this.lb_dvrFields.SelectedIndexChanged += new System.EventHandler(this.selectedIndexChanged);
            this.lb_dvrFields.DoubleClick += new System.EventHandler(this.lb_dvrFields_DoubleClick);
            this.lb_dvrFields.Enter += new System.EventHandler(this.lb_dvrFields_Entered);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lb_external);
            this.groupBox2.Location = new System.Drawing.Point(12, 188);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(806, 294);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "EXTERNAL FIELDS (FROM DDL/EINSPECT && 3rd PARTY)";
            // 
            // lb_external
            // 
            this.lb_external.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_external.FormattingEnabled = true;
            this.lb_external.Location = new System.Drawing.Point(6, 19);
            this.lb_external.Name = "lb_external";
            this.lb_external.ScrollAlwaysVisible = true;
            this.lb_external.Size = new System.Drawing.Size(794, 251);
            this.lb_external.TabIndex = 3;
            this.lb_external.SelectedIndexChanged += new System.EventHandler(this.selectedIndexChanged);
            this.lb_external.DoubleClick += new System.EventHandler(this.lb_external_DoubleClick);
            this.lb_external.Enter += new System.EventHandler(this.lb_external_Entered);
            // 
            // btn_apply
            // 
            this.btn_apply.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_apply.Location = new System.Drawing.Point(218, 620);
            this.btn_apply.Name = "btn_apply";
            this.btn_apply.Size = new System.Drawing.Size(223, 34);
            this.btn_apply.TabIndex = 5;
            this.btn_apply.Text = "USE OUTPUT FIELD STRING";
            this.btn_apply.UseVisualStyleBackColor = true;
            this.btn_apply.Click += new System.EventHandler(this.btn_apply_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_cancel.Location = new System.Drawing.Point(547, 620);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(120, 34);
            this.btn_cancel.TabIndex = 6;
            this.btn_cancel.Text = "CANCEL";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btn_add
            // 
            this.btn_add.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_add.Location = new System.Drawing.Point(753, 491);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(59, 27);
            this.btn_add.TabIndex = 7;
            this.btn_add.Text = "ADD";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click_1);
            // 
            // rb_none
            // 
            this.rb_none.AutoSize = true;
            this.rb_none.Checked = true;
            this.rb_none.Location = new System.Drawing.Point(280, 498);
            this.rb_none.Name = "rb_none";
            this.rb_none.Size = new System.Drawing.Size(56, 17);
            this.rb_none.TabIndex = 8;
            this.rb_none.TabStop = true;
            this.rb_none.Text = "NONE";
            this.rb_none.UseVisualStyleBackColor = true;
            this.rb_none.CheckedChanged += new System.EventHandler(this.updateSelected);
            // 
            // rb_split
            // 
            this.rb_split.AutoSize = true;
            this.rb_split.Location = new System.Drawing.Point(342, 498);
            this.rb_split.Name = "rb_split";
            this.rb_split.Size = new System.Drawing.Size(55, 17);
            this.rb_split.TabIndex = 9;
            this.rb_split.Text = "SPLIT";
            this.rb_split.UseVisualStyleBackColor = true;
            this.rb_split.CheckedChanged += new System.EventHandler(this.updateSelected);
            // 
            // rb_cut
            // 
            this.rb_cut.AutoSize = true;
            this.rb_cut.Location = new System.Drawing.Point(403, 498);
            this.rb_cut.Name = "rb_cut";
            this.rb_cut.Size = new System.Drawing.Size(47, 17);
            this.rb_cut.TabIndex = 10;
            this.rb_cut.Text = "CUT";
            this.rb_cut.UseVisualStyleBackColor = true;
            this.rb_cut.CheckedChanged += new System.EventHandler(this.updateSelected);
            // 
            // ddlb_field
            // 
            this.ddlb_field.FormattingEnabled = true;
            this.ddlb_field.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9"});
            this.ddlb_field.Location = new System.Drawing.Point(596, 497);
            this.ddlb_field.Name = "ddlb_field";
            this.ddlb_field.Size = new System.Drawing.Size(40, 21);
            this.ddlb_field.TabIndex = 11;
            this.ddlb_field.Text = "1";
            this.ddlb_field.SelectedIndexChanged += new System.EventHandler(this.updateSelected);
            this.ddlb_field.TextChanged += new System.EventHandler(this.updateSelected);
            // 
            // st_column
            // 
            this.st_column.AutoSize = true;
            this.st_column.Location = new System.Drawing.Point(456, 500);
            this.st_column.Name = "st_column";
            this.st_column.Size = new System.Drawing.Size(53, 13);
            this.st_column.TabIndex = 12;
            this.st_column.Text = "COLUMN";
            // 
            // st_field
            // 
            this.st_field.AutoSize = true;
            this.st_field.Location = new System.Drawing.Point(553, 500);
            this.st_field.Name = "st_field";
            this.st_field.Size = new System.Drawing.Size(37, 13);
            this.st_field.TabIndex = 13;
            this.st_field.Text = "FIELD";
            // 
            // cbx_singleField
            // 
            this.cbx_singleField.AutoSize = true;
            this.cbx_singleField.Checked = true;
            this.cbx_singleField.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbx_singleField.Location = new System.Drawing.Point(642, 498);
            this.cbx_singleField.Name = "cbx_singleField";
            this.cbx_singleField.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbx_singleField.Size = new System.Drawing.Size(98, 17);
            this.cbx_singleField.TabIndex = 14;
            this.cbx_singleField.Text = "SINGLE FIELD";
            this.cbx_singleField.UseVisualStyleBackColor = true;
            this.cbx_singleField.CheckedChanged += new System.EventHandler(this.updateSelected);
            // 
            // sle_column
            // 
            this.sle_column.Location = new System.Drawing.Point(515, 497);
            this.sle_column.Name = "sle_column";
            this.sle_column.Size = new System.Drawing.Size(32, 20);
            this.sle_column.TabIndex = 15;
            this.sle_column.Text = "64";
            this.sle_column.TextChanged += new System.EventHandler(this.updateSelected);
            // 
            // sle_selected
            // 
            this.sle_selected.Location = new System.Drawing.Point(12, 495);
            this.sle_selected.Name = "sle_selected";
            this.sle_selected.Size = new System.Drawing.Size(262, 20);
            this.sle_selected.TabIndex = 16;
            // 
            // sourceFieldChooser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(831, 666);
            this.Controls.Add(this.sle_selected);
            this.Controls.Add(this.sle_column);
            this.Controls.Add(this.cbx_singleField);
            this.Controls.Add(this.st_field);
            this.Controls.Add(this.st_column);
            this.Controls.Add(this.ddlb_field);
            this.Controls.Add(this.rb_cut);
            this.Controls.Add(this.rb_split);
            this.Controls.Add(this.rb_none);
            this.Controls.Add(this.btn_add);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_apply);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sle_output);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "sourceFieldChooser";
            this.Text = "TELNEREX Output Field Designer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.sourceFieldChooser_FormClosing);
            this.Load += new System.EventHandler(this.sourceFieldChooser_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}
