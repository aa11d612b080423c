namespace RecycleBinC
{
    internal partial class ufFontDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmName = new System.Windows.Forms.ComboBox();
            this.cxStrikeout = new System.Windows.Forms.CheckBox();
            this.cxUnderline = new System.Windows.Forms.CheckBox();
            this.cxItalic = new System.Windows.Forms.CheckBox();
            this.cxBold = new System.Windows.Forms.CheckBox();
            this.nudSize = new System.Windows.Forms.NumericUpDown();
            this.laName = new System.Windows.Forms.Label();
            this.laSize = new System.Windows.Forms.Label();
            this.laStyle = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.laInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            this.SuspendLayout();
            // 
            // cmName
            // 
            this.cmName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmName.FormattingEnabled = true;
            this.cmName.IntegralHeight = false;
            this.cmName.ItemHeight = 18;
            this.cmName.Location = new System.Drawing.Point(77, 12);
            this.cmName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmName.MaxDropDownItems = 13;
            this.cmName.Name = "cmName";
            this.cmName.Size = new System.Drawing.Size(248, 26);
            this.cmName.TabIndex = 1;
            this.cmName.SelectedIndexChanged += new System.EventHandler(this.cmName_SelectedIndexChanged);
            // 
            // cxStrikeout
            // 
            this.cxStrikeout.AutoSize = true;
            this.cxStrikeout.Location = new System.Drawing.Point(261, 101);
            this.cxStrikeout.Name = "cxStrikeout";
            this.cxStrikeout.Size = new System.Drawing.Size(63, 22);
            this.cxStrikeout.TabIndex = 9;
            this.cxStrikeout.Text = "取消線";
            this.cxStrikeout.UseVisualStyleBackColor = true;
            // 
            // cxUnderline
            // 
            this.cxUnderline.AutoSize = true;
            this.cxUnderline.Location = new System.Drawing.Point(199, 101);
            this.cxUnderline.Name = "cxUnderline";
            this.cxUnderline.Size = new System.Drawing.Size(51, 22);
            this.cxUnderline.TabIndex = 8;
            this.cxUnderline.Text = "下線";
            this.cxUnderline.UseVisualStyleBackColor = true;
            // 
            // cxItalic
            // 
            this.cxItalic.AutoSize = true;
            this.cxItalic.Location = new System.Drawing.Point(138, 101);
            this.cxItalic.Name = "cxItalic";
            this.cxItalic.Size = new System.Drawing.Size(51, 22);
            this.cxItalic.TabIndex = 7;
            this.cxItalic.Text = "斜体";
            this.cxItalic.UseVisualStyleBackColor = true;
            // 
            // cxBold
            // 
            this.cxBold.AutoSize = true;
            this.cxBold.Location = new System.Drawing.Point(77, 101);
            this.cxBold.Name = "cxBold";
            this.cxBold.Size = new System.Drawing.Size(51, 22);
            this.cxBold.TabIndex = 6;
            this.cxBold.Text = "太字";
            this.cxBold.UseVisualStyleBackColor = true;
            // 
            // nudSize
            // 
            this.nudSize.DecimalPlaces = 1;
            this.nudSize.Location = new System.Drawing.Point(77, 47);
            this.nudSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new System.Drawing.Size(73, 25);
            this.nudSize.TabIndex = 3;
            this.nudSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudSize.Value = new decimal(new int[] { 9, 0, 0, 0 });
            // 
            // laName
            // 
            this.laName.AutoSize = true;
            this.laName.Location = new System.Drawing.Point(3, 15);
            this.laName.Name = "laName";
            this.laName.Size = new System.Drawing.Size(68, 18);
            this.laName.TabIndex = 0;
            this.laName.Text = "フォント名";
            // 
            // laSize
            // 
            this.laSize.AutoSize = true;
            this.laSize.Location = new System.Drawing.Point(27, 49);
            this.laSize.Name = "laSize";
            this.laSize.Size = new System.Drawing.Size(44, 18);
            this.laSize.TabIndex = 2;
            this.laSize.Text = "サイズ";
            // 
            // laStyle
            // 
            this.laStyle.AutoSize = true;
            this.laStyle.Location = new System.Drawing.Point(3, 80);
            this.laStyle.Name = "laStyle";
            this.laStyle.Size = new System.Drawing.Size(116, 18);
            this.laStyle.TabIndex = 5;
            this.laStyle.Text = "スタイル、文字修飾";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.AutoSize = true;
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(163, 131);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(78, 28);
            this.btOK.TabIndex = 10;
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.AutoSize = true;
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(247, 131);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(78, 28);
            this.btCancel.TabIndex = 11;
            this.btCancel.Text = "キャンセル";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // laInfo
            // 
            this.laInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.laInfo.Location = new System.Drawing.Point(156, 49);
            this.laInfo.Name = "laInfo";
            this.laInfo.Size = new System.Drawing.Size(169, 49);
            this.laInfo.TabIndex = 4;
            // 
            // ufFontDialog
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(332, 165);
            this.Controls.Add(this.laInfo);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.laStyle);
            this.Controls.Add(this.laSize);
            this.Controls.Add(this.laName);
            this.Controls.Add(this.nudSize);
            this.Controls.Add(this.cxStrikeout);
            this.Controls.Add(this.cxUnderline);
            this.Controls.Add(this.cxItalic);
            this.Controls.Add(this.cxBold);
            this.Controls.Add(this.cmName);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ufFontDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ufFontDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ufFontDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cmName;
        private System.Windows.Forms.CheckBox cxStrikeout;
        private System.Windows.Forms.CheckBox cxUnderline;
        private System.Windows.Forms.CheckBox cxItalic;
        private System.Windows.Forms.CheckBox cxBold;
        private System.Windows.Forms.NumericUpDown nudSize;
        private System.Windows.Forms.Label laName;
        private System.Windows.Forms.Label laSize;
        private System.Windows.Forms.Label laStyle;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        internal System.Windows.Forms.Label laInfo;
    }
}
