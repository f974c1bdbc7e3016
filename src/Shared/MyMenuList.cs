/*
 * Browses menu items by category and, beside them, the add-ons that apply to the selected item,
 * reading both from SQLite through DBSetup. Load fills the category list with an ALL entry of id
 * 0. LoadMenu then refills the item grid for the selected category and ends by calling LoadAdons,
 * which rebuilds the add-on grid from the current item row. Changing the category reruns LoadMenu,
 * moving the selection reruns LoadAdons, and each return from the add-on editor reruns LoadAdons.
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
    /// The TblMenu items of a TblCategory and the TblAdons that apply to the selected item: its
    /// own, its category's and the ones linked to neither. New Add-on and a double-click on an
    /// add-on open _AdonsAddEdit.
    /// </summary>
    public class MyMenuList : Form
    {
        private Label label1;
        private ComboBox cmbCategory;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_id;
        private DataGridViewTextBoxColumn col_categoryid;
        private DataGridViewTextBoxColumn col_code;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_category;
        private DataGridViewTextBoxColumn col_price;
        private DataGridViewTextBoxColumn col_vat;
        private Label label2;
        private DataGridView dataGridView2;
        private DataGridViewTextBoxColumn col_adon_id;
        private DataGridViewTextBoxColumn col_adon_name;
        private DataGridViewTextBoxColumn col_adon_price;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public MyMenuList()
        {
            InitializeComponent();
        }

        private void MyMenuList_Load(object sender, EventArgs e)
        {
            List<Category> categories = new List<Category>();
            // The extra row with id 0 stands for all categories; LoadMenu's query drops its
            // category filter when it receives 0.
            using (DataTable dt = DBSetup.GetData("Select 0 as id, 'ALL' as Name UNION ALL SELECT id,Name from TblCategory"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    categories.Add(new Category { CNAME = Common.Common.ConvertToString(dr["Name"]), ID = Common.Common.ConvertToInteger(dr["id"]) });
                }
            }
            cmbCategory.DisplayMember = "CNAME";
            cmbCategory.ValueMember = "ID";
            cmbCategory.DataSource = categories;
            // Starting on ALL makes the first LoadMenu list every item.
            cmbCategory.SelectedValue = 0;
            // The handler is attached only after binding and preselecting, so those steps do not
            // run LoadMenu; the explicit call below loads the grid once.
            cmbCategory.SelectedIndexChanged += new EventHandler(this.cmbCategory_SelectedIndexChanged);
            LoadMenu();
        }

        private void LoadMenu()
        {
            dataGridView1.Rows.Clear();
            DBSetup.ControlConnection();
            // A category of 0 matches every row. The left join keeps items whose category id has
            // no TblCategory row, giving them an empty category name. Rows are sorted by category
            // name, then item name.
            using (SQLiteCommand command = new SQLiteCommand("SELECT TM.id,TM.Code,TM.Name,TM.Price,TM.Vat,TM.Category,TC.Name as CategoryName FROM TblMenu TM LEFT OUTER JOIN TblCategory TC ON TC.id = TM.Category WHERE (@category = 0 or TM.Category = @category) ORDER BY TC.Name,TM.Name", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@category", Common.Common.ConvertToInteger(cmbCategory.SelectedValue));
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                using (DataTable dt = new DataTable())
                {
                    da.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Rows.Add fills cells by position, so these values must follow the grid's
                        // column order: id, category id, code, name, category name, price, tax.
                        dataGridView1.Rows.Add(Common.Common.ConvertToInteger(dr["id"]), Common.Common.ConvertToInteger(dr["Category"]), Common.Common.ConvertToString(dr["Code"]),
                            Common.Common.ConvertToString(dr["Name"]), Common.Common.ConvertToString(dr["CategoryName"]), Common.Common.ConvertToCurrencyFormat(dr["Price"]),
                            Common.Common.ConvertToString(dr["Vat"]));
                    }
                }
            }
            // Clearing and adding rows can move the current row and run LoadAdons through
            // SelectionChanged; this last call makes the add-on grid match the row that is current
            // after the fill.
            LoadAdons();
        }

        private void LoadAdons()
        {
            dataGridView2.Rows.Clear();
            // An empty item grid has no current row, so the add-on grid stays empty.
            if (dataGridView1.CurrentRow == null)
                return;
            DBSetup.ControlConnection();
            // An add-on matches when it belongs to the item itself, or when it is linked to no
            // item and to either the item's category or no category. For item 7 in category 3,
            // ProductId 7 matches whatever its CategoryID; ProductId 0 matches with CategoryID 3
            // or 0, but not with CategoryID 5.
            using (SQLiteCommand command = new SQLiteCommand("SELECT id,Name,Amount FROM TblAdons WHERE ProductId = @pid or (ProductId = 0 and (CategoryID = @category or CategoryID = 0)) ORDER BY Name", DBSetup.m_dbConnection))
            {
                // Both ids come from the hidden columns that LoadMenu filled in the item grid.
                command.Parameters.AddWithValue("@pid", Common.Common.ConvertToInteger(dataGridView1.CurrentRow.Cells["col_id"].Value));
                command.Parameters.AddWithValue("@category", Common.Common.ConvertToInteger(dataGridView1.CurrentRow.Cells["col_categoryid"].Value));
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                using (DataTable dt = new DataTable())
                {
                    da.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        dataGridView2.Rows.Add(Common.Common.ConvertToInteger(dr["id"]), Common.Common.ConvertToString(dr["Name"]), Common.Common.ConvertToCurrencyFormat(dr["Amount"]));
                    }
                }
            }
        }

        private void cmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadMenu();
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            LoadAdons();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            using _AdonsAddEdit adonsAddEdit = new _AdonsAddEdit(0);
            // The editor gets 0 here and an add-on id on double-click; the using statement
            // disposes it once the dialog closes.
            adonsAddEdit.ShowDialog();
            // Reloading after the editor closes makes the grid reflect the table as it stands
            // then.
            LoadAdons();
        }

        private void dataGridView2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row gives RowIndex -1, which has no add-on id.
            if (e.RowIndex < 0)
                return;
            using _AdonsAddEdit adonsAddEdit = new _AdonsAddEdit(Common.Common.ConvertToInteger(dataGridView2["col_adon_id", e.RowIndex].Value));
            // The id comes from the hidden add-on id column of the clicked row.
            adonsAddEdit.ShowDialog();
            // Reloading here shows any change to the add-on just opened.
            LoadAdons();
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
            this.cmbCategory = new ComboBox();
            this.dataGridView1 = new DataGridView();
            this.col_id = new DataGridViewTextBoxColumn();
            this.col_categoryid = new DataGridViewTextBoxColumn();
            this.col_code = new DataGridViewTextBoxColumn();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_category = new DataGridViewTextBoxColumn();
            this.col_price = new DataGridViewTextBoxColumn();
            this.col_vat = new DataGridViewTextBoxColumn();
            this.label2 = new Label();
            this.dataGridView2 = new DataGridView();
            this.col_adon_id = new DataGridViewTextBoxColumn();
            this.col_adon_name = new DataGridViewTextBoxColumn();
            this.col_adon_price = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            this.button2 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Text = "Category";

            this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCategory.Location = new Point(100, 15);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new Size(260, 25);
            this.cmbCategory.TabIndex = 0;

            this.col_id.HeaderText = "ID";
            this.col_id.Name = "col_id";
            this.col_id.Visible = false;
            this.col_categoryid.HeaderText = "CATEGORYID";
            this.col_categoryid.Name = "col_categoryid";
            this.col_categoryid.Visible = false;
            this.col_code.HeaderText = "CODE";
            this.col_code.Name = "col_code";
            this.col_name.FillWeight = 250F;
            this.col_name.HeaderText = "ITEM";
            this.col_name.Name = "col_name";
            this.col_category.HeaderText = "CATEGORY";
            this.col_category.Name = "col_category";
            this.col_price.HeaderText = "PRICE";
            this.col_price.Name = "col_price";
            this.col_vat.HeaderText = "TAX %";
            this.col_vat.Name = "col_vat";

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.col_id, this.col_categoryid, this.col_code, this.col_name, this.col_category, this.col_price, this.col_vat });
            this.dataGridView1.Location = new Point(16, 50);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(560, 430);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.SelectionChanged += new EventHandler(this.dataGridView1_SelectionChanged);

            this.label2.AutoSize = true;
            this.label2.Location = new Point(590, 18);
            this.label2.Name = "label2";
            this.label2.Text = "Add-ons of the item (double-click to edit)";

            this.col_adon_id.HeaderText = "ID";
            this.col_adon_id.Name = "col_adon_id";
            this.col_adon_id.Visible = false;
            this.col_adon_name.FillWeight = 200F;
            this.col_adon_name.HeaderText = "ADD-ON";
            this.col_adon_name.Name = "col_adon_name";
            this.col_adon_price.HeaderText = "PRICE";
            this.col_adon_price.Name = "col_adon_price";

            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView2.BackgroundColor = Color.White;
            this.dataGridView2.Columns.AddRange(new DataGridViewColumn[] { this.col_adon_id, this.col_adon_name, this.col_adon_price });
            this.dataGridView2.Location = new Point(590, 50);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowHeadersVisible = false;
            this.dataGridView2.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView2.Size = new Size(330, 430);
            this.dataGridView2.TabIndex = 2;
            this.dataGridView2.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView2_CellDoubleClick);

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(756, 492);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 3;
            this.button1.Text = "New Add-on";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(636, 492);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 4;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(936, 546);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbCategory);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataGridView2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MyMenuList";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "My Menu";
            this.Load += new EventHandler(this.MyMenuList_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.dataGridView2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
