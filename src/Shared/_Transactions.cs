/*
 * Builds a pick list of one transaction type and returns the row the user opens. The constructor
 * stores the type and mode. The Load handler fetches the transactions, sorts them by Tid
 * descending and fills the grid, keeping only ModeID 50 in memory when Mode is 50. Double-clicking
 * a row or pressing Open writes that row's hidden tid into SelectedTID and closes the form, while
 * Close resets it to 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// Lists the TblTransactions of one TType, newest first. Mode 50 lists the held ones (ModeID
    /// 50), any other mode (1000) all of them. The chosen tid is handed back in SelectedTID.
    /// </summary>
    public class _Transactions : Form
    {
        /// <summary>
        /// The chosen transaction's tid; 0 when nothing was chosen.
        /// </summary>
        public int SelectedTID = 0;

        string TranType = "";
        /// <summary>
        /// Compared only with 50; it picks the title and whether only held transactions are listed.
        /// </summary>
        int Mode = 0;

        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_tid;
        private DataGridViewTextBoxColumn col_code;
        private DataGridViewTextBoxColumn col_date;
        private DataGridViewTextBoxColumn col_customer;
        private DataGridViewTextBoxColumn col_hold;
        private DataGridViewTextBoxColumn col_mode;
        private DataGridViewTextBoxColumn col_amount;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public _Transactions(string tranType, int mode)
        {
            TranType = tranType;
            Mode = mode;
            this.InitializeComponent();
        }

        private void _Transactions_Load(object sender, EventArgs e)
        {
            this.Text = (Mode == 50) ? "HOLD LIST" : "INVOICES";
            dataGridView1.Rows.Clear();
            // All transactions of TranType are fetched and sorted here; the hold filter below runs
            // per row, not in the query.
            foreach (Transaction transaction in Transaction.GetTransactions(0, "", "", TranType, "").OrderByDescending(t => t.Tid))
            {
                if (Mode == 50 && transaction.ModeID != 50)
                {
                    continue;
                }
                // Values go in column order, so the first, hidden column holds the tid that both
                // open paths read back.
                dataGridView1.Rows.Add(transaction.Tid, transaction.Tcode, Common.Common.ConvertToSQLDateString(transaction.CDate),
                    transaction.AccountName, transaction.HoldStatus, transaction.Mode, Common.Common.ConvertToCurrencyFormat(transaction.TotalAmount));
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row gives RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                SelectedTID = Common.Common.ConvertToInteger(dataGridView1["col_tid", e.RowIndex].Value);
                this.Close();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows, so Open then does nothing and the form
            // stays open.
            if (dataGridView1.CurrentRow == null)
            {
                return;
            }
            SelectedTID = Common.Common.ConvertToInteger(dataGridView1["col_tid", dataGridView1.CurrentRow.Index].Value);
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            SelectedTID = 0;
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
            this.dataGridView1 = new DataGridView();
            this.col_tid = new DataGridViewTextBoxColumn();
            this.col_code = new DataGridViewTextBoxColumn();
            this.col_date = new DataGridViewTextBoxColumn();
            this.col_customer = new DataGridViewTextBoxColumn();
            this.col_hold = new DataGridViewTextBoxColumn();
            this.col_mode = new DataGridViewTextBoxColumn();
            this.col_amount = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            this.button2 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();

            this.col_tid.HeaderText = "TID";
            this.col_tid.Name = "col_tid";
            this.col_tid.Visible = false;
            this.col_code.HeaderText = "Invoice";
            this.col_code.Name = "col_code";
            this.col_code.Width = 80;
            this.col_date.HeaderText = "Date";
            this.col_date.Name = "col_date";
            this.col_date.Width = 150;
            this.col_customer.HeaderText = "Account";
            this.col_customer.Name = "col_customer";
            this.col_customer.Width = 170;
            this.col_hold.HeaderText = "Order";
            this.col_hold.Name = "col_hold";
            this.col_hold.Width = 90;
            this.col_mode.HeaderText = "Mode";
            this.col_mode.Name = "col_mode";
            this.col_mode.Width = 80;
            this.col_amount.HeaderText = "Amount";
            this.col_amount.Name = "col_amount";
            this.col_amount.Width = 90;
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.col_tid,
            this.col_code,
            this.col_date,
            this.col_customer,
            this.col_hold,
            this.col_mode,
            this.col_amount});
            this.dataGridView1.Location = new Point(16, 12);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(680, 360);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(556, 382);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 1;
            this.button1.Text = "Open";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.BackColor = Color.CornflowerBlue;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(436, 382);
            this.button2.Name = "button2";
            this.button2.Size = new Size(115, 38);
            this.button2.TabIndex = 2;
            this.button2.Text = "Close";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(712, 434);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_Transactions";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Invoices";
            this.Load += new EventHandler(this._Transactions_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
