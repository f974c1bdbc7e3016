/*
 * Maintains TblUsers through a grid on the left and an editor on the right. Load binds the account
 * combos, clears the editor and fills the grid. A row click reads that user back from the database
 * into the editor and sets SelectedID. Save then inserts or updates depending on SelectedID,
 * clears the editor and reloads the grid. SelectedID is the only state the handlers share, and 0
 * means the editor holds a new user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Setup
{
    /// <summary>
    /// The TblUsers list and one user's record: name, password, role (0 cashier, 1 admin, as
    /// StartUp seeds them) and the CASH and BANK TblAccounts the user's sales post to. A click
    /// on a row loads it; New clears the record so Save adds a user.
    /// </summary>
    public class Users : Form
    {
        /// <summary>
        /// Id of the user loaded in the editor; 0 makes Save insert, and any value above 0 makes
        /// Save update that row.
        /// </summary>
        private int SelectedID = 0;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_id;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_role;
        private DataGridViewTextBoxColumn col_cash;
        private DataGridViewTextBoxColumn col_bank;
        private Label label1;
        private TextBox txtName;
        private Label label2;
        private TextBox txtPass;
        private Label label3;
        private ComboBox cmbRole;
        private Label label4;
        private ComboBox cmbCash;
        private Label label5;
        private ComboBox cmbBank;
        private Button button1;
        private Button button2;
        private Button button3;
        private IContainer components = null;

        public Users()
        {
            InitializeComponent();
        }

        private void Users_Load(object sender, EventArgs e)
        {
            // Both combos are filled from one account list split by Type. They are bound before
            // ClearControls runs, because setting SelectedValue only finds an item once DataSource
            // is set.
            List<AccountsQuick> accounts = AccountsQuick.GetAccount();
            cmbCash.DisplayMember = "AccountName";
            cmbCash.ValueMember = "AccountID";
            cmbCash.DataSource = accounts.FindAll(a => a.Type == "CASH");
            cmbBank.DisplayMember = "AccountName";
            cmbBank.ValueMember = "AccountID";
            cmbBank.DataSource = accounts.FindAll(a => a.Type == "BANK");
            ClearControls();
            LoadUsers();
        }

        /// <summary>
        /// Rebuilds the grid from scratch, sorted by name. The outer joins keep a user whose cash
        /// or bank id matches no TblAccounts row, so every user still gets a grid row. Role 1 shows
        /// ADMIN and every other value shows CASHIER.
        /// </summary>
        private void LoadUsers()
        {
            dataGridView1.Rows.Clear();
            using (DataTable dt = DBSetup.GetData("SELECT TU.id,TU.TName,TU.Role,CA.Name as CashName,BA.Name as BankName FROM TblUsers TU LEFT OUTER JOIN TblAccounts CA ON CA.id = TU.CashAccountID LEFT OUTER JOIN TblAccounts BA ON BA.id = TU.BankAccountID ORDER BY TU.TName"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dataGridView1.Rows.Add(Common.Common.ConvertToInteger(dr["id"]), Common.Common.ConvertToString(dr["TName"]),
                        Common.Common.ConvertToInteger(dr["Role"]) == 1 ? "ADMIN" : "CASHIER", Common.Common.ConvertToString(dr["CashName"]), Common.Common.ConvertToString(dr["BankName"]));
                }
            }
        }

        /// <summary>
        /// Puts the editor into new-user mode: role index 0 (CASHIER), with the cash and bank
        /// combos preset to the logged-in user's accounts.
        /// </summary>
        private void ClearControls()
        {
            SelectedID = 0;
            txtName.Text = "";
            txtPass.Text = "";
            cmbRole.SelectedIndex = 0;
            cmbCash.SelectedValue = Common.Common.LoggedInUserCashAccount;
            cmbBank.SelectedValue = Common.Common.LoggedInUserBankAccount;
        }

        /// <summary>
        /// Header clicks give RowIndex -1 and are ignored. ClearControls runs first, so if the id
        /// no longer exists the editor stays blank with SelectedID 0 and the next Save inserts.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            ClearControls();
            DBSetup.ControlConnection();
            // The record is read again by the hidden col_id value, because the grid cells hold
            // account names rather than ids and no password.
            using (SQLiteCommand command = new SQLiteCommand("SELECT id,TName,TPass,Role,CashAccountID,BankAccountID FROM TblUsers WHERE id = @id", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@id", Common.Common.ConvertToInteger(dataGridView1["col_id", e.RowIndex].Value));
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                using (DataTable dt = new DataTable())
                {
                    da.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        SelectedID = Common.Common.ConvertToInteger(dr["id"]);
                        txtName.Text = Common.Common.ConvertToString(dr["TName"]);
                        txtPass.Text = Common.Common.ConvertToString(dr["TPass"]);
                        // Any role other than 1 maps to index 0, CASHIER, which matches how
                        // LoadUsers labels it.
                        cmbRole.SelectedIndex = Common.Common.ConvertToInteger(dr["Role"]) == 1 ? 1 : 0;
                        cmbCash.SelectedValue = Common.Common.ConvertToInteger(dr["CashAccountID"]);
                        cmbBank.SelectedValue = Common.Common.ConvertToInteger(dr["BankAccountID"]);
                    }
                }
            }
        }

        /// <summary>
        /// Save needs a name that is non-blank after trimming and a non-empty password; the
        /// password is not trimmed, so spaces alone count as a password.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter User Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (txtPass.Text == "")
            {
                MessageBox.Show("Please Enter Password", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // TRights is written as an empty string on insert only, and the update leaves it as it
            // is. @id is bound in both cases, but only the update uses it.
            string sql = "insert into TblUsers (TName,TPass,TRights,Role,BankAccountID,CashAccountID) values (@name,@pass,'',@role,@bank,@cash)";
            if (SelectedID > 0)
            {
                sql = "update TblUsers set TName=@name,TPass=@pass,Role=@role,BankAccountID=@bank,CashAccountID=@cash where id = @id";
            }
            DBSetup.ControlConnection();
            using (SQLiteCommand command = new SQLiteCommand(sql, DBSetup.m_dbConnection))
            {
                // Names are stored trimmed and upper-cased, matching the text box's upper casing.
                command.Parameters.AddWithValue("@name", txtName.Text.Trim().ToUpper());
                command.Parameters.AddWithValue("@pass", txtPass.Text);
                // A SelectedIndex of -1 or 0 both store role 0.
                command.Parameters.AddWithValue("@role", cmbRole.SelectedIndex == 1 ? 1 : 0);
                command.Parameters.AddWithValue("@bank", Common.Common.ConvertToInteger(cmbBank.SelectedValue));
                command.Parameters.AddWithValue("@cash", Common.Common.ConvertToInteger(cmbCash.SelectedValue));
                command.Parameters.AddWithValue("@id", SelectedID);
                command.ExecuteNonQuery();
            }
            // Clearing before reloading returns the editor to new-user mode, so a second Save
            // inserts a new user instead of overwriting the one just saved.
            ClearControls();
            LoadUsers();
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
            this.dataGridView1 = new DataGridView();
            this.col_id = new DataGridViewTextBoxColumn();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_role = new DataGridViewTextBoxColumn();
            this.col_cash = new DataGridViewTextBoxColumn();
            this.col_bank = new DataGridViewTextBoxColumn();
            this.label1 = new Label();
            this.txtName = new TextBox();
            this.label2 = new Label();
            this.txtPass = new TextBox();
            this.label3 = new Label();
            this.cmbRole = new ComboBox();
            this.label4 = new Label();
            this.cmbCash = new ComboBox();
            this.label5 = new Label();
            this.cmbBank = new ComboBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();

            this.col_id.HeaderText = "ID";
            this.col_id.Name = "col_id";
            this.col_id.Visible = false;
            this.col_name.HeaderText = "USER";
            this.col_name.Name = "col_name";
            this.col_role.HeaderText = "ROLE";
            this.col_role.Name = "col_role";
            this.col_cash.HeaderText = "CASH ACCOUNT";
            this.col_cash.Name = "col_cash";
            this.col_bank.HeaderText = "BANK ACCOUNT";
            this.col_bank.Name = "col_bank";

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.col_id, this.col_name, this.col_role, this.col_cash, this.col_bank });
            this.dataGridView1.Location = new Point(16, 16);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(440, 330);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);

            this.label1.AutoSize = true;
            this.label1.Location = new Point(476, 16);
            this.label1.Name = "label1";
            this.label1.Text = "User Name";

            this.txtName.CharacterCasing = CharacterCasing.Upper;
            this.txtName.Location = new Point(476, 36);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(240, 23);
            this.txtName.TabIndex = 1;

            this.label2.AutoSize = true;
            this.label2.Location = new Point(476, 68);
            this.label2.Name = "label2";
            this.label2.Text = "Password";

            this.txtPass.Location = new Point(476, 88);
            this.txtPass.Name = "txtPass";
            this.txtPass.PasswordChar = '*';
            this.txtPass.Size = new Size(240, 23);
            this.txtPass.TabIndex = 2;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(476, 120);
            this.label3.Name = "label3";
            this.label3.Text = "Role";

            this.cmbRole.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRole.Items.AddRange(new object[] { "CASHIER", "ADMIN" });
            this.cmbRole.Location = new Point(476, 140);
            this.cmbRole.Name = "cmbRole";
            this.cmbRole.Size = new Size(240, 25);
            this.cmbRole.TabIndex = 3;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(476, 172);
            this.label4.Name = "label4";
            this.label4.Text = "Cash Account";

            this.cmbCash.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCash.Location = new Point(476, 192);
            this.cmbCash.Name = "cmbCash";
            this.cmbCash.Size = new Size(240, 25);
            this.cmbCash.TabIndex = 4;

            this.label5.AutoSize = true;
            this.label5.Location = new Point(476, 224);
            this.label5.Name = "label5";
            this.label5.Text = "Bank Account";

            this.cmbBank.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBank.Location = new Point(476, 244);
            this.cmbBank.Name = "cmbBank";
            this.cmbBank.Size = new Size(240, 25);
            this.cmbBank.TabIndex = 5;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(600, 288);
            this.button1.Name = "button1";
            this.button1.Size = new Size(116, 38);
            this.button1.TabIndex = 6;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(476, 288);
            this.button2.Name = "button2";
            this.button2.Size = new Size(116, 38);
            this.button2.TabIndex = 7;
            this.button2.Text = "New";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.button3.Location = new Point(606, 354);
            this.button3.Name = "button3";
            this.button3.Size = new Size(110, 38);
            this.button3.TabIndex = 8;
            this.button3.Text = "Close";
            this.button3.Click += new EventHandler(this.button3_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(732, 408);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPass);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbRole);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbCash);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbBank);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Users";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Users";
            this.Load += new EventHandler(this.Users_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
