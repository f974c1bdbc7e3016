/*
 * LoadReport rebuilds the report lines from the database each time the form loads. It adds them in
 * a fixed order (user and shift, sales per payment mode, optional order-type lines, totals,
 * expenses, cash in hand), then copies them into the grid. Every query goes through Query, which
 * binds both the shift id and the user's cash account, so any SQL text here may use @shift and
 * @cash. The Print button sends the list built at load time, so the printout matches the screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;
using MeltaNor.Printing;

namespace MeltaNor.Reports
{
    /// <summary>
    /// The closing report of the logged-in user's shift (Common.LoggedInUserShiftID): its sales by
    /// payment mode from TblTransactions, the totals with tax and discount, the expenses (debits to
    /// EXPENSE accounts) and the cash in hand (the cash account's debits less credits) from
    /// TblFlatFileGL. Print sends the same lines as a closing report ("CL") to the invoice printer.
    /// </summary>
    public class ClosingReport : Form
    {
        /// <summary>
        /// ClosingReportRestaurant sets this in its constructor, which runs before the Load event,
        /// so LoadReport already sees it.
        /// </summary>
        protected bool ByOrderType = false;
        /// <summary>
        /// Replaced by a new list on every load. Print passes this list to the printer job.
        /// </summary>
        private List<Report> ReportList = new List<Report>();
        private Label lblTitle;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_value;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public ClosingReport()
        {
            InitializeComponent();
        }

        private void ClosingReport_Load(object sender, EventArgs e)
        {
            LoadReport();
        }

        private void LoadReport()
        {
            int shiftID = Common.Common.LoggedInUserShiftID;
            ReportList = new List<Report>();
            Add("USER", Common.Common.LoggedInUser);
            Add("SHIFT", shiftID.ToString());
            // When the shift row is missing, the OPENED line is left out rather than printed
            // blank.
            using (DataTable dt = Query("SELECT createddate FROM TblShifts WHERE id = @shift", shiftID))
            {
                if (dt.Rows.Count > 0)
                    Add("OPENED", Common.Common.ConvertToSQLDateString(dt.Rows[0]["createddate"]));
            }
            Add("PRINTED", Common.Common.ConvertToSQLDateString(DateTime.Now));

            // The mode name comes from the MODE class rows, matched as the sale lists match it.
            using (DataTable dt = Query("SELECT TF.name as Mode, COUNT(TT.tid) as Bills, TOTAL(TT.Total) as Total FROM TblTransactions TT INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TT.TType = 'SALE' and TT.ShiftID = @shift GROUP BY TF.name ORDER BY MIN(TT.ModeID)", shiftID))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Each mode gives a line such as "X SALES (12)" with its total, ordered by the
                    // mode's lowest ModeID. A sale whose ModeID matches no MODE class row is
                    // dropped by the inner join here but still counted in TOTAL SALES.
                    Add(Common.Common.ConvertToString(dr["Mode"]) + " SALES (" + Common.Common.ConvertToInteger(dr["Bills"]) + ")", Common.Common.ConvertToCurrencyFormat(dr["Total"]));
                }
            }

            if (ByOrderType)
            {
                using (DataTable dt = Query("SELECT HoldStatus, COUNT(tid) as Bills, TOTAL(Total) as Total FROM TblTransactions WHERE TType = 'SALE' and ShiftID = @shift GROUP BY HoldStatus ORDER BY HoldStatus", shiftID))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string orderType = Common.Common.ConvertToString(dr["HoldStatus"]);
                        // Sales with an empty HoldStatus are labelled COUNTER.
                        Add((orderType == "" ? "COUNTER" : orderType) + " ORDERS (" + Common.Common.ConvertToInteger(dr["Bills"]) + ")", Common.Common.ConvertToCurrencyFormat(dr["Total"]));
                    }
                }
            }

            // In SQLite an aggregate without GROUP BY always returns one row, and TOTAL gives 0.0
            // rather than NULL when nothing matches, so Rows[0] exists even for a shift with no
            // sales.
            using (DataTable dt = Query("SELECT COUNT(tid) as Bills, TOTAL(Total) as Total, TOTAL(Tax) as Tax, TOTAL(Discount) as Discount FROM TblTransactions WHERE TType = 'SALE' and ShiftID = @shift", shiftID))
            {
                DataRow dr = dt.Rows[0];
                Add("TOTAL SALES (" + Common.Common.ConvertToInteger(dr["Bills"]) + ")", Common.Common.ConvertToCurrencyFormat(dr["Total"]));
                Add("DISCOUNT", Common.Common.ConvertToCurrencyFormat(dr["Discount"]));
                Add("TAX", Common.Common.ConvertToCurrencyFormat(dr["Tax"]));
                // Computed here, not in SQL; for example, a total of 105 with 5 tax gives 100.
                Add("SALES BEFORE TAX", Common.Common.ConvertToCurrencyFormat(Common.Common.ConvertToDecimal(dr["Total"]) - Common.Common.ConvertToDecimal(dr["Tax"])));
            }

            // Only debit postings to EXPENSE accounts count; credits to those accounts are
            // ignored.
            using (DataTable dt = Query("SELECT TOTAL(GL.amount) as Amount FROM TblFlatFileGL GL INNER JOIN TblAccounts TA ON TA.id = GL.AccID WHERE GL.position = 'DR' and TA.AType = 'EXPENSE' and GL.ShiftID = @shift", shiftID))
            {
                Add("EXPENSES", Common.Common.ConvertToCurrencyFormat(dt.Rows[0]["Amount"]));
            }

            // Debits add and credits subtract, so postings of DR 500 and CR 120 give 380. Rows
            // with any other position add nothing.
            using (DataTable dt = Query("SELECT TOTAL(CASE position WHEN 'DR' THEN amount WHEN 'CR' THEN -amount ELSE 0 END) as Amount FROM TblFlatFileGL WHERE AccID = @cash and ShiftID = @shift", shiftID))
            {
                Add("CASH IN HAND", Common.Common.ConvertToCurrencyFormat(dt.Rows[0]["Amount"]));
            }

            dataGridView1.Rows.Clear();
            foreach (Report report in ReportList)
            {
                dataGridView1.Rows.Add(report.Name, report.Value);
            }
        }

        private void Add(string name, string value)
        {
            ReportList.Add(new Report { Name = name, Value = value });
        }

        private static DataTable Query(string sql, int shiftID)
        {
            DBSetup.ControlConnection();
            using (SQLiteCommand command = new SQLiteCommand(sql, DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@shift", shiftID);
                command.Parameters.AddWithValue("@cash", Common.Common.LoggedInUserCashAccount);
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                {
                    DataTable dt = new DataTable();
                    da.Fill(dt);
                    return dt;
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            PrinterJob printerJob = new PrinterJob();
            printerJob.RPTLIST = ReportList;
            printerJob.business.C_Name = Common.Common.BusinessName;
            printerJob.business.C_TRN = Common.Common.BusinessTrn;
            // Joined with ';' because LayoutHeader splits HeaderDetail on ';' into separate rows.
            // An empty phone leaves an empty trailing piece, which is skipped.
            printerJob.business.HeaderDetail = Common.Common.BusinessAddress + ";" + Common.Common.BusinessPhone;
            PrintData.PrintClosingReport(Common.Common.LoggedPrinter1, printerJob);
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
            this.lblTitle = new Label();
            this.dataGridView1 = new DataGridView();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_value = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            this.button2 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();

            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new Point(16, 14);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = "Closing Report of the Current Shift";

            this.col_name.FillWeight = 200F;
            this.col_name.HeaderText = "";
            this.col_name.Name = "col_name";
            this.col_value.HeaderText = "AMOUNT";
            this.col_value.Name = "col_value";
            this.col_value.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.col_name, this.col_value });
            this.dataGridView1.Location = new Point(16, 46);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new Size(468, 420);
            this.dataGridView1.TabIndex = 0;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(320, 478);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 1;
            this.button1.Text = "Print";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(200, 478);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 2;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(500, 532);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClosingReport";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Closing Report";
            this.Load += new EventHandler(this.ClosingReport_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
