/*
 * Shows a sale total in a fixed dialog with one OK button, which is also the accept button, so
 * Enter presses it. The caller sets Total before showing the dialog. The Load handler formats
 * Total into the large label, and OK closes the dialog with an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// Shows the invoice total of a bank (card) sale. The caller saves the sale when the dialog
    /// closes.
    /// </summary>
    public class CheckoutBank : Form
    {
        /// <summary>
        /// The invoice total, set before ShowDialog.
        /// </summary>
        public decimal Total = 0;

        private Label label1;
        private Label lblTotal;
        private Button button1;
        private IContainer components = null;

        public CheckoutBank()
        {
            this.InitializeComponent();
        }

        private void CheckoutBank_Load(object sender, EventArgs e)
        {
            lblTotal.Text = Common.Common.ConvertToCurrencyFormat(Total);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Closing with the title-bar button leaves the result as Cancel, so a caller that
            // checks for OK saves only on this path.
            this.DialogResult = DialogResult.OK;
            this.Close();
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
            this.label1 = new Label();
            this.lblTotal = new Label();
            this.button1 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(40, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Total";

            this.lblTotal.AutoSize = true;
            this.lblTotal.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTotal.Location = new Point(150, 12);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new Size(60, 26);
            this.lblTotal.TabIndex = 1;
            this.lblTotal.Text = "0.00";

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(170, 58);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(330, 110);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.button1);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckoutBank";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Bank";
            this.Load += new EventHandler(this.CheckoutBank_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
