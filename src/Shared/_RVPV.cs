/*
 * Posts one receipt or payment voucher for an account and shows that account's balance before and
 * after posting. The caller builds the form with an account type and may preset SelectedID. On
 * load the account list is bound, the preset account is selected and the voucher type is
 * defaulted, and only then is the account-change handler attached. SelectedID is the shared state:
 * the combo handler writes it, and ShowBalance and Save read it. Save checks the account and
 * amount, maps the mode to a cash or bank account, posts, refreshes the balance and closes with
 * OK.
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
    /// A receipt (RV) from or a payment (PV) to one TblAccounts account of the given AType, in
    /// cash or by bank, posted with Accountant.AddRVorPV. SelectedID is the account; it may be set
    /// before ShowDialog. A CUSTOMER account starts on RV, any other type on PV.
    /// </summary>
    public class _RVPV : Form
    {
        /// <summary>
        /// Account being posted to; 0 means none chosen, which Save rejects.
        /// </summary>
        public int SelectedID = 0;
        private string AType = "";
        private Label label1;
        private ComboBox cmbAccount;
        private Label lblBalance;
        private Label label2;
        private ComboBox cmbType;
        private Label label3;
        private ComboBox cmbMode;
        private Label label4;
        private TextBox txtAmount;
        private Label label5;
        private DateTimePicker dtDate;
        private Label label6;
        private TextBox txtNarration;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public _RVPV(string type)
        {
            AType = type;
            InitializeComponent();
        }

        private void _RVPV_Load(object sender, EventArgs e)
        {
            // Keeps the preset account even when its Type differs from AType, so a preset account
            // of another type can still be shown and selected.
            List<AccountsQuick> accounts = AccountsQuick.GetAccount().FindAll(a => a.Type == AType || a.AccountID == SelectedID);
            cmbAccount.DisplayMember = "AccountName";
            cmbAccount.ValueMember = "AccountID";
            cmbAccount.DataSource = accounts;
            cmbAccount.SelectedValue = SelectedID;
            // Attached after binding so that the index changes raised by setting DataSource do not
            // overwrite the preset SelectedID.
            cmbAccount.SelectedIndexChanged += new EventHandler(this.cmbAccount_SelectedIndexChanged);
            // Index 0 is RV and 1 is PV, the order of cmbType's items.
            cmbType.SelectedIndex = AType == "CUSTOMER" ? 0 : 1;
            cmbMode.SelectedIndex = 0;
            ShowBalance();
        }

        private void ShowBalance()
        {
            // Reads SelectedID, not the combo, so the handler must store the new ID before calling
            // this.
            lblBalance.Text = "Balance: " + Common.Common.ConvertToCurrencyFormat(Accountant.GetAccountBalance(SelectedID));
        }

        private void cmbAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedID = Common.Common.ConvertToInteger(cmbAccount.SelectedValue);
            ShowBalance();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (SelectedID == 0)
            {
                MessageBox.Show("Please Select Account", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            decimal amount = Common.Common.ConvertToDecimal(txtAmount.Text);
            if (amount <= 0)
            {
                MessageBox.Show("Please Enter Amount", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // CASH posts against the user's cash account as mode 1, BANK against the bank account
            // as mode 2.
            int modeAccount = cmbMode.SelectedIndex == 0 ? Common.Common.LoggedInUserCashAccount : Common.Common.LoggedInUserBankAccount;
            int mode = cmbMode.SelectedIndex == 0 ? 1 : 2;
            int result = Accountant.AddRVorPV(SelectedID, modeAccount, amount, cmbType.Text, Common.Common.ConvertToSQLDateString(dtDate.Value), txtNarration.Text, 0, mode);
            // Any result other than -100 counts as posted; on -100 the dialog stays open with its
            // entries and shows nothing here.
            if (result != -100)
            {
                // Refreshed first so that the message below quotes the balance after posting.
                ShowBalance();
                MessageBox.Show(cmbType.Text + " Saved. " + lblBalance.Text, "Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Only a successful save returns OK to the caller; the Close button sets no
                // result.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void button2_Click(object sender, EventArgs e)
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
            this.label1 = new Label();
            this.cmbAccount = new ComboBox();
            this.lblBalance = new Label();
            this.label2 = new Label();
            this.cmbType = new ComboBox();
            this.label3 = new Label();
            this.cmbMode = new ComboBox();
            this.label4 = new Label();
            this.txtAmount = new TextBox();
            this.label5 = new Label();
            this.dtDate = new DateTimePicker();
            this.label6 = new Label();
            this.txtNarration = new TextBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Account";

            this.cmbAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAccount.Location = new Point(16, 32);
            this.cmbAccount.Name = "cmbAccount";
            this.cmbAccount.Size = new Size(300, 25);
            this.cmbAccount.TabIndex = 0;

            this.lblBalance.AutoSize = true;
            this.lblBalance.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblBalance.Location = new Point(330, 35);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Text = "Balance: 0.00";

            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 66);
            this.label2.Name = "label2";
            this.label2.Text = "Voucher (RV receipt / PV payment)";

            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.Items.AddRange(new object[] { "RV", "PV" });
            this.cmbType.Location = new Point(16, 86);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new Size(140, 25);
            this.cmbType.TabIndex = 1;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(176, 66);
            this.label3.Name = "label3";
            this.label3.Text = "Mode";

            this.cmbMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMode.Items.AddRange(new object[] { "CASH", "BANK" });
            this.cmbMode.Location = new Point(176, 86);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.Size = new Size(140, 25);
            this.cmbMode.TabIndex = 2;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 120);
            this.label4.Name = "label4";
            this.label4.Text = "Amount";

            this.txtAmount.Location = new Point(16, 140);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new Size(140, 23);
            this.txtAmount.TabIndex = 3;

            this.label5.AutoSize = true;
            this.label5.Location = new Point(176, 120);
            this.label5.Name = "label5";
            this.label5.Text = "Date";

            this.dtDate.Format = DateTimePickerFormat.Short;
            this.dtDate.Location = new Point(176, 140);
            this.dtDate.Name = "dtDate";
            this.dtDate.Size = new Size(140, 23);
            this.dtDate.TabIndex = 4;

            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 174);
            this.label6.Name = "label6";
            this.label6.Text = "Narration";

            this.txtNarration.Location = new Point(16, 194);
            this.txtNarration.Name = "txtNarration";
            this.txtNarration.Size = new Size(480, 23);
            this.txtNarration.TabIndex = 5;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(332, 234);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 6;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(212, 234);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 7;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(514, 288);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbAccount);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbMode);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.dtDate);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtNarration);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_RVPV";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Receipt / Payment";
            this.Load += new EventHandler(this._RVPV_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
