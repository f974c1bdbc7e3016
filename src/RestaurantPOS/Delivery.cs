/*
 * The tid constructor looks up the customer and driver of that saved order when the form loads,
 * while the other constructor takes both ids directly. On load, both combo boxes are filled from
 * AccountsQuick.GetAccount behind a placeholder with id 0, and the remembered ids are then
 * preselected. OK copies the choices into the public fields and closes, and Cancel zeroes only the
 * customer ids and closes. The results are therefore in the public fields once the dialog has
 * closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.RestaurantPOS
{
    /// <summary>
    /// Takes the customer (TblAccounts AType CUSTOMER) and driver (AType DRIVER) of a delivery or
    /// collection order, the advance paid and how, and the location. Opened for a saved order
    /// (tid) it starts from that order's customer and driver.
    /// </summary>
    public class Delivery : Form
    {
        /// <summary>
        /// The chosen customer's id; 0 when the dialog was cancelled.
        /// </summary>
        public int SelectedCustomer = 0;
        /// <summary>
        /// The same value as SelectedCustomer.
        /// </summary>
        public int SelectedCustomerID = 0;
        public int SelectedDriver = 0;
        public decimal SelectedAdvance = 0;
        /// <summary>
        /// 1 cash, 2 bank.
        /// </summary>
        public int PaymentType = 1;
        public string LocationName = "";

        /// <summary>
        /// Stays 0 when the customer/driver constructor is used, which makes Load skip the order
        /// lookup.
        /// </summary>
        int Tid = 0;
        int CustomerID = 0;
        int DriverID = 0;

        private Label label1;
        private ComboBox cmbCustomer;
        private Label label2;
        private ComboBox cmbDriver;
        private Label label3;
        private TextBox txtLocation;
        private Label label4;
        private TextBox txtAdvance;
        private RadioButton rbCash;
        private RadioButton rbBank;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public Delivery(int tid)
        {
            Tid = tid;
            this.InitializeComponent();
        }

        public Delivery(int customerId, int driverId)
        {
            CustomerID = customerId;
            DriverID = driverId;
            this.InitializeComponent();
        }

        private void Delivery_Load(object sender, EventArgs e)
        {
            if (Tid > 0)
            {
                // If several transactions come back the last one wins; if none do, the ids stay 0.
                foreach (Transaction transaction in Transaction.GetTransactions(Tid))
                {
                    CustomerID = transaction.AccountID;
                    DriverID = transaction.DeliveryAccountID;
                }
            }

            List<AccountsQuick> lstCustomers = new List<AccountsQuick>();
            List<AccountsQuick> lstDrivers = new List<AccountsQuick>();
            // The placeholders have id 0, so a remembered id of 0 selects them, and OK on a
            // placeholder returns 0.
            lstCustomers.Add(new AccountsQuick { AccountID = 0, AccountName = "SELECT" });
            lstDrivers.Add(new AccountsQuick { AccountID = 0, AccountName = "NONE" });
            foreach (AccountsQuick account in AccountsQuick.GetAccount())
            {
                // Accounts of any other type appear in neither list.
                if (account.Type == "CUSTOMER")
                {
                    lstCustomers.Add(account);
                }
                else if (account.Type == "DRIVER")
                {
                    lstDrivers.Add(account);
                }
            }
            cmbCustomer.DisplayMember = "AccountName";
            cmbCustomer.ValueMember = "AccountID";
            cmbCustomer.DataSource = lstCustomers;
            // When this moves the selection, cmbCustomer_SelectedIndexChanged runs and overwrites
            // the location with that customer's address.
            cmbCustomer.SelectedValue = CustomerID;
            cmbDriver.DisplayMember = "AccountName";
            cmbDriver.ValueMember = "AccountID";
            cmbDriver.DataSource = lstDrivers;
            cmbDriver.SelectedValue = DriverID;
        }

        private void cmbCustomer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The location starts as the customer's address.
            AccountsQuick account = cmbCustomer.SelectedItem as AccountsQuick;
            // Any location typed earlier is replaced whenever the customer changes.
            txtLocation.Text = (account == null) ? "" : account.Address;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            SelectedCustomer = Common.Common.ConvertToInteger(cmbCustomer.SelectedValue);
            SelectedCustomerID = SelectedCustomer;
            SelectedDriver = Common.Common.ConvertToInteger(cmbDriver.SelectedValue);
            SelectedAdvance = Common.Common.ConvertToDecimal(txtAdvance.Text);
            // Any state other than cash checked is recorded as bank (2).
            PaymentType = rbCash.Checked ? 1 : 2;
            LocationName = txtLocation.Text;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Driver, advance, payment type and location keep whatever values they already had.
            SelectedCustomer = 0;
            SelectedCustomerID = 0;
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
            this.cmbCustomer = new ComboBox();
            this.label2 = new Label();
            this.cmbDriver = new ComboBox();
            this.label3 = new Label();
            this.txtLocation = new TextBox();
            this.label4 = new Label();
            this.txtAdvance = new TextBox();
            this.rbCash = new RadioButton();
            this.rbBank = new RadioButton();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(70, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Customer";

            this.cmbCustomer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCustomer.FormattingEnabled = true;
            this.cmbCustomer.Location = new Point(110, 14);
            this.cmbCustomer.Name = "cmbCustomer";
            this.cmbCustomer.Size = new Size(260, 25);
            this.cmbCustomer.TabIndex = 1;
            this.cmbCustomer.SelectedIndexChanged += new EventHandler(this.cmbCustomer_SelectedIndexChanged);

            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 54);
            this.label2.Name = "label2";
            this.label2.Size = new Size(45, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Driver";

            this.cmbDriver.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDriver.FormattingEnabled = true;
            this.cmbDriver.Location = new Point(110, 50);
            this.cmbDriver.Name = "cmbDriver";
            this.cmbDriver.Size = new Size(260, 25);
            this.cmbDriver.TabIndex = 3;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 90);
            this.label3.Name = "label3";
            this.label3.Size = new Size(60, 17);
            this.label3.TabIndex = 4;
            this.label3.Text = "Location";

            this.txtLocation.CharacterCasing = CharacterCasing.Upper;
            this.txtLocation.Location = new Point(110, 86);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.Size = new Size(260, 23);
            this.txtLocation.TabIndex = 5;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 126);
            this.label4.Name = "label4";
            this.label4.Size = new Size(60, 17);
            this.label4.TabIndex = 6;
            this.label4.Text = "Advance";

            this.txtAdvance.Location = new Point(110, 122);
            this.txtAdvance.Name = "txtAdvance";
            this.txtAdvance.Size = new Size(100, 23);
            this.txtAdvance.TabIndex = 7;
            this.txtAdvance.Text = "0";

            this.rbCash.AutoSize = true;
            this.rbCash.Checked = true;
            this.rbCash.Location = new Point(220, 123);
            this.rbCash.Name = "rbCash";
            this.rbCash.Size = new Size(60, 21);
            this.rbCash.TabIndex = 8;
            this.rbCash.TabStop = true;
            this.rbCash.Text = "Cash";
            this.rbCash.UseVisualStyleBackColor = true;

            this.rbBank.AutoSize = true;
            this.rbBank.Location = new Point(290, 123);
            this.rbBank.Name = "rbBank";
            this.rbBank.Size = new Size(60, 21);
            this.rbBank.TabIndex = 9;
            this.rbBank.Text = "Bank";
            this.rbBank.UseVisualStyleBackColor = true;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(230, 164);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 10;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.BackColor = Color.CornflowerBlue;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(110, 164);
            this.button2.Name = "button2";
            this.button2.Size = new Size(115, 38);
            this.button2.TabIndex = 11;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(390, 216);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbCustomer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbDriver);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtLocation);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtAdvance);
            this.Controls.Add(this.rbCash);
            this.Controls.Add(this.rbBank);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Delivery";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Delivery";
            this.Load += new EventHandler(this.Delivery_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
