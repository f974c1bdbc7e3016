/*
 * Keeps a grid of staff rows and an edit panel in step, with HR.ProductQuick doing the reads and
 * the writes. LoadStaff refills the grid from the search box, a cell click fetches one record by
 * its hidden id into the panel, and Save builds a ProductQuick from the panel and passes it to
 * InsertUpdateDeleteStaff. SelectedID is the state the three share: it is set by the click, sent
 * as the record's ID on save, and reset to 0 by ClearControls.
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
    /// The TblStaff list, searched by code, name, employer, branch or trade, and one staff
    /// member's record, read and written through HR.ProductQuick. A click on a row loads it; New
    /// clears the record so Save adds a staff member. The document expiry dates are stored as
    /// yyyy-MM-dd, the form StaffDocuments' day counts read.
    /// </summary>
    public class Staff : Form
    {
        /// <summary>
        /// 0 while the panel holds no loaded record; otherwise the id of the row last clicked,
        /// which Save sends back as the record's ID.
        /// </summary>
        private int SelectedID = 0;
        private Label label0;
        private TextBox txtSearch;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_id;
        private DataGridViewTextBoxColumn col_code;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_trade;
        private DataGridViewTextBoxColumn col_employer;
        private DataGridViewTextBoxColumn col_branch;
        private Label label1;
        private TextBox txtCode;
        private Label label2;
        private TextBox txtName;
        private Label label3;
        private TextBox txtTrade;
        private Label label4;
        private TextBox txtNationality;
        private Label label5;
        private TextBox txtEmployer;
        private Label label6;
        private TextBox txtBranch;
        private Label label7;
        private TextBox txtSite;
        private Label label8;
        private TextBox txtBasic;
        private Label label9;
        private TextBox txtWPS;
        private Label label10;
        private TextBox txtRateBuy;
        private Label label11;
        private TextBox txtRateSell;
        private Label label12;
        private TextBox txtPassportNo;
        private Label label13;
        private DateTimePicker dtPassportExpiry;
        private Label label14;
        private TextBox txtLabourCard;
        private Label label15;
        private DateTimePicker dtLabourExpiry;
        private Label label16;
        private TextBox txtEmiratesID;
        private Label label17;
        private DateTimePicker dtEmiratesIDExpiry;
        private CheckBox chkLeave;
        private Button button1;
        private Button button2;
        private Button button3;
        private IContainer components = null;

        public Staff()
        {
            InitializeComponent();
        }

        private void Staff_Load(object sender, EventArgs e)
        {
            // Clearing first sets every picker to today and SelectedID to 0 before any row can be
            // chosen.
            ClearControls();
            LoadStaff();
        }

        private void LoadStaff()
        {
            // Rows are dropped before refilling, so repeated searches never stack duplicate rows.
            dataGridView1.Rows.Clear();
            foreach (ProductQuick staff in ProductQuick.SearchStaff(txtSearch.Text.Trim()))
            {
                // Values go in by position, so this order must match the AddRange order of the
                // columns: id, code, name, trade (Category), employer, branch.
                dataGridView1.Rows.Add(staff.ID, staff.Code, staff.Name, staff.Category, staff.EmployerID, staff.BranchCode);
            }
        }

        private void ClearControls()
        {
            // Only the form's direct children are walked; every input here is added straight to
            // the form, so each one is reached. The search box is skipped so clearing keeps the
            // current filter.
            SelectedID = 0;
            foreach (Control control in Controls)
            {
                if (control is TextBox && control != txtSearch)
                    control.Text = "";
                if (control is DateTimePicker)
                    ((DateTimePicker)control).Value = DateTime.Today;
            }
            // The checkbox is neither a TextBox nor a DateTimePicker, so the loop misses it.
            chkLeave.Checked = false;
        }

        private static DateTime ReadDate(string value)
        {
            DateTime date;
            // Empty or unreadable text falls back to today, so saving such a record unchanged
            // writes today's date into that expiry.
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return DateTime.Today;
        }

        private static string WriteDate(DateTimePicker picker)
        {
            // The format keeps the date alone; the picker's time of day is dropped.
            return picker.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so the grid follows the search text as it is typed.
            LoadStaff();
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the header row gives index -1 and loads nothing.
            if (e.RowIndex < 0)
                return;
            // Fields the fetched record leaves unset stay blank instead of keeping the previous
            // staff member's values.
            ClearControls();
            // The id comes from the hidden col_id cell; with several matches the last one fills
            // the panel, and with none the panel stays cleared and SelectedID stays 0.
            foreach (ProductQuick staff in ProductQuick.SearchStaff("", Common.Common.ConvertToInteger(dataGridView1["col_id", e.RowIndex].Value)))
            {
                SelectedID = staff.ID;
                txtCode.Text = staff.Code;
                txtName.Text = staff.Name;
                txtTrade.Text = staff.Category;
                txtNationality.Text = staff.Nationality;
                txtEmployer.Text = staff.EmployerID;
                txtBranch.Text = staff.BranchCode;
                txtSite.Text = staff.Company;
                txtBasic.Text = staff.Basic;
                txtWPS.Text = staff.WPS;
                txtRateBuy.Text = Common.Common.ConvertToString(staff.Cost);
                txtRateSell.Text = Common.Common.ConvertToString(staff.Selling);
                txtPassportNo.Text = staff.PassportNo;
                dtPassportExpiry.Value = ReadDate(staff.PassportExpiry);
                txtLabourCard.Text = staff.LabourCard;
                dtLabourExpiry.Value = ReadDate(staff.LabourExpiry);
                txtEmiratesID.Text = staff.EmiratesIDNo;
                dtEmiratesIDExpiry.Value = ReadDate(staff.EmiratesIDExpiry);
                chkLeave.Checked = staff.LEAVE == 1;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Name is the only required field; the check trims, so spaces alone are rejected.
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter Staff Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Basic and WPS are passed untrimmed, while the two rates go through ConvertToDecimal,
            // so text that can't be read as a number is saved as 0.
            int result = ProductQuick.InsertUpdateDeleteStaff(new ProductQuick
            {
                ID = SelectedID,
                Code = txtCode.Text.Trim(),
                Name = txtName.Text.Trim(),
                Category = txtTrade.Text.Trim(),
                Nationality = txtNationality.Text.Trim(),
                EmployerID = txtEmployer.Text.Trim(),
                BranchCode = txtBranch.Text.Trim(),
                Company = txtSite.Text.Trim(),
                Basic = txtBasic.Text,
                WPS = txtWPS.Text,
                Cost = Common.Common.ConvertToDecimal(txtRateBuy.Text),
                Selling = Common.Common.ConvertToDecimal(txtRateSell.Text),
                PassportNo = txtPassportNo.Text.Trim(),
                PassportExpiry = WriteDate(dtPassportExpiry),
                LabourCard = txtLabourCard.Text.Trim(),
                LabourExpiry = WriteDate(dtLabourExpiry),
                EmiratesIDNo = txtEmiratesID.Text.Trim(),
                EmiratesIDExpiry = WriteDate(dtEmiratesIDExpiry),
                LEAVE = chkLeave.Checked ? 1 : 0
            });
            // On -100 the panel keeps what was typed, so the user can save again.
            if (result == -100)
            {
                MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // After a good save the panel returns to a new, empty record and the grid is reread
            // with the current search text.
            ClearControls();
            LoadStaff();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            ClearControls();
        }

        private void button3_Click(object sender, EventArgs e)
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
            this.label0 = new Label();
            this.txtSearch = new TextBox();
            this.dataGridView1 = new DataGridView();
            this.col_id = new DataGridViewTextBoxColumn();
            this.col_code = new DataGridViewTextBoxColumn();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_trade = new DataGridViewTextBoxColumn();
            this.col_employer = new DataGridViewTextBoxColumn();
            this.col_branch = new DataGridViewTextBoxColumn();
            this.label1 = new Label();
            this.txtCode = new TextBox();
            this.label2 = new Label();
            this.txtName = new TextBox();
            this.label3 = new Label();
            this.txtTrade = new TextBox();
            this.label4 = new Label();
            this.txtNationality = new TextBox();
            this.label5 = new Label();
            this.txtEmployer = new TextBox();
            this.label6 = new Label();
            this.txtBranch = new TextBox();
            this.label7 = new Label();
            this.txtSite = new TextBox();
            this.label8 = new Label();
            this.txtBasic = new TextBox();
            this.label9 = new Label();
            this.txtWPS = new TextBox();
            this.label10 = new Label();
            this.txtRateBuy = new TextBox();
            this.label11 = new Label();
            this.txtRateSell = new TextBox();
            this.label12 = new Label();
            this.txtPassportNo = new TextBox();
            this.label13 = new Label();
            this.dtPassportExpiry = new DateTimePicker();
            this.label14 = new Label();
            this.txtLabourCard = new TextBox();
            this.label15 = new Label();
            this.dtLabourExpiry = new DateTimePicker();
            this.label16 = new Label();
            this.txtEmiratesID = new TextBox();
            this.label17 = new Label();
            this.dtEmiratesIDExpiry = new DateTimePicker();
            this.chkLeave = new CheckBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();

            this.label0.AutoSize = true;
            this.label0.Location = new Point(16, 18);
            this.label0.Name = "label0";
            this.label0.Text = "Search";

            this.txtSearch.Location = new Point(80, 15);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(376, 23);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);

            this.col_id.HeaderText = "ID";
            this.col_id.Name = "col_id";
            this.col_id.Visible = false;
            this.col_code.HeaderText = "CODE";
            this.col_code.Name = "col_code";
            this.col_name.FillWeight = 200F;
            this.col_name.HeaderText = "NAME";
            this.col_name.Name = "col_name";
            this.col_trade.HeaderText = "TRADE";
            this.col_trade.Name = "col_trade";
            this.col_employer.HeaderText = "EMPLOYER";
            this.col_employer.Name = "col_employer";
            this.col_branch.HeaderText = "BRANCH";
            this.col_branch.Name = "col_branch";

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.col_id, this.col_code, this.col_name, this.col_trade, this.col_employer, this.col_branch });
            this.dataGridView1.Location = new Point(16, 50);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(440, 476);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);

            this.label1.AutoSize = true;
            this.label1.Location = new Point(476, 16);
            this.label1.Name = "label1";
            this.label1.Text = "Code";

            this.txtCode.CharacterCasing = CharacterCasing.Upper;
            this.txtCode.Location = new Point(476, 36);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new Size(210, 23);
            this.txtCode.TabIndex = 2;

            this.label2.AutoSize = true;
            this.label2.Location = new Point(706, 16);
            this.label2.Name = "label2";
            this.label2.Text = "Name";

            this.txtName.CharacterCasing = CharacterCasing.Upper;
            this.txtName.Location = new Point(706, 36);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(210, 23);
            this.txtName.TabIndex = 3;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(476, 68);
            this.label3.Name = "label3";
            this.label3.Text = "Trade";

            this.txtTrade.CharacterCasing = CharacterCasing.Upper;
            this.txtTrade.Location = new Point(476, 88);
            this.txtTrade.Name = "txtTrade";
            this.txtTrade.Size = new Size(210, 23);
            this.txtTrade.TabIndex = 4;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(706, 68);
            this.label4.Name = "label4";
            this.label4.Text = "Nationality";

            this.txtNationality.Location = new Point(706, 88);
            this.txtNationality.Name = "txtNationality";
            this.txtNationality.Size = new Size(210, 23);
            this.txtNationality.TabIndex = 5;

            this.label5.AutoSize = true;
            this.label5.Location = new Point(476, 120);
            this.label5.Name = "label5";
            this.label5.Text = "Employer";

            this.txtEmployer.Location = new Point(476, 140);
            this.txtEmployer.Name = "txtEmployer";
            this.txtEmployer.Size = new Size(210, 23);
            this.txtEmployer.TabIndex = 6;

            this.label6.AutoSize = true;
            this.label6.Location = new Point(706, 120);
            this.label6.Name = "label6";
            this.label6.Text = "Branch";

            this.txtBranch.Location = new Point(706, 140);
            this.txtBranch.Name = "txtBranch";
            this.txtBranch.Size = new Size(210, 23);
            this.txtBranch.TabIndex = 7;

            this.label7.AutoSize = true;
            this.label7.Location = new Point(476, 172);
            this.label7.Name = "label7";
            this.label7.Text = "Site";

            this.txtSite.Location = new Point(476, 192);
            this.txtSite.Name = "txtSite";
            this.txtSite.Size = new Size(210, 23);
            this.txtSite.TabIndex = 8;

            this.label8.AutoSize = true;
            this.label8.Location = new Point(706, 172);
            this.label8.Name = "label8";
            this.label8.Text = "Basic Salary";

            this.txtBasic.Location = new Point(706, 192);
            this.txtBasic.Name = "txtBasic";
            this.txtBasic.Size = new Size(210, 23);
            this.txtBasic.TabIndex = 9;

            this.label9.AutoSize = true;
            this.label9.Location = new Point(476, 224);
            this.label9.Name = "label9";
            this.label9.Text = "WPS Salary";

            this.txtWPS.Location = new Point(476, 244);
            this.txtWPS.Name = "txtWPS";
            this.txtWPS.Size = new Size(210, 23);
            this.txtWPS.TabIndex = 10;

            this.label10.AutoSize = true;
            this.label10.Location = new Point(706, 224);
            this.label10.Name = "label10";
            this.label10.Text = "Rate (Cost)";

            this.txtRateBuy.Location = new Point(706, 244);
            this.txtRateBuy.Name = "txtRateBuy";
            this.txtRateBuy.Size = new Size(210, 23);
            this.txtRateBuy.TabIndex = 11;

            this.label11.AutoSize = true;
            this.label11.Location = new Point(476, 276);
            this.label11.Name = "label11";
            this.label11.Text = "Rate (Sell)";

            this.txtRateSell.Location = new Point(476, 296);
            this.txtRateSell.Name = "txtRateSell";
            this.txtRateSell.Size = new Size(210, 23);
            this.txtRateSell.TabIndex = 12;

            this.label12.AutoSize = true;
            this.label12.Location = new Point(706, 276);
            this.label12.Name = "label12";
            this.label12.Text = "Passport No";

            this.txtPassportNo.Location = new Point(706, 296);
            this.txtPassportNo.Name = "txtPassportNo";
            this.txtPassportNo.Size = new Size(210, 23);
            this.txtPassportNo.TabIndex = 13;

            this.label13.AutoSize = true;
            this.label13.Location = new Point(476, 328);
            this.label13.Name = "label13";
            this.label13.Text = "Passport Expiry";

            this.dtPassportExpiry.Format = DateTimePickerFormat.Short;
            this.dtPassportExpiry.Location = new Point(476, 348);
            this.dtPassportExpiry.Name = "dtPassportExpiry";
            this.dtPassportExpiry.Size = new Size(210, 23);
            this.dtPassportExpiry.TabIndex = 14;

            this.label14.AutoSize = true;
            this.label14.Location = new Point(706, 328);
            this.label14.Name = "label14";
            this.label14.Text = "Labour Card No";

            this.txtLabourCard.Location = new Point(706, 348);
            this.txtLabourCard.Name = "txtLabourCard";
            this.txtLabourCard.Size = new Size(210, 23);
            this.txtLabourCard.TabIndex = 15;

            this.label15.AutoSize = true;
            this.label15.Location = new Point(476, 380);
            this.label15.Name = "label15";
            this.label15.Text = "Labour Card Expiry";

            this.dtLabourExpiry.Format = DateTimePickerFormat.Short;
            this.dtLabourExpiry.Location = new Point(476, 400);
            this.dtLabourExpiry.Name = "dtLabourExpiry";
            this.dtLabourExpiry.Size = new Size(210, 23);
            this.dtLabourExpiry.TabIndex = 16;

            this.label16.AutoSize = true;
            this.label16.Location = new Point(706, 380);
            this.label16.Name = "label16";
            this.label16.Text = "Emirates ID No";

            this.txtEmiratesID.Location = new Point(706, 400);
            this.txtEmiratesID.Name = "txtEmiratesID";
            this.txtEmiratesID.Size = new Size(210, 23);
            this.txtEmiratesID.TabIndex = 17;

            this.label17.AutoSize = true;
            this.label17.Location = new Point(476, 432);
            this.label17.Name = "label17";
            this.label17.Text = "Emirates ID Expiry";

            this.dtEmiratesIDExpiry.Format = DateTimePickerFormat.Short;
            this.dtEmiratesIDExpiry.Location = new Point(476, 452);
            this.dtEmiratesIDExpiry.Name = "dtEmiratesIDExpiry";
            this.dtEmiratesIDExpiry.Size = new Size(210, 23);
            this.dtEmiratesIDExpiry.TabIndex = 18;

            this.chkLeave.AutoSize = true;
            this.chkLeave.Location = new Point(706, 454);
            this.chkLeave.Name = "chkLeave";
            this.chkLeave.TabIndex = 19;
            this.chkLeave.Text = "On Leave";

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(800, 488);
            this.button1.Name = "button1";
            this.button1.Size = new Size(116, 38);
            this.button1.TabIndex = 20;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(676, 488);
            this.button2.Name = "button2";
            this.button2.Size = new Size(116, 38);
            this.button2.TabIndex = 21;
            this.button2.Text = "New";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.button3.Location = new Point(552, 488);
            this.button3.Name = "button3";
            this.button3.Size = new Size(116, 38);
            this.button3.TabIndex = 22;
            this.button3.Text = "Close";
            this.button3.Click += new EventHandler(this.button3_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(932, 542);
            this.Controls.Add(this.label0);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtTrade);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtNationality);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtEmployer);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtBranch);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtSite);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtBasic);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtWPS);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtRateBuy);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtRateSell);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.txtPassportNo);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.dtPassportExpiry);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.txtLabourCard);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.dtLabourExpiry);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.txtEmiratesID);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.dtEmiratesIDExpiry);
            this.Controls.Add(this.chkLeave);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Staff";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "My Staff";
            this.Load += new EventHandler(this.Staff_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
