/*
 * Fills a read-only details box when the form loads, so a helper can be told the version,
 * business, user and the paths of the error log and the database. The Close button only closes the
 * form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor
{
    /// <summary>
    /// The program's version and what it holds for asking for help. The program holds no support
    /// contact details, and the page says so; it shows where the error log and the database file
    /// are, which is what a helper needs to see.
    /// </summary>
    public class SupportPage : Form
    {
        private Label lblTitle;
        private Label lblVersion;
        private Label lblContact;
        private TextBox txtDetails;
        private Button button1;
        private IContainer components = null;

        public SupportPage()
        {
            InitializeComponent();
        }

        private void SupportPage_Load(object sender, EventArgs e)
        {
            lblVersion.Text = "Version " + Common.Common.Version;
            // The error log path is built as ErrorLog.txt in the program's base directory; the
            // database path is DBSetup.dbpath as it stands at load time.
            txtDetails.Text = "Business: " + Common.Common.BusinessName + Environment.NewLine
                + "User: " + Common.Common.LoggedInUser + Environment.NewLine
                + "Error log: " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt") + Environment.NewLine
                + "Database: " + DBSetup.dbpath;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblVersion = new Label();
            this.lblContact = new Label();
            this.txtDetails = new TextBox();
            this.button1 = new Button();
            this.SuspendLayout();

            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new Point(16, 14);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = "Support";

            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(18, 50);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Text = "Version";

            this.lblContact.Location = new Point(18, 80);
            this.lblContact.Name = "lblContact";
            this.lblContact.Size = new Size(500, 60);
            this.lblContact.Text = "No support contact details (phone, e-mail or web address) are held in this copy of the program. "
                + "When asking for help, give the version above and the error log named below.";

            this.txtDetails.BackColor = Color.White;
            this.txtDetails.Location = new Point(18, 146);
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            this.txtDetails.ScrollBars = ScrollBars.Horizontal;
            this.txtDetails.Size = new Size(500, 96);
            this.txtDetails.TabIndex = 1;
            this.txtDetails.WordWrap = false;

            this.button1.Location = new Point(408, 256);
            this.button1.Name = "button1";
            this.button1.Size = new Size(110, 38);
            this.button1.TabIndex = 0;
            this.button1.Text = "Close";
            this.button1.Click += new EventHandler(this.button1_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(536, 310);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblContact);
            this.Controls.Add(this.txtDetails);
            this.Controls.Add(this.button1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SupportPage";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Support";
            this.Load += new EventHandler(this.SupportPage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
