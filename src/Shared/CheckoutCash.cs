/*
 * Shows a cash sale total, takes the amount handed over and shows the change, recomputing it on
 * each edit of the tendered box. The caller sets Total before showing the dialog. Load fills in
 * the total and pre-fills the tendered box, and OK closes with an OK result that the title-bar
 * close button does not give.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// Shows the invoice total of a cash sale, takes the amount tendered and shows the change.
    /// The caller saves the sale when the dialog closes.
    /// </summary>
    public class CheckoutCash : Form
    {
        /// <summary>
        /// The invoice total, set before ShowDialog.
        /// </summary>
        public decimal Total = 0;

        private Label label1;
        private Label lblTotal;
        private Label label2;
        private TextBox txtTendered;
        private Label label3;
        private Label lblChange;
        private Button button1;
        private IContainer components = null;

        public CheckoutCash()
        {
            this.InitializeComponent();
        }

        private void CheckoutCash_Load(object sender, EventArgs e)
        {
            lblTotal.Text = Common.Common.ConvertToCurrencyFormat(Total);
            // Setting the text raises TextChanged, so the change label is computed here too; when
            // the formatted total reads back as Total, the change starts at zero.
            txtTendered.Text = Common.Common.ConvertToCurrencyFormat(Total);
            // Selecting the pre-filled amount lets the first keystroke replace it.
            txtTendered.SelectAll();
        }

        private void txtTendered_TextChanged(object sender, EventArgs e)
        {
            // Change is tendered minus total with no clamp: with a total of 12.50, tendering 20
            // gives 7.50 and tendering 10 gives -2.50.
            lblChange.Text = Common.Common.ConvertToCurrencyFormat(Common.Common.ConvertToDecimal(txtTendered.Text) - Total);
        }

        private void button1_Click(object sender, EventArgs e)
        {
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
            this.label2 = new Label();
            this.txtTendered = new TextBox();
            this.label3 = new Label();
            this.lblChange = new Label();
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

            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 62);
            this.label2.Name = "label2";
            this.label2.Size = new Size(70, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Tendered";

            this.txtTendered.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTendered.Location = new Point(150, 56);
            this.txtTendered.Name = "txtTendered";
            this.txtTendered.Size = new Size(160, 32);
            this.txtTendered.TabIndex = 3;
            this.txtTendered.TextChanged += new EventHandler(this.txtTendered_TextChanged);

            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 108);
            this.label3.Name = "label3";
            this.label3.Size = new Size(55, 17);
            this.label3.TabIndex = 4;
            this.label3.Text = "Change";

            this.lblChange.AutoSize = true;
            this.lblChange.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblChange.ForeColor = Color.DarkGreen;
            this.lblChange.Location = new Point(150, 102);
            this.lblChange.Name = "lblChange";
            this.lblChange.Size = new Size(60, 26);
            this.lblChange.TabIndex = 5;
            this.lblChange.Text = "0.00";

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(170, 148);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 6;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(330, 200);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtTendered);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblChange);
            this.Controls.Add(this.button1);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckoutCash";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cash";
            this.Load += new EventHandler(this.CheckoutCash_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
