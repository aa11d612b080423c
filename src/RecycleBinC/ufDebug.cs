/*
 * A single debug window, created on first use. Msg, ShowImage and Write each make sure the
 * instance exists, fill a hidden control, make it visible and show the form. A user close only
 * hides the window. Any other close reason sets the app-wide bTerminate flag and lets the close go
 * ahead. Write does nothing unless RecycleBinC.bDevEnv is true, and the Disable button clears that
 * flag.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace RecycleBinC
{
    // How does this class work?
    // -Singleton. You can have only one instance.
    // -If the instance of this class isn't created yet, call the constructor. Else, use Form.Show() to
    //    show the exsiting one.
    public class ufDebug : Form
    {
        /// <summary>
        /// Set in the constructor, which NewUfDebug relies on when it discards the result of new
        /// ufDebug().
        /// </summary>
        internal static ufDebug oUfDebug;      // Singleton to prevent multiple windows
        internal static Bitmap oImage;         // Temporary

        private System.ComponentModel.IContainer components;
        private PictureBox pbImage;
        private Label laMsg;
        private RichTextBox rtLog;
        private Button btDebug;

        /// <summary>
        /// Reads the main form's menu, so oUfRecycleBinC must already exist before the first debug
        /// call.
        /// </summary>
        public ufDebug()
        {
            InitializeComponent();
            oUfDebug = this;

            // Share the main context menu
            this.ContextMenuStrip = ufRecycleBinC.oUfRecycleBinC.ctMenuStrip;
            rtLog.ContextMenuStrip = ufRecycleBinC.oUfRecycleBinC.ctMenuStrip;
        }

        // Show single picture
        //   Why do we need to store the image here?
        //    -Because we need to dispose the previous one.
        internal static void ShowImage(Bitmap oBmp)  // Explicit image
        {
            // ufDebug Form {
            NewUfDebug();

            // Picture Box
            PictureBox oPb = oUfDebug.pbImage;

            // Show picture
            if (oImage != null)
            {
                // The previous copy is disposed before it is replaced. The form keeps its own
                // copy, so the caller may dispose oBmp.
                oImage.Dispose();
            }
            oImage = new Bitmap(oBmp);

            // ufDebug Form {
            oPb.Size = oImage.Size;
            oPb.Image = oImage;
            oPb.Visible = true;
            oUfDebug.Show();
        }
        private static void NewUfDebug()
        {
            if (oUfDebug == null)
            {
                new ufDebug();
            }
        }

        // Show single message
        internal static void Msg(string sMsg, string sDateFormat = "MM/dd HH:mm:ss ")
        {
            // ufDebug Form {
            NewUfDebug();

            // Label
            var oLb = oUfDebug.laMsg;

            // A null format gives a line with no timestamp.
            oLb.Text = (sDateFormat == null ? "" : DateTime.Now.ToString(sDateFormat))
                + sMsg;
            oLb.Visible = true;

            // ufDebug Form {
            oUfDebug.Show();
        }

        private void ufDebug_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Or-assigned, so a non-user close sets the shared flag and nothing here ever clears
            // it.
            ufRecycleBinC.bTerminate |=
                (e.CloseReason != CloseReason.UserClosing);

            if (ufRecycleBinC.bTerminate == true)
            {
                return;
            }

            this.Hide();
            // A user close becomes a hide, so the single instance survives to be shown again.
            e.Cancel = true;    // Terminate override.
        }

        private void tbDebug_TextChanged(object sender, EventArgs e)
        {
            if (rtLog.Text != "")
            {
                rtLog.Visible = true;
            }
        }

        // Debug texts.
        internal static void Write(string sDebug, string sDateFormat = "MM/dd HH:mm:ss ")
        {
            // Every call returns early once Disable has cleared bDevEnv.
            if (RecycleBinC.bDevEnv == false)
            {
                return;
            }

            // ufDebug Form {
            NewUfDebug();

            // RichEdit
            var oRe = oUfDebug.rtLog;
            oRe.AppendText(
                "\r\n"
                + (sDateFormat == null ? "" : DateTime.Now.ToString(sDateFormat))
                + sDebug
                );
            oRe.Visible = true;
            // Moves the caret to the end so that ScrollToCaret keeps the newest line in view.
            oRe.SelectionStart = oRe.TextLength;   // Virtual End
            oRe.ScrollToCaret();

            // ufDebug Visible
            oUfDebug.Show();
        }

        private void btDisable_Click(object sender, EventArgs e)
        {
            this.Hide();
            // Later Write calls become no-ops. Msg and ShowImage still show the form.
            RecycleBinC.bDevEnv = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. Every content control starts hidden until a static method first
        /// fills it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbImage = new PictureBox();
            this.laMsg = new Label();
            this.rtLog = new RichTextBox();
            this.btDebug = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.SuspendLayout();
            //
            // pbImage
            //
            this.pbImage.Dock = DockStyle.Top;
            this.pbImage.Location = new Point(0, 23);
            this.pbImage.Margin = new Padding(1);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new Size(415, 16);
            this.pbImage.TabIndex = 0;
            this.pbImage.TabStop = false;
            this.pbImage.Visible = false;
            //
            // laMsg
            //
            this.laMsg.AutoSize = true;
            this.laMsg.Dock = DockStyle.Top;
            this.laMsg.Location = new Point(0, 0);
            this.laMsg.Margin = new Padding(3, 1, 3, 1);
            this.laMsg.Name = "laMsg";
            this.laMsg.Padding = new Padding(0, 8, 0, 0);
            this.laMsg.Size = new Size(40, 23);
            this.laMsg.TabIndex = 1;
            this.laMsg.Text = "laMsg";
            this.laMsg.Visible = false;
            //
            // rtLog
            //
            this.rtLog.Dock = DockStyle.Fill;
            this.rtLog.Location = new Point(0, 39);
            this.rtLog.Margin = new Padding(0);
            this.rtLog.Name = "rtLog";
            this.rtLog.Size = new Size(415, 108);
            this.rtLog.TabIndex = 2;
            this.rtLog.Text = "";
            this.rtLog.Visible = false;
            this.rtLog.TextChanged += new EventHandler(this.tbDebug_TextChanged);
            //
            // btDebug
            //
            this.btDebug.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btDebug.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btDebug.Location = new Point(355, 0);
            this.btDebug.Name = "btDebug";
            this.btDebug.Size = new Size(59, 25);
            this.btDebug.TabIndex = 3;
            this.btDebug.Text = "Disable";
            this.btDebug.UseVisualStyleBackColor = true;
            this.btDebug.Click += new EventHandler(this.btDisable_Click);
            //
            // ufDebug
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(415, 147);
            this.Controls.Add(this.btDebug);
            this.Controls.Add(this.rtLog);
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.laMsg);
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.MaximizeBox = false;
            this.Name = "ufDebug";
            this.ShowIcon = false;
            this.Text = "ufDebug";
            this.FormClosing += new FormClosingEventHandler(this.ufDebug_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
