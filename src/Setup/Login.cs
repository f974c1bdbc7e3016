/*
 * Checks a user name and password against TblUsers, then fills the shared static fields of Common
 * with the user's accounts, a new shift ID, the business settings and two ledger account IDs. The
 * login form then hides itself and opens the screen for the business type read from TblSettings.
 * InitCommon is public and static, so it needs no Login instance. Within a login it must run
 * before the business type test, because that test reads the value InitCommon sets.
 */
using MeltaNor.Common;
using MeltaNor.POSForms;
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaNor.Setup
{
    /// <summary>
    /// Checks a user against TblUsers, opens a shift for it and opens the POS screen of the stored
    /// business type.
    /// </summary>
    public class Login : Form
    {
        public Login()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the business settings and printers from TblSettings and the tax and inventory
        /// ledger accounts from TblAccounts into Common.
        /// </summary>
        public static void InitCommon()
        {
            // Rows are read in table order and each known ID overwrites its field, so a duplicate
            // ID leaves the last row's value; unknown IDs are ignored, and fields with no row keep
            // whatever they already held.
            using (DataTable dt = DBSetup.GetData("select * from TblSettings"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string value = Common.Common.ConvertToString(dr["VALUE"]);
                    switch (Common.Common.ConvertToString(dr["ID"]))
                    {
                        case "BTYPE": Common.Common.BusinessType = value; break;
                        case "BusinessName": Common.Common.BusinessName = value; break;
                        case "Address": Common.Common.BusinessAddress = value; break;
                        case "Phone": Common.Common.BusinessPhone = value; break;
                        case "TRN": Common.Common.BusinessTrn = value; break;
                        case "TAXPERCENTAGE": Common.Common.LoggedInTaxPercentage = Common.Common.ConvertToDecimal(value); break;
                        case "TAXTTYPE": Common.Common.LoggedInTaxType = Common.Common.ConvertToInteger(value); break;
                        // One stored printer setting feeds both receipt printer fields.
                        case "PRINTER": Common.Common.LoggedPrinter1 = value; Common.Common.LoggedPrinter2 = value; break;
                        case "K1PRINTER": Common.Common.LoggedPrinterKOT1 = value; break;
                    }
                }
            }
            // Both account IDs are looked up by exact account name, so they depend on rows with
            // those names existing in TblAccounts.
            Common.Common.LoggedInUserTaxAccountID = Common.Common.ConvertToInteger(Common.Common.GetValuefromTable("select id from TblAccounts where Name = 'TAX EXPENSE'", "id"));
            Common.Common.LoggedInUserInventoryAccountID = Common.Common.ConvertToInteger(Common.Common.GetValuefromTable("select id from TblAccounts where Name = 'INVENTORY'", "id"));
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            DataTable user = new DataTable();
            DBSetup.ControlConnection();
            using (SQLiteCommand command = new SQLiteCommand("select TName,CashAccountID,BankAccountID from TblUsers where TName = @name and TPass = @pass", DBSetup.m_dbConnection))
            {
                // The name is upper-cased to match what the upper-casing text box already shows;
                // the password is passed unchanged.
                command.Parameters.AddWithValue("@name", txtUser.Text.ToUpper());
                command.Parameters.AddWithValue("@pass", txtPassword.Text);
                new SQLiteDataAdapter(command).Fill(user);
            }
            // No matching row can mean either the name or the password is wrong, and the message
            // does not say which.
            if (user.Rows.Count == 0)
            {
                MessageBox.Show("Wrong user name or password", "Login", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Common.Common.LoggedInUser = Common.Common.ConvertToString(user.Rows[0]["TName"]);
            Common.Common.LoggedInUserCashAccount = Common.Common.ConvertToInteger(user.Rows[0]["CashAccountID"]);
            // The company cash account starts out equal to the user's own cash account.
            Common.Common.LoggedInUserCompanyCashAccount = Common.Common.LoggedInUserCashAccount;
            Common.Common.LoggedInUserBankAccount = Common.Common.ConvertToInteger(user.Rows[0]["BankAccountID"]);
            // Each successful login opens a new shift before the settings are loaded.
            Common.Common.LoggedInUserShiftID = Common.Common.CreateNewShift();
            InitCommon();

            // The form is hidden rather than closed, so it still exists while the chosen POS
            // screen is open.
            Hide();
            if (Common.Common.BusinessType == "RETAIL")
            {
                new Retail().Show();
            }
            else if (Common.Common.BusinessType == "FNB")
            {
                new Restaurant().Show();
            }
            else if (Common.Common.BusinessType == "TAILOR")
            {
                new TailorMaster().Show();
            }
            else if (Common.Common.BusinessType == "LAUNDRY")
            {
                new LaundryMaster().Show();
            }
            else if (Common.Common.BusinessType == "SALON")
            {
                new SalonMaster().Show();
            }
        }

        /// <summary>
        /// AcceptButton makes Enter in either text box run the login.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtUser = new TextBox();
            this.label2 = new Label();
            this.txtPassword = new TextBox();
            this.btnLogin = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(21, 20);
            this.label1.Name = "label1";
            this.label1.Text = "User";
            // 
            // txtUser
            // 
            this.txtUser.CharacterCasing = CharacterCasing.Upper;
            this.txtUser.Location = new Point(24, 42);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(300, 22);
            this.txtUser.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(21, 78);
            this.label2.Name = "label2";
            this.label2.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(24, 100);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(300, 22);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new Point(224, 140);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(100, 36);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "LOGIN";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // Login
            // 
            this.AcceptButton = this.btnLogin;
            this.BackColor = Color.White;
            this.ClientSize = new Size(350, 190);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnLogin);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "Login";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;
        private TextBox txtUser;
        private Label label2;
        private TextBox txtPassword;
        private Button btnLogin;
    }
}
