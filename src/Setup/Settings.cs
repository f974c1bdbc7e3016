/*
 * Edits the business and printer settings kept as ID/VALUE rows in TblSettings. On load it lists
 * the installed printers through a WMI query and fills the controls from the stored rows. On save
 * it replaces each row and copies the same values into the Common fields that Login.InitCommon
 * fills, so the running session sees the change without a new login. The KOT printer controls are
 * hidden for the RETAIL business type.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Setup
{
    /// <summary>
    /// The business details and printers that StartUp writes to TblSettings (BusinessName,
    /// Address, Phone, TRN, TAXPERCENTAGE, TAXTTYPE, PRINTER, K1PRINTER), read back and saved
    /// again, and put into the running session. The printer lists are the installed printers.
    /// </summary>
    public class Settings : Form
    {
        private Label label1;
        private TextBox txtBusiness;
        private Label label2;
        private TextBox txtAddress;
        private Label label3;
        private TextBox txtPhone;
        private Label label4;
        private TextBox txtTrn;
        private Label label5;
        private TextBox txtTaxPercentage;
        private CheckBox chkVatType;
        private Label label6;
        private ComboBox cmbPrinter;
        private Label lblKot;
        private ComboBox cmdKOT;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public Settings()
        {
            InitializeComponent();
        }

        private void Settings_Load(object sender, EventArgs e)
        {
            // Win32_Printer yields one object per installed printer; each name is lower-cased and
            // offered in both lists.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            foreach (ManagementObject printer in searcher.Get())
            {
                string printerName = printer["Name"].ToString().ToLower();
                cmbPrinter.Items.Add(printerName);
                cmdKOT.Items.Add(printerName);
            }

            // The combo boxes keep their default editable style, so a stored printer name is shown
            // even if it is not among the installed printers or differs in case from their
            // lower-cased names.
            using (DataTable dt = DBSetup.GetData("select * from TblSettings"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string id = Common.Common.ConvertToString(dr["ID"]);
                    string value = Common.Common.ConvertToString(dr["VALUE"]);
                    if (id == "BusinessName")
                        txtBusiness.Text = value;
                    if (id == "Address")
                        txtAddress.Text = value;
                    if (id == "Phone")
                        txtPhone.Text = value;
                    if (id == "TRN")
                        txtTrn.Text = value;
                    if (id == "TAXPERCENTAGE")
                        txtTaxPercentage.Text = value;
                    // Only the exact text "1" checks the box; any other stored value leaves it
                    // unchecked.
                    if (id == "TAXTTYPE")
                        chkVatType.Checked = value == "1";
                    if (id == "PRINTER")
                        cmbPrinter.Text = value;
                    if (id == "K1PRINTER")
                        cmdKOT.Text = value;
                }
            }

            // Only the KOT controls are hidden; whatever cmdKOT holds is still saved when Save is
            // pressed.
            lblKot.Visible = Common.Common.BusinessType != "RETAIL";
            cmdKOT.Visible = Common.Common.BusinessType != "RETAIL";
        }

        /// <summary>
        /// Deletes every row with this ID and then inserts one new row, so a save leaves a single
        /// row per ID however many existed before. The two statements run as separate commands on
        /// the shared connection.
        /// </summary>
        private static void SaveSetting(string id, string value)
        {
            DBSetup.ControlConnection();
            using (SQLiteCommand command = new SQLiteCommand("delete from TblSettings where ID = @id", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@id", id);
                command.ExecuteNonQuery();
            }
            using (SQLiteCommand command = new SQLiteCommand("insert into TblSettings (ID,VALUE) values (@id,@value)", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@id", id);
                command.Parameters.AddWithValue("@value", value);
                command.ExecuteNonQuery();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The business name is the only required field; a blank or whitespace-only name stops
            // the save before anything is written.
            if (txtBusiness.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter Business Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The tax percentage is parsed once, and that number is both saved in its string form
            // and put into the session, so the stored text and the live value match.
            decimal taxPercentage = Common.Common.ConvertToDecimal(txtTaxPercentage.Text);

            // Text fields are upper-cased before saving, while printer names are saved exactly as
            // shown.
            SaveSetting("BusinessName", txtBusiness.Text.ToUpper());
            SaveSetting("Address", txtAddress.Text.ToUpper());
            SaveSetting("Phone", txtPhone.Text.ToUpper());
            SaveSetting("TRN", txtTrn.Text.ToUpper());
            SaveSetting("TAXPERCENTAGE", Common.Common.ConvertToString(taxPercentage));
            // Stored as "1" or "0", which the load step compares against and InitCommon converts
            // to an integer.
            SaveSetting("TAXTTYPE", chkVatType.Checked ? "1" : "0");
            SaveSetting("PRINTER", cmbPrinter.Text);
            SaveSetting("K1PRINTER", cmdKOT.Text);

            Common.Common.BusinessName = txtBusiness.Text.ToUpper();
            Common.Common.BusinessAddress = txtAddress.Text.ToUpper();
            Common.Common.BusinessPhone = txtPhone.Text.ToUpper();
            Common.Common.BusinessTrn = txtTrn.Text.ToUpper();
            Common.Common.LoggedInTaxPercentage = taxPercentage;
            Common.Common.LoggedInTaxType = chkVatType.Checked ? 1 : 0;
            // As in InitCommon, the single printer choice feeds both receipt printer fields.
            Common.Common.LoggedPrinter1 = cmbPrinter.Text;
            Common.Common.LoggedPrinter2 = cmbPrinter.Text;
            Common.Common.LoggedPrinterKOT1 = cmdKOT.Text;

            MessageBox.Show("Settings Saved", "Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // DialogResult OK tells a caller that showed this form as a dialog that the settings
            // were saved.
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
            this.txtBusiness = new TextBox();
            this.label2 = new Label();
            this.txtAddress = new TextBox();
            this.label3 = new Label();
            this.txtPhone = new TextBox();
            this.label4 = new Label();
            this.txtTrn = new TextBox();
            this.label5 = new Label();
            this.txtTaxPercentage = new TextBox();
            this.chkVatType = new CheckBox();
            this.label6 = new Label();
            this.cmbPrinter = new ComboBox();
            this.lblKot = new Label();
            this.cmdKOT = new ComboBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Business Title *";

            this.txtBusiness.Location = new Point(16, 32);
            this.txtBusiness.Name = "txtBusiness";
            this.txtBusiness.Size = new Size(460, 23);
            this.txtBusiness.TabIndex = 0;

            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 64);
            this.label2.Name = "label2";
            this.label2.Text = "Address";

            this.txtAddress.Location = new Point(16, 84);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(460, 23);
            this.txtAddress.TabIndex = 1;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 116);
            this.label3.Name = "label3";
            this.label3.Text = "Phone";

            this.txtPhone.Location = new Point(16, 136);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(220, 23);
            this.txtPhone.TabIndex = 2;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(256, 116);
            this.label4.Name = "label4";
            this.label4.Text = "Tax Registration Number (TRN)";

            this.txtTrn.Location = new Point(256, 136);
            this.txtTrn.Name = "txtTrn";
            this.txtTrn.Size = new Size(220, 23);
            this.txtTrn.TabIndex = 3;

            this.label5.AutoSize = true;
            this.label5.Location = new Point(16, 168);
            this.label5.Name = "label5";
            this.label5.Text = "Tax Percentage %";

            this.txtTaxPercentage.Location = new Point(16, 188);
            this.txtTaxPercentage.Name = "txtTaxPercentage";
            this.txtTaxPercentage.Size = new Size(220, 23);
            this.txtTaxPercentage.TabIndex = 4;

            this.chkVatType.AutoSize = true;
            this.chkVatType.Location = new Point(256, 189);
            this.chkVatType.Name = "chkVatType";
            this.chkVatType.TabIndex = 5;
            this.chkVatType.Text = "Tax Within Price";

            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 220);
            this.label6.Name = "label6";
            this.label6.Text = "Printer";

            this.cmbPrinter.Location = new Point(16, 240);
            this.cmbPrinter.Name = "cmbPrinter";
            this.cmbPrinter.Size = new Size(220, 25);
            this.cmbPrinter.TabIndex = 6;

            this.lblKot.AutoSize = true;
            this.lblKot.Location = new Point(256, 220);
            this.lblKot.Name = "lblKot";
            this.lblKot.Text = "KOT Printer";

            this.cmdKOT.Location = new Point(256, 240);
            this.cmdKOT.Name = "cmdKOT";
            this.cmdKOT.Size = new Size(220, 25);
            this.cmdKOT.TabIndex = 7;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(312, 284);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 8;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(192, 284);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 9;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(494, 338);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtBusiness);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtTrn);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtTaxPercentage);
            this.Controls.Add(this.chkVatType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbPrinter);
            this.Controls.Add(this.lblKot);
            this.Controls.Add(this.cmdKOT);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Business and Printer Settings";
            this.Load += new EventHandler(this.Settings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
