/*
 * Shows the accounts of one type in a grid filtered by the search box, and its behaviour depends
 * on the mode. In mode 1 a double click or Select closes the form with the row's id in SelectedID.
 * In mode 0 an editor panel is shown, where a click loads an account and Save writes it. AType and
 * Mode are fixed at construction, and EditID is shared by the click, New and Save handlers. A mode
 * other than 0 or 1 shows neither the Select button nor the editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// Lists the TblAccounts rows of one AType ("CUSTOMER", "SUPPLIER", "EXPENSE", "DRIVER") with
    /// a search on the name. Mode 1 picks one account into SelectedID; mode 0 browses the accounts
    /// and adds or edits them through AccountsQuick.
    /// </summary>
    public class AccountSelection : Form
    {
        /// <summary>
        /// The picked account's id in mode 1; 0 when nothing was picked.
        /// </summary>
        public int SelectedID = 0;

        /// <summary>
        /// Held upper-cased so LoadAccounts can compare it with each account's upper-cased Type;
        /// for example, "customer" and "CUSTOMER" both match.
        /// </summary>
        string AType = "";
        int Mode = 0;
        /// <summary>
        /// Id of the account loaded in the editor; it is 0 while the editor holds a new account.
        /// </summary>
        int EditID = 0;

        private Label label1;
        private TextBox txtSearch;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_id;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_phone;
        private DataGridViewTextBoxColumn col_address;
        private Button button1;
        private Button button2;
        private Panel panelEdit;
        private Label label2;
        private TextBox txtName;
        private Label label3;
        private TextBox txtPhone;
        private Label label4;
        private TextBox txtAddress;
        private Label label5;
        private TextBox txtTrn;
        private Label label6;
        private TextBox txtLimit;
        private Button button3;
        private Button button4;
        private IContainer components = null;

        public AccountSelection(string aType, int mode)
        {
            AType = Common.Common.ConvertToUpperCaseString(aType);
            Mode = mode;
            this.InitializeComponent();
        }

        private void AccountSelection_Load(object sender, EventArgs e)
        {
            this.Text = AType;
            // Mode 1 picks an account; mode 0 edits them, so the Select button gives way to the
            // editor.
            button1.Visible = (Mode == 1);
            panelEdit.Visible = (Mode == 0);
            LoadAccounts();
        }

        /// <summary>
        /// SearchAccounts gets only the search text, so accounts of every type come back and are
        /// filtered here by AType. The grid is cleared first because each keystroke rebuilds it.
        /// </summary>
        private void LoadAccounts()
        {
            dataGridView1.Rows.Clear();
            foreach (AccountsQuick account in AccountsQuick.SearchAccounts(txtSearch.Text))
            {
                if (Common.Common.ConvertToUpperCaseString(account.Type) == AType)
                {
                    dataGridView1.Rows.Add(account.AccountID, account.AccountName, account.Phone, account.Address);
                }
            }
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            LoadAccounts();
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks load the editor only in mode 0; header clicks have RowIndex -1.
            if (Mode != 0 || e.RowIndex < 0)
            {
                return;
            }
            EditID = Common.Common.ConvertToInteger(dataGridView1["col_id", e.RowIndex].Value);
            // If several entries come back, the last one's values stay in the editor.
            foreach (AccountsQuick account in AccountsQuick.GetAccount(EditID))
            {
                txtName.Text = account.AccountName;
                txtPhone.Text = account.Phone;
                txtAddress.Text = account.Address;
                txtTrn.Text = account.TRN;
                txtLimit.Text = account.LIMIT;
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (Mode == 1 && e.RowIndex >= 0)
            {
                SelectedID = Common.Common.ConvertToInteger(dataGridView1["col_id", e.RowIndex].Value);
                this.Close();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid is empty, so Select then does nothing and the form
            // stays open.
            if (dataGridView1.CurrentRow == null)
            {
                return;
            }
            SelectedID = Common.Common.ConvertToInteger(dataGridView1["col_id", dataGridView1.CurrentRow.Index].Value);
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Close resets SelectedID so callers read 0 as no choice.
            SelectedID = 0;
            this.Close();
        }

        /// <summary>
        /// New clears EditID and the editor fields; Save calls it after writing, so the next Save
        /// starts a new account.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            EditID = 0;
            txtName.Text = "";
            txtPhone.Text = "";
            txtAddress.Text = "";
            txtTrn.Text = "";
            txtLimit.Text = "";
        }

        private void button4_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter Account Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // An EditID of 0 inserts a new account of this AType; otherwise that account is
            // updated.
            AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick
            {
                ID = EditID,
                TASK = (int)enum_TASKS.INSERT,
                AccountName = txtName.Text,
                Phone = txtPhone.Text,
                Address = txtAddress.Text,
                TRN = txtTrn.Text,
                LIMIT = txtLimit.Text,
                Type = AType
            });
            // The reload uses the current search text, which is kept after the save.
            button3_Click(sender, e);
            LoadAccounts();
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
            this.col_id = new DataGridViewTextBoxColumn();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_phone = new DataGridViewTextBoxColumn();
            this.col_address = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            this.button2 = new Button();
            this.panelEdit = new Panel();
            this.label2 = new Label();
            this.txtName = new TextBox();
            this.label3 = new Label();
            this.txtPhone = new TextBox();
            this.label4 = new Label();
            this.txtAddress = new TextBox();
            this.label5 = new Label();
            this.txtTrn = new TextBox();
            this.label6 = new Label();
            this.txtLimit = new TextBox();
            this.button3 = new Button();
            this.button4 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panelEdit.SuspendLayout();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(50, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Search";

            this.txtSearch.CharacterCasing = CharacterCasing.Upper;
            this.txtSearch.Location = new Point(80, 12);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(360, 23);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);

            this.col_id.HeaderText = "ID";
            this.col_id.Name = "col_id";
            this.col_id.Visible = false;
            this.col_name.HeaderText = "Name";
            this.col_name.Name = "col_name";
            this.col_name.Width = 200;
            this.col_phone.HeaderText = "Phone";
            this.col_phone.Name = "col_phone";
            this.col_phone.Width = 110;
            this.col_address.HeaderText = "Address";
            this.col_address.Name = "col_address";
            this.col_address.Width = 160;
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.col_id,
            this.col_name,
            this.col_phone,
            this.col_address});
            this.dataGridView1.Location = new Point(16, 44);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(490, 300);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(366, 354);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 3;
            this.button1.Text = "Select";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.BackColor = Color.CornflowerBlue;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(246, 354);
            this.button2.Name = "button2";
            this.button2.Size = new Size(115, 38);
            this.button2.TabIndex = 4;
            this.button2.Text = "Close";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.label2.AutoSize = true;
            this.label2.Location = new Point(4, 4);
            this.label2.Name = "label2";
            this.label2.Size = new Size(45, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "Name";

            this.txtName.CharacterCasing = CharacterCasing.Upper;
            this.txtName.Location = new Point(4, 26);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(230, 23);
            this.txtName.TabIndex = 1;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(4, 56);
            this.label3.Name = "label3";
            this.label3.Size = new Size(50, 17);
            this.label3.TabIndex = 2;
            this.label3.Text = "Phone";

            this.txtPhone.Location = new Point(4, 78);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(230, 23);
            this.txtPhone.TabIndex = 3;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(4, 108);
            this.label4.Name = "label4";
            this.label4.Size = new Size(60, 17);
            this.label4.TabIndex = 4;
            this.label4.Text = "Address";

            this.txtAddress.CharacterCasing = CharacterCasing.Upper;
            this.txtAddress.Location = new Point(4, 130);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(230, 23);
            this.txtAddress.TabIndex = 5;

            this.label5.AutoSize = true;
            this.label5.Location = new Point(4, 160);
            this.label5.Name = "label5";
            this.label5.Size = new Size(40, 17);
            this.label5.TabIndex = 6;
            this.label5.Text = "TRN";

            this.txtTrn.CharacterCasing = CharacterCasing.Upper;
            this.txtTrn.Location = new Point(4, 182);
            this.txtTrn.Name = "txtTrn";
            this.txtTrn.Size = new Size(230, 23);
            this.txtTrn.TabIndex = 7;

            this.label6.AutoSize = true;
            this.label6.Location = new Point(4, 212);
            this.label6.Name = "label6";
            this.label6.Size = new Size(80, 17);
            this.label6.TabIndex = 8;
            this.label6.Text = "Credit Limit";

            this.txtLimit.Location = new Point(4, 234);
            this.txtLimit.Name = "txtLimit";
            this.txtLimit.Size = new Size(230, 23);
            this.txtLimit.TabIndex = 9;

            this.button3.BackColor = Color.CornflowerBlue;
            this.button3.FlatStyle = FlatStyle.Popup;
            this.button3.ForeColor = Color.White;
            this.button3.Location = new Point(4, 266);
            this.button3.Name = "button3";
            this.button3.Size = new Size(110, 34);
            this.button3.TabIndex = 10;
            this.button3.Text = "New";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);

            this.button4.BackColor = Color.CornflowerBlue;
            this.button4.FlatStyle = FlatStyle.Popup;
            this.button4.ForeColor = Color.White;
            this.button4.Location = new Point(124, 266);
            this.button4.Name = "button4";
            this.button4.Size = new Size(110, 34);
            this.button4.TabIndex = 11;
            this.button4.Text = "Save";
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new EventHandler(this.button4_Click);

            this.panelEdit.Controls.Add(this.label2);
            this.panelEdit.Controls.Add(this.txtName);
            this.panelEdit.Controls.Add(this.label3);
            this.panelEdit.Controls.Add(this.txtPhone);
            this.panelEdit.Controls.Add(this.label4);
            this.panelEdit.Controls.Add(this.txtAddress);
            this.panelEdit.Controls.Add(this.label5);
            this.panelEdit.Controls.Add(this.txtTrn);
            this.panelEdit.Controls.Add(this.label6);
            this.panelEdit.Controls.Add(this.txtLimit);
            this.panelEdit.Controls.Add(this.button3);
            this.panelEdit.Controls.Add(this.button4);
            this.panelEdit.Location = new Point(516, 40);
            this.panelEdit.Name = "panelEdit";
            this.panelEdit.Size = new Size(240, 306);
            this.panelEdit.TabIndex = 5;

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(766, 404);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.panelEdit);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountSelection";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Accounts";
            this.Load += new EventHandler(this.AccountSelection_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panelEdit.ResumeLayout(false);
            this.panelEdit.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
