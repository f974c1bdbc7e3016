/*
 * Adds a TblProducts row or updates an existing one in SQLite. The constructor keeps the id, the
 * category and the code. Load fills the unit and category lists and sets defaults: the code, the
 * unit PCS, and the logged-in tax percentage. For a positive id, Load then overwrites those
 * defaults from the stored row. Save needs a non-blank code and name, then runs an insert or an
 * update that share one parameter set, and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// Adds or edits one TblProducts row. An id of 0 adds a new product, prefilled with the given
    /// code (the scanned barcode) and category; a positive id edits that row.
    /// </summary>
    public class _ProductAddEdit : Form
    {
        /// <summary>
        /// A value above 0 names the row to load and switches Save from insert to update. Any other
        /// value adds a new row.
        /// </summary>
        private int PID = 0;
        private int CategoryID = 0;
        private string ScannedCode = "";
        private Label label1;
        private TextBox txtCode;
        private Label label2;
        private TextBox txtName;
        private Label label3;
        private TextBox txtARName;
        private Label label4;
        private ComboBox cmbUnit;
        private Label label5;
        private ComboBox cmbCategory;
        private Label label6;
        private TextBox txtCost;
        private Label label7;
        private TextBox txtPrice;
        private Label label8;
        private TextBox txtVat;
        private Label label9;
        private TextBox txtStock;
        private CheckBox chkWeight;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public _ProductAddEdit(int id, int categoryID, string code)
        {
            PID = id;
            CategoryID = categoryID;
            // A null code becomes empty, so the code box starts blank.
            ScannedCode = code ?? "";
            InitializeComponent();
        }

        private void _ProductAddEdit_Load(object sender, EventArgs e)
        {
            foreach (Classification unit in Classification.GetClassifications("UNIT"))
            {
                cmbUnit.Items.Add(unit.CLNAME);
            }
            // cmbUnit is not a drop-down list, so PCS shows even when the UNIT list lacks it. Save
            // stores whatever text the box holds.
            cmbUnit.Text = "PCS";

            List<Category> categories = new List<Category>();
            // The union puts a placeholder with id 0 and name SELECT first. A CategoryID of 0 then
            // selects that placeholder, and saving without a choice stores category 0.
            using (DataTable dt = DBSetup.GetData("Select 0 as id, 'SELECT' as Name UNION ALL SELECT id,Name from TblCategory"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    categories.Add(new Category { CNAME = Common.Common.ConvertToString(dr["Name"]), ID = Common.Common.ConvertToInteger(dr["id"]) });
                }
            }
            cmbCategory.DisplayMember = "CNAME";
            cmbCategory.ValueMember = "ID";
            cmbCategory.DataSource = categories;
            cmbCategory.SelectedValue = CategoryID;

            txtCode.Text = ScannedCode;
            // This tax is only the default for new products; an edit replaces it with the stored
            // Vat.
            txtVat.Text = Common.Common.ConvertToString(Common.Common.LoggedInTaxPercentage);

            // Only edits read the database, and they read it by a parameterised id. If no row has
            // that id, the loop runs zero times and the new-product defaults stay on screen.
            if (PID > 0)
            {
                DBSetup.ControlConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT Code,Name,ARName,Unit,Cost,Price,Vat,Stock,Category,IsWt from TblProducts where id = @id", DBSetup.m_dbConnection))
                {
                    command.Parameters.AddWithValue("@id", PID);
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                    using (DataTable dt = new DataTable())
                    {
                        da.Fill(dt);
                        foreach (DataRow dr in dt.Rows)
                        {
                            txtCode.Text = Common.Common.ConvertToString(dr["Code"]);
                            txtName.Text = Common.Common.ConvertToString(dr["Name"]);
                            txtARName.Text = Common.Common.ConvertToString(dr["ARName"]);
                            // Because the unit box is editable, a stored unit that is missing from
                            // the UNIT list still shows.
                            cmbUnit.Text = Common.Common.ConvertToString(dr["Unit"]);
                            txtCost.Text = Common.Common.ConvertToString(dr["Cost"]);
                            txtPrice.Text = Common.Common.ConvertToString(dr["Price"]);
                            txtVat.Text = Common.Common.ConvertToString(dr["Vat"]);
                            txtStock.Text = Common.Common.ConvertToString(dr["Stock"]);
                            cmbCategory.SelectedValue = Common.Common.ConvertToInteger(dr["Category"]);
                            // Only an IsWt of 1 ticks the weight box; any other stored value
                            // leaves it clear.
                            chkWeight.Checked = Common.Common.ConvertToInteger(dr["IsWt"]) == 1;
                        }
                    }
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The trimmed value is checked, so a code or name made only of spaces is rejected. The
            // trimmed text is also what gets stored.
            if (txtCode.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter Product Code", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter Product Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // New rows get IsMt 0. The update statement does not touch IsMt, so an edit keeps
            // whatever value the row already has.
            string sql = "insert into TblProducts (Code,Name,ARName,Unit,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values (@Code,@Name,@ARName,@Unit,@Cost,@Price,@Vat,@Stock,@Category,@IsWt,0)";
            if (PID > 0)
            {
                sql = "update TblProducts set Code=@Code,Name=@Name,ARName=@ARName,Unit=@Unit,Cost=@Cost,Price=@Price,Vat=@Vat,Stock=@Stock,Category=@Category,IsWt=@IsWt where id = @id";
            }
            DBSetup.ControlConnection();
            using (SQLiteCommand command = new SQLiteCommand(sql, DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                command.Parameters.AddWithValue("@Name", txtName.Text.Trim());
                command.Parameters.AddWithValue("@ARName", txtARName.Text.Trim());
                command.Parameters.AddWithValue("@Unit", cmbUnit.Text);
                // Cost, price, tax and stock are all stored as the decimals that ConvertToDecimal
                // returns for the box texts.
                command.Parameters.AddWithValue("@Cost", Common.Common.ConvertToDecimal(txtCost.Text));
                command.Parameters.AddWithValue("@Price", Common.Common.ConvertToDecimal(txtPrice.Text));
                command.Parameters.AddWithValue("@Vat", Common.Common.ConvertToDecimal(txtVat.Text));
                command.Parameters.AddWithValue("@Stock", Common.Common.ConvertToDecimal(txtStock.Text));
                command.Parameters.AddWithValue("@Category", Common.Common.ConvertToInteger(cmbCategory.SelectedValue));
                command.Parameters.AddWithValue("@IsWt", chkWeight.Checked ? 1 : 0);
                // Only the update text refers to @id, so on insert this value goes unused.
                command.Parameters.AddWithValue("@id", PID);
                command.ExecuteNonQuery();
            }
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
            this.txtCode = new TextBox();
            this.label2 = new Label();
            this.txtName = new TextBox();
            this.label3 = new Label();
            this.txtARName = new TextBox();
            this.label4 = new Label();
            this.cmbUnit = new ComboBox();
            this.label5 = new Label();
            this.cmbCategory = new ComboBox();
            this.label6 = new Label();
            this.txtCost = new TextBox();
            this.label7 = new Label();
            this.txtPrice = new TextBox();
            this.label8 = new Label();
            this.txtVat = new TextBox();
            this.label9 = new Label();
            this.txtStock = new TextBox();
            this.chkWeight = new CheckBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Code / Barcode";

            this.txtCode.Location = new Point(16, 32);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new Size(200, 23);
            this.txtCode.TabIndex = 0;

            this.label2.AutoSize = true;
            this.label2.Location = new Point(230, 12);
            this.label2.Name = "label2";
            this.label2.Text = "Product Name";

            this.txtName.CharacterCasing = CharacterCasing.Upper;
            this.txtName.Location = new Point(230, 32);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(300, 23);
            this.txtName.TabIndex = 1;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 64);
            this.label3.Name = "label3";
            this.label3.Text = "Arabic Name";

            this.txtARName.Location = new Point(16, 84);
            this.txtARName.Name = "txtARName";
            this.txtARName.RightToLeft = RightToLeft.Yes;
            this.txtARName.Size = new Size(200, 23);
            this.txtARName.TabIndex = 2;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(230, 64);
            this.label4.Name = "label4";
            this.label4.Text = "Unit";

            this.cmbUnit.Location = new Point(230, 84);
            this.cmbUnit.Name = "cmbUnit";
            this.cmbUnit.Size = new Size(120, 25);
            this.cmbUnit.TabIndex = 3;

            this.label5.AutoSize = true;
            this.label5.Location = new Point(360, 64);
            this.label5.Name = "label5";
            this.label5.Text = "Category";

            this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCategory.Location = new Point(360, 84);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new Size(170, 25);
            this.cmbCategory.TabIndex = 4;

            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 116);
            this.label6.Name = "label6";
            this.label6.Text = "Cost";

            this.txtCost.Location = new Point(16, 136);
            this.txtCost.Name = "txtCost";
            this.txtCost.Size = new Size(120, 23);
            this.txtCost.TabIndex = 5;

            this.label7.AutoSize = true;
            this.label7.Location = new Point(146, 116);
            this.label7.Name = "label7";
            this.label7.Text = "Selling Price";

            this.txtPrice.Location = new Point(146, 136);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new Size(120, 23);
            this.txtPrice.TabIndex = 6;

            this.label8.AutoSize = true;
            this.label8.Location = new Point(276, 116);
            this.label8.Name = "label8";
            this.label8.Text = "Tax %";

            this.txtVat.Location = new Point(276, 136);
            this.txtVat.Name = "txtVat";
            this.txtVat.Size = new Size(120, 23);
            this.txtVat.TabIndex = 7;

            this.label9.AutoSize = true;
            this.label9.Location = new Point(406, 116);
            this.label9.Name = "label9";
            this.label9.Text = "Stock";

            this.txtStock.Location = new Point(406, 136);
            this.txtStock.Name = "txtStock";
            this.txtStock.Size = new Size(124, 23);
            this.txtStock.TabIndex = 8;

            this.chkWeight.AutoSize = true;
            this.chkWeight.Location = new Point(16, 172);
            this.chkWeight.Name = "chkWeight";
            this.chkWeight.TabIndex = 9;
            this.chkWeight.Text = "Sold by weight (scale barcode)";

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(366, 208);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 10;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(246, 208);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 11;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(548, 262);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtARName);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbUnit);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbCategory);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtCost);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtVat);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtStock);
            this.Controls.Add(this.chkWeight);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_ProductAddEdit";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Add Edit Product";
            this.Load += new EventHandler(this._ProductAddEdit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
