/*
 * Records an expense payment through Accountant.AddRVorPV, taking the money out of the logged-in
 * user's cash or bank account. The constructor keeps the account type, and Load uses it to filter
 * the account list. Save checks the account and the amount, picks the paying account from the
 * chosen mode, posts the voucher and closes with OK. Subclasses can set TType before saving and
 * add text to the saved message through AfterSave. When dtDate is hidden, the voucher takes the
 * current time instead.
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
    /// An expense voucher of TType EXPENSE, posted with Accountant.AddRVorPV: the expense account
    /// (SelectedID, an account of the given AType) debited and the user's cash or bank account
    /// credited. _PettyCash is this voucher with its own TType, paid from cash now (cmbMode and
    /// dtDate hidden).
    /// </summary>
    public class _Expense : Form
    {
        public int SelectedID = 0;
        protected string TType = "EXPENSE";
        private string AType = "";
        protected Label label1;
        private ComboBox cmbAccount;
        protected Label label3;
        protected ComboBox cmbMode;
        private Label label4;
        private TextBox txtAmount;
        protected Label label5;
        protected DateTimePicker dtDate;
        private Label label6;
        private TextBox txtNarration;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public _Expense(string type)
        {
            AType = type;
            InitializeComponent();
        }

        private void _Expense_Load(object sender, EventArgs e)
        {
            // The filter also keeps the account whose id is SelectedID, even when its type differs
            // from AType. An account passed in by the caller therefore still appears and can be
            // preselected.
            List<AccountsQuick> accounts = AccountsQuick.GetAccount().FindAll(a => a.Type == AType || a.AccountID == SelectedID);
            cmbAccount.DisplayMember = "AccountName";
            cmbAccount.ValueMember = "AccountID";
            cmbAccount.DataSource = accounts;
            cmbAccount.SelectedValue = SelectedID;
            // Index 0 is CASH. Save turns index 0 into mode 1, which pays from the user's cash
            // account, and any other index into mode 2, which pays from the bank account.
            cmbMode.SelectedIndex = 0;
        }

        /// <summary>
        /// This text is added to the saved message, and it is only called after a post that did not
        /// return -100. The base version adds nothing.
        /// </summary>
        protected virtual string AfterSave()
        {
            return "";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // SelectedID is written back from the combo, so after DialogResult OK a caller can
            // read the account that was used.
            SelectedID = Common.Common.ConvertToInteger(cmbAccount.SelectedValue);
            if (SelectedID == 0)
            {
                MessageBox.Show("Please Select Expense Account", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            decimal amount = Common.Common.ConvertToDecimal(txtAmount.Text);
            // Zero and negative amounts are both rejected here, before anything is posted.
            if (amount <= 0)
            {
                MessageBox.Show("Please Enter Amount", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int mode = cmbMode.SelectedIndex == 0 ? 1 : 2;
            int modeAccount = mode == 1 ? Common.Common.LoggedInUserCashAccount : Common.Common.LoggedInUserBankAccount;
            // The expense account is passed first and the paying account second. The narration
            // gets a leading space. A hidden date picker means DateTime.Now is used in place of
            // the picked date.
            int tid = Accountant.AddRVorPV(SelectedID, modeAccount, amount, TType, Common.Common.ConvertToSQLDateString(dtDate.Visible ? dtDate.Value : DateTime.Now), " " + txtNarration.Text, 0, mode);
            // A result of -100 ends the save here, with no message from this method and the form
            // still open.
            if (tid == -100)
            {
                return;
            }

            MessageBox.Show(Text + " Saved" + AfterSave(), "Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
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
            this.label1.Text = "Expense Account";

            this.cmbAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAccount.Location = new Point(16, 32);
            this.cmbAccount.Name = "cmbAccount";
            this.cmbAccount.Size = new Size(300, 25);
            this.cmbAccount.TabIndex = 0;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(336, 12);
            this.label3.Name = "label3";
            this.label3.Text = "Paid From";

            this.cmbMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMode.Items.AddRange(new object[] { "CASH", "BANK" });
            this.cmbMode.Location = new Point(336, 32);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.Size = new Size(160, 25);
            this.cmbMode.TabIndex = 1;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 66);
            this.label4.Name = "label4";
            this.label4.Text = "Amount";

            this.txtAmount.Location = new Point(16, 86);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new Size(140, 23);
            this.txtAmount.TabIndex = 2;

            this.label5.AutoSize = true;
            this.label5.Location = new Point(176, 66);
            this.label5.Name = "label5";
            this.label5.Text = "Date";

            this.dtDate.Format = DateTimePickerFormat.Short;
            this.dtDate.Location = new Point(176, 86);
            this.dtDate.Name = "dtDate";
            this.dtDate.Size = new Size(140, 23);
            this.dtDate.TabIndex = 3;

            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 120);
            this.label6.Name = "label6";
            this.label6.Text = "Narration";

            this.txtNarration.CharacterCasing = CharacterCasing.Upper;
            this.txtNarration.Location = new Point(16, 140);
            this.txtNarration.Name = "txtNarration";
            this.txtNarration.Size = new Size(480, 23);
            this.txtNarration.TabIndex = 4;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(332, 180);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 5;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(212, 180);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 6;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(514, 234);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbAccount);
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
            this.Name = "_Expense";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Expense";
            this.Load += new EventHandler(this._Expense_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
