/*
 * Shows a small dialog with a masked password box; OK, or Enter through AcceptButton, copies the
 * typed text into pass and closes with DialogResult.OK, so callers read pass after checking that
 * result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaNor.Setup
{
    /// <summary>
    /// Asks for the password of the ADMIN user while the business is set up.
    /// </summary>
    public class SetupPassword : Form
    {
        public string pass = "";

        public SetupPassword()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            pass = txtPassword.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtPassword = new TextBox();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(21, 20);
            this.label1.Name = "label1";
            this.label1.Text = "Admin Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(24, 42);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(300, 22);
            this.txtPassword.TabIndex = 0;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(224, 80);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(100, 36);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // SetupPassword
            // 
            this.AcceptButton = this.btnOk;
            this.BackColor = Color.White;
            this.ClientSize = new Size(350, 130);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "SetupPassword";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Setup Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;
        private TextBox txtPassword;
        private Button btnOk;
    }
}
