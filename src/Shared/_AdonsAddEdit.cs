/*
 * Shows a dialog that creates, edits or deletes one add-on row in TblAdons. On load, both combo
 * boxes get an id-0 'SELECT' entry plus rows from TblCategory and TblMenu. When the form was built
 * with a positive id, the matching TblAdons row then fills the name, the price and both
 * selections. Save writes an UPDATE or an INSERT from the controls, stores the resulting id in
 * ProcessedAdonsID and closes the form. Delete removes the row after a Yes answer. AID is the
 * state that decides between the edit and insert paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    public class _AdonsAddEdit : Form
    {
        private Label label2;
        private TextBox txtAName;
        private Label label1;
        private ComboBox cmbCategory;
        private Button button2;
        private Button button1;
        private Button button3;
        private TextBox txtAPrice;
        private Label label3;
        private ComboBox cmbProduct;
        private Label label4;
        int CID = 0;
        int PID = 0;
        /// <summary>
        /// Id of the add-on being edited; 0 means a new add-on. Save replaces the 0 with the id
        /// read after the insert.
        /// </summary>
        int AID = 0;
        /// <summary>
        /// Set only by Save, to the id that was updated or inserted, so it stays 0 when the form is
        /// left through Delete or Close.
        /// </summary>
        public int ProcessedAdonsID = 0;
        public int ProcessedAdonsDelete = 0;
        private IContainer components = null;

        /// <summary>
        /// AID is stored here, but data is read only later by the Load handler, which uses AID to
        /// choose whether to fetch an existing row.
        /// </summary>
        public _AdonsAddEdit(int _AID)
        {
            AID = _AID;
            this.InitializeComponent();
        }

        private void _AdonsAddEdit_Load(object sender, EventArgs e)
        {
            LoadDefaultValues();
        }

        public void LoadDefaultValues()
        {
            List<Category> lstCategories = new List<Category>();
            List<Category> lstProducts = new List<Category>();
            // The UNION ALL adds a placeholder row with id 0, and setting SelectedValue to 0 shows
            // it until a real category is chosen.
            string query = "Select 0 as id, 'SELECT' as Name UNION ALL SELECT id,Name from TblCategory order by Name";
            using (DataTable dt = DBSetup.GetData(query))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    lstCategories.Add(new Category { CNAME = Common.Common.ConvertToString(dr["Name"]), ID = Common.Common.ConvertToInteger(dr["id"]) });
                }
                cmbCategory.DisplayMember = "CNAME";
                cmbCategory.ValueMember = "ID";
                cmbCategory.DataSource = lstCategories;
                cmbCategory.SelectedValue = 0;
            }
            
            // The LEFT OUTER JOIN keeps menu items that have no matching category, and the
            // placeholder row carries '' as its Category.
            query = "Select 0 as id, 'SELECT' as Name, '' as Category UNION ALL SELECT tm.id,tm.Name,tc.Name as Category from TblMenu tm LEFT OUTER JOIN  TblCategory tc on tc.id=tm.Category ";
            using (DataTable dt = DBSetup.GetData(query))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Rows with an empty category string, including the placeholder, show only
                    // their name; others show name and category, e.g. item TEA in category DRINKS
                    // appears as 'TEA ~ DRINKS'.
                    if (Common.Common.ConvertToString(dr["Category"]) == "")
                    {
                        lstProducts.Add(new Category { CNAME = Common.Common.ConvertToString(dr["Name"]), ID = Common.Common.ConvertToInteger(dr["id"]) });
                    }
                    else lstProducts.Add(new Category { CNAME = Common.Common.ConvertToString(dr["Name"] + " ~ " + dr["Category"]), ID = Common.Common.ConvertToInteger(dr["id"]) });
                }
                cmbProduct.DisplayMember = "CNAME";
                cmbProduct.ValueMember = "ID";
                cmbProduct.DataSource = lstProducts;
                cmbProduct.SelectedValue = 0;
            }

            // This runs after both lists are bound, because SelectedValue can only pick an ID that
            // is already in a combo's DataSource. If no row matches, the fields keep their
            // defaults.
            if (AID > 0)
            {
                query = "SELECT id,Name,Amount,ProductId,CategoryID from TblAdons where id = " + AID.ToString();
                using (DataTable dt = DBSetup.GetData(query))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        txtAName.Text = Common.Common.ConvertToString(dr["Name"]);
                        txtAPrice.Text = Common.Common.ConvertToString(dr["Amount"]);
                        cmbCategory.SelectedValue = Common.Common.ConvertToInteger(dr["CategoryID"]);
                        cmbProduct.SelectedValue = Common.Common.ConvertToInteger(dr["ProductId"]);
                    }
                }
            }
        }

        /// <summary>
        /// Fills only cmbCategory; when CID is positive it also loads a TblCategory row, putting
        /// its Name into txtAName and selecting its Parent in the category box.
        /// </summary>
        public void LoadDefaults()
        {
            List<Category> lstParent = new List<Category>();
            string query = "Select 0 as id, 'SELECT' as Name UNION ALL SELECT id,Name from TblCategory order by Name";
            using (DataTable dt = DBSetup.GetData(query))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    lstParent.Add(new Category { CNAME = Common.Common.ConvertToString(dr["Name"]), ID = Common.Common.ConvertToInteger(dr["id"]) });
                }
                cmbCategory.DisplayMember = "CNAME";
                cmbCategory.ValueMember = "ID";
                cmbCategory.DataSource = lstParent;
                cmbCategory.SelectedValue = 0;
            }
            if (CID > 0)
            {
                query = "SELECT id,Name,Parent from TblCategory where id = " + CID.ToString();
                using (DataTable dt = DBSetup.GetData(query))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        txtAName.Text = Common.Common.ConvertToString(dr["Name"]);
                        cmbCategory.SelectedValue = Common.Common.ConvertToInteger(dr["Parent"]);
                    }
                }
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Only the name is required; the price text goes to ConvertToDecimal as it is.
            if (txtAName.Text == "")
            {
                MessageBox.Show("Please Enter Adon Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Doubling each single quote keeps the name inside the quoted SQL literal, e.g.
            // O'BRIEN is written as O''BRIEN.
            string adonName = txtAName.Text.Replace("'", "''");
            if (AID > 0)
            {
                // InvariantCulture writes the amount with '.' as the separator whatever the
                // current culture, e.g. 12.5 rather than 12,5. A combo left on its placeholder is
                // stored as 0.
                DBSetup.ExecuteNonQuery("UPDATE TblAdons set Name = '" + adonName + "',Amount=" + Common.Common.ConvertToDecimal(txtAPrice.Text).ToString(CultureInfo.InvariantCulture) + ",ProductId=" + Common.Common.ConvertToInteger(cmbProduct.SelectedValue).ToString() + ",CategoryID=" + Common.Common.ConvertToInteger(cmbCategory.SelectedValue).ToString() + " where id = " + AID.ToString());
            }
            else
            {
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('" + adonName + "'," + Common.Common.ConvertToDecimal(txtAPrice.Text).ToString(CultureInfo.InvariantCulture) + "," + Common.Common.ConvertToInteger(cmbProduct.SelectedValue).ToString() + "," + Common.Common.ConvertToInteger(cmbCategory.SelectedValue).ToString() + ")");
                // After the insert, AID is set from GetMaxIDfromTable on TblAdons.id, so
                // ProcessedAdonsID below receives that value.
                AID = Common.Common.GetMaxIDfromTable("TblAdons", "id");
            }
            ProcessedAdonsID = AID;
            // Closing a dialog shown with ShowDialog does not dispose it, so the caller can still
            // read ProcessedAdonsID afterwards.
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult r = MessageBox.Show("Do you want to delete, All Products Under Category will be Deleted?", "Confirmation", MessageBoxButtons.YesNoCancel);
            // Only Yes goes on; No and Cancel leave the form open.
            if (r == DialogResult.Yes)
            {
                // With AID 0 nothing was saved yet, so the handler returns without deleting or
                // closing.
                if (AID == 0) return;
                DBSetup.ExecuteNonQuery("delete from TblAdons where id =  " + AID.ToString());
                this.Close();
            }
        }

        /// <summary>
        /// Closes without saving, leaving ProcessedAdonsID at 0.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Places the controls, with the product box above the category box, and wires the three
        /// button handlers and the Load event that fills the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.txtAName = new TextBox();
            this.label1 = new Label();
            this.cmbCategory = new ComboBox();
            this.button2 = new Button();
            this.button1 = new Button();
            this.button3 = new Button();
            this.txtAPrice = new TextBox();
            this.label3 = new Label();
            this.cmbProduct = new ComboBox();
            this.label4 = new Label();
            this.SuspendLayout();

            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 11);
            this.label2.Margin = new Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(82, 17);
            this.label2.TabIndex = 8;
            this.label2.Text = "Adon Name";

            this.txtAName.CharacterCasing = CharacterCasing.Upper;
            this.txtAName.Location = new Point(16, 38);
            this.txtAName.Margin = new Padding(5);
            this.txtAName.Name = "txtAName";
            this.txtAName.Size = new Size(284, 23);
            this.txtAName.TabIndex = 9;

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 64);
            this.label1.Margin = new Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 17);
            this.label1.TabIndex = 10;
            this.label1.Text = "Product";

            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Location = new Point(16, 143);
            this.cmbCategory.Margin = new Padding(4);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new Size(284, 25);
            this.cmbCategory.TabIndex = 11;

            this.button2.BackColor = Color.CornflowerBlue;
            this.button2.Cursor = Cursors.Hand;
            this.button2.FlatAppearance.MouseDownBackColor = Color.Yellow;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.Font = new Font("Comic Sans MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(428, 226);
            this.button2.Margin = new Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new Size(164, 38);
            this.button2.TabIndex = 197;
            this.button2.Text = "Save";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.button1.BackColor = Color.Crimson;
            this.button1.Cursor = Cursors.Hand;
            this.button1.FlatAppearance.MouseDownBackColor = Color.Yellow;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.Font = new Font("Comic Sans MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(310, 226);
            this.button1.Margin = new Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new Size(115, 38);
            this.button1.TabIndex = 198;
            this.button1.Text = "Delete";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button3.BackColor = Color.CornflowerBlue;
            this.button3.Cursor = Cursors.Hand;
            this.button3.FlatAppearance.MouseDownBackColor = Color.Yellow;
            this.button3.FlatStyle = FlatStyle.Popup;
            this.button3.Font = new Font("Comic Sans MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.button3.ForeColor = Color.White;
            this.button3.Location = new Point(523, 13);
            this.button3.Margin = new Padding(4);
            this.button3.Name = "button3";
            this.button3.Size = new Size(69, 38);
            this.button3.TabIndex = 199;
            this.button3.Text = "Close X";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);

            this.txtAPrice.CharacterCasing = CharacterCasing.Upper;
            this.txtAPrice.Location = new Point(310, 38);
            this.txtAPrice.Margin = new Padding(5);
            this.txtAPrice.Name = "txtAPrice";
            this.txtAPrice.Size = new Size(144, 23);
            this.txtAPrice.TabIndex = 201;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(307, 11);
            this.label3.Margin = new Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(77, 17);
            this.label3.TabIndex = 200;
            this.label3.Text = "Adon Price";

            this.cmbProduct.FormattingEnabled = true;
            this.cmbProduct.Location = new Point(16, 85);
            this.cmbProduct.Margin = new Padding(4);
            this.cmbProduct.Name = "cmbProduct";
            this.cmbProduct.Size = new Size(284, 25);
            this.cmbProduct.TabIndex = 203;

            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 122);
            this.label4.Margin = new Padding(5, 0, 5, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 17);
            this.label4.TabIndex = 202;
            this.label4.Text = "Category";

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(597, 279);
            this.Controls.Add(this.cmbProduct);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtAPrice);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.cmbCategory);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtAName);
            this.Controls.Add(this.label2);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_AdonsAddEdit";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Add Edit Adons";
            this.Load += new EventHandler(this._AdonsAddEdit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
