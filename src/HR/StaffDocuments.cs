/*
 * Fills a read-only grid with the staff returned by ProductQuick.SearchStaff for the trimmed
 * search text, with Expiry set to 1. LoadDocuments runs once when the form loads and again on
 * every change to the search box. Each run clears the grid first, so rows never pile up. Expiry
 * dates pass through ShowDate for a fixed day/month/year layout, and the day counts are shown as
 * the search returns them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.HR
{
    /// <summary>
    /// The staff whose documents need renewing, as HR.ProductQuick.SearchStaff's expiry search
    /// finds them: a labour card or Emirates ID already expired, or a passport expiring within 90
    /// days. Each document shows its expiry date and the days left (negative once expired).
    /// </summary>
    public class StaffDocuments : Form
    {
        private Label label1;
        private TextBox txtSearch;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_code;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_employer;
        private DataGridViewTextBoxColumn col_passport;
        private DataGridViewTextBoxColumn col_passport_expiry;
        private DataGridViewTextBoxColumn col_passport_days;
        private DataGridViewTextBoxColumn col_labour;
        private DataGridViewTextBoxColumn col_labour_expiry;
        private DataGridViewTextBoxColumn col_labour_days;
        private DataGridViewTextBoxColumn col_eid;
        private DataGridViewTextBoxColumn col_eid_expiry;
        private DataGridViewTextBoxColumn col_eid_days;
        private Button button1;
        private IContainer components = null;

        public StaffDocuments()
        {
            InitializeComponent();
        }

        private void StaffDocuments_Load(object sender, EventArgs e)
        {
            LoadDocuments();
        }

        private void LoadDocuments()
        {
            // Without this clear, each keystroke's results would be appended below the previous
            // ones.
            dataGridView1.Rows.Clear();
            // Trimming means leading or trailing spaces typed in the box do not change the search.
            foreach (ProductQuick staff in ProductQuick.SearchStaff(txtSearch.Text.Trim(), Expiry: 1))
            {
                // The twelve values must stay in the order of the columns added in
                // InitializeComponent: code, name and employer, then number, expiry and days for
                // the passport, labour card and Emirates ID. Reordering one side alone puts values
                // under the wrong headers.
                dataGridView1.Rows.Add(staff.Code, staff.Name, staff.EmployerID,
                    staff.PassportNo, ShowDate(staff.PassportExpiry), staff.PassportExpiry_Days,
                    staff.LabourCard, ShowDate(staff.LabourExpiry), staff.LabourExpiry_Days,
                    staff.EmiratesIDNo, ShowDate(staff.EmiratesIDExpiry), staff.EmiratesIDExpiry_Days);
            }
        }

        /// <summary>
        /// Reads the stored text with the invariant culture and rewrites it as dd/MM/yyyy, so a
        /// year-month-day value comes out day first. Text that does not parse, such as an empty
        /// value, is returned as given.
        /// </summary>
        private static string ShowDate(string value)
        {
            DateTime date;
            // The invariant culture keeps the reading independent of the machine's regional date
            // settings.
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>
        /// Each keystroke runs the database search again.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            LoadDocuments();
        }

        private void button1_Click(object sender, EventArgs e)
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
            this.txtSearch = new TextBox();
            this.dataGridView1 = new DataGridView();
            this.col_code = new DataGridViewTextBoxColumn();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_employer = new DataGridViewTextBoxColumn();
            this.col_passport = new DataGridViewTextBoxColumn();
            this.col_passport_expiry = new DataGridViewTextBoxColumn();
            this.col_passport_days = new DataGridViewTextBoxColumn();
            this.col_labour = new DataGridViewTextBoxColumn();
            this.col_labour_expiry = new DataGridViewTextBoxColumn();
            this.col_labour_days = new DataGridViewTextBoxColumn();
            this.col_eid = new DataGridViewTextBoxColumn();
            this.col_eid_expiry = new DataGridViewTextBoxColumn();
            this.col_eid_days = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Text = "Search";

            this.txtSearch.Location = new Point(80, 15);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(360, 23);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);

            this.col_code.HeaderText = "CODE";
            this.col_code.Name = "col_code";
            this.col_name.FillWeight = 200F;
            this.col_name.HeaderText = "NAME";
            this.col_name.Name = "col_name";
            this.col_employer.HeaderText = "EMPLOYER";
            this.col_employer.Name = "col_employer";
            this.col_passport.HeaderText = "PASSPORT";
            this.col_passport.Name = "col_passport";
            this.col_passport_expiry.HeaderText = "EXPIRY";
            this.col_passport_expiry.Name = "col_passport_expiry";
            this.col_passport_days.HeaderText = "DAYS";
            this.col_passport_days.Name = "col_passport_days";
            this.col_labour.HeaderText = "LABOUR CARD";
            this.col_labour.Name = "col_labour";
            this.col_labour_expiry.HeaderText = "EXPIRY";
            this.col_labour_expiry.Name = "col_labour_expiry";
            this.col_labour_days.HeaderText = "DAYS";
            this.col_labour_days.Name = "col_labour_days";
            this.col_eid.HeaderText = "EMIRATES ID";
            this.col_eid.Name = "col_eid";
            this.col_eid_expiry.HeaderText = "EXPIRY";
            this.col_eid_expiry.Name = "col_eid_expiry";
            this.col_eid_days.HeaderText = "DAYS";
            this.col_eid_days.Name = "col_eid_days";

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.col_code, this.col_name, this.col_employer, this.col_passport, this.col_passport_expiry, this.col_passport_days, this.col_labour, this.col_labour_expiry, this.col_labour_days, this.col_eid, this.col_eid_expiry, this.col_eid_days });
            this.dataGridView1.Location = new Point(16, 50);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(1068, 440);
            this.dataGridView1.TabIndex = 1;

            this.button1.Location = new Point(974, 502);
            this.button1.Name = "button1";
            this.button1.Size = new Size(110, 38);
            this.button1.TabIndex = 2;
            this.button1.Text = "Close";
            this.button1.Click += new EventHandler(this.button1_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1100, 556);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StaffDocuments";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Staff Documents Expiry";
            this.Load += new EventHandler(this.StaffDocuments_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
