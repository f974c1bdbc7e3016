/*
 * Turns the expense form into a cash-only petty cash voucher. The mode and date controls are
 * hidden, so the base posts from the cash account (mode index 0) at the current time. TType is
 * replaced after the base constructor runs and before any save. The cash account's ledger balance
 * is shown on load and shown again after each save through AfterSave.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// A petty cash voucher: an _Expense of TType PETTY CASH, paid out of the user's cash account
    /// now, showing the cash in hand (that cash account's ledger balance).
    /// </summary>
    public class _PettyCash : _Expense
    {
        private Label lblCash;

        public _PettyCash(string type) : base(type)
        {
            TType = "PETTY CASH";
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowCashInHand();
        }

        private void ShowCashInHand()
        {
            lblCash.Text = "Cash in hand: " + Common.Common.ConvertToCurrencyFormat(Accountant.GetAccountBalance(Common.Common.LoggedInUserCashAccount));
        }

        protected override string AfterSave()
        {
            ShowCashInHand();
            return ". " + lblCash.Text;
        }

        private void InitializeComponent()
        {
            this.lblCash = new Label();
            this.SuspendLayout();

            this.label1.Text = "Paid To";
            this.label3.Visible = false;
            this.cmbMode.Visible = false;
            this.label5.Visible = false;
            this.dtDate.Visible = false;

            this.lblCash.AutoSize = true;
            this.lblCash.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCash.Location = new Point(330, 35);
            this.lblCash.Name = "lblCash";
            this.lblCash.Text = "Cash in hand: 0.00";

            this.Controls.Add(this.lblCash);
            this.Name = "_PettyCash";
            this.Text = "Petty Cash";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
