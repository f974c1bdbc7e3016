using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// A petty cash voucher: a small payment out of the till to an account of the given AType. It
    /// is a TblTransactions row of TType PETTY CASH, numbered from the PV series, and its ledger
    /// pair in TblFlatFileGL, the account debited and the user's cash account credited. The cash
    /// in hand shown is that cash account's ledger balance.
    /// </summary>
    public class _PettyCash : Form
    {
        private string AType = "";
        private Label label1;
        private ComboBox cmbAccount;
        private Label lblCash;
        private Label label4;
        private TextBox txtAmount;
        private Label label6;
        private TextBox txtNarration;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public _PettyCash(string type)
        {
            AType = type;
            InitializeComponent();
        }

        private void _PettyCash_Load(object sender, EventArgs e)
        {
            cmbAccount.DisplayMember = "AccountName";
            cmbAccount.ValueMember = "AccountID";
            cmbAccount.DataSource = AccountsQuick.GetAccount().FindAll(a => a.Type == AType);
            ShowCashInHand();
        }

        private void ShowCashInHand()
        {
            lblCash.Text = "Cash in hand: " + Common.Common.ConvertToCurrencyFormat(Accountant.GetAccountBalance(Common.Common.LoggedInUserCashAccount));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            int accountID = Common.Common.ConvertToInteger(cmbAccount.SelectedValue);
            if (accountID == 0)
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

            Transaction voucher = new Transaction();
            voucher.TASK = (int)(enum_TASKS.INSERT);
            voucher.TranType = "PETTY CASH";
            voucher.Tcode = Common.Common.GetInvoiceNewNumber("PV");
            voucher.AccountID = accountID;
            voucher.ModeID = 1;
            voucher.ModeAccountID = Common.Common.LoggedInUserCashAccount;
            voucher.TotalAmount = amount;
            voucher.Tcomments = txtNarration.Text;
            voucher.CDate = Common.Common.ConvertToSQLDateString(DateTime.Now);
            voucher.Location = Common.Common.LoggedInUserLocation;
            voucher.ShiftID = Common.Common.LoggedInUserShiftID;
            int tid = Transaction.InsertUpdateDeleteTransaction(voucher);
            if (tid == -100)
            {
                MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Accountant.InsertUpdateDeleteAccountant(new Accountant
            {
                Tid = tid,
                Amount = amount,
                Narration = "PETTY CASH " + txtNarration.Text,
                Sign = "DR",
                AccountID = accountID,
                StampDate = voucher.CDate,
                TType = voucher.TranType
            });
            Accountant.InsertUpdateDeleteAccountant(new Accountant
            {
                Tid = tid,
                Amount = amount,
                Narration = "PETTY CASH " + txtNarration.Text,
                Sign = "CR",
                AccountID = voucher.ModeAccountID,
                StampDate = voucher.CDate,
                TType = voucher.TranType
            });

            ShowCashInHand();
            MessageBox.Show("Petty Cash Saved, Voucher " + voucher.Tcode + ". " + lblCash.Text, "Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
            Close();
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
            this.lblCash = new Label();
            this.label4 = new Label();
            this.txtAmount = new TextBox();
            this.label6 = new Label();
            this.txtNarration = new TextBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Paid To";

            this.cmbAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAccount.Location = new Point(16, 32);
            this.cmbAccount.Name = "cmbAccount";
            this.cmbAccount.Size = new Size(300, 25);
            this.cmbAccount.TabIndex = 0;

            this.lblCash.AutoSize = true;
            this.lblCash.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCash.Location = new Point(330, 35);
            this.lblCash.Name = "lblCash";
            this.lblCash.Text = "Cash in hand: 0.00";

            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 66);
            this.label4.Name = "label4";
            this.label4.Text = "Amount";

            this.txtAmount.Location = new Point(16, 86);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new Size(140, 23);
            this.txtAmount.TabIndex = 1;

            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 120);
            this.label6.Name = "label6";
            this.label6.Text = "Narration";

            this.txtNarration.CharacterCasing = CharacterCasing.Upper;
            this.txtNarration.Location = new Point(16, 140);
            this.txtNarration.Name = "txtNarration";
            this.txtNarration.Size = new Size(480, 23);
            this.txtNarration.TabIndex = 2;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(332, 180);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 3;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(212, 180);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 4;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(514, 234);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbAccount);
            this.Controls.Add(this.lblCash);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtNarration);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_PettyCash";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Petty Cash";
            this.Load += new EventHandler(this._PettyCash_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
