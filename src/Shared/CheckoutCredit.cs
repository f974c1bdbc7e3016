/*
 * Lets the user bill a sale to a customer account chosen from a drop-down list. Load shows the
 * caller-set Total and binds the list: a placeholder with id 0, followed by each account whose
 * Type is exactly "CUSTOMER". OK copies the selected item's AccountID into SelectAccountID, and
 * Cancel resets it to 0. The caller reads that field after ShowDialog, since neither button sets
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// Shows the invoice total of a credit sale and takes the customer account (TblAccounts
    /// AType CUSTOMER) it is billed to.
    /// </summary>
    public class CheckoutCredit : Form
    {
        /// <summary>
        /// The invoice total, set before ShowDialog.
        /// </summary>
        public decimal Total = 0;
        /// <summary>
        /// The chosen customer's id; 0 when the dialog is cancelled.
        /// </summary>
        public int SelectAccountID = 0;

        private Label label1;
        private Label lblTotal;
        private Label label2;
        private ComboBox cmbCustomer;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public CheckoutCredit()
        {
            this.InitializeComponent();
        }

        private void CheckoutCredit_Load(object sender, EventArgs e)
        {
            lblTotal.Text = Common.Common.ConvertToCurrencyFormat(Total);

            // The placeholder (id 0) is what OK returns when no customer was chosen.
            List<AccountsQuick> lstCustomers = new List<AccountsQuick>();
            lstCustomers.Add(new AccountsQuick { AccountID = 0, AccountName = "SELECT" });
            foreach (AccountsQuick account in AccountsQuick.GetAccount())
            {
                // The string comparison is ordinal and case-sensitive, so an account typed
                // "Customer" is left out.
                if (account.Type == "CUSTOMER")
                {
                    lstCustomers.Add(account);
                }
            }
            // Display and value members are set before DataSource, so the binding uses them at
            // once and SelectedValue yields an AccountID.
            cmbCustomer.DisplayMember = "AccountName";
            cmbCustomer.ValueMember = "AccountID";
            cmbCustomer.DataSource = lstCustomers;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // With the placeholder still selected this yields 0, the same value Cancel leaves.
            SelectAccountID = Common.Common.ConvertToInteger(cmbCustomer.SelectedValue);
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Resetting here clears an id left by an earlier OK if the same instance is shown
            // again.
            SelectAccountID = 0;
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
            this.cmbCustomer = new ComboBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(40, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Total";

            this.lblTotal.AutoSize = true;
            this.lblTotal.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTotal.Location = new Point(110, 12);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new Size(60, 26);
            this.lblTotal.TabIndex = 1;
            this.lblTotal.Text = "0.00";

            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 62);
            this.label2.Name = "label2";
            this.label2.Size = new Size(70, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Customer";

            this.cmbCustomer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCustomer.FormattingEnabled = true;
            this.cmbCustomer.Location = new Point(110, 58);
            this.cmbCustomer.Name = "cmbCustomer";
            this.cmbCustomer.Size = new Size(250, 25);
            this.cmbCustomer.TabIndex = 3;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(220, 100);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 4;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.BackColor = Color.CornflowerBlue;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(100, 100);
            this.button2.Name = "button2";
            this.button2.Size = new Size(115, 38);
            this.button2.TabIndex = 5;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 152);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbCustomer);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckoutCredit";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Credit";
            this.Load += new EventHandler(this.CheckoutCredit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
