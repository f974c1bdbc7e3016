/*
 * Lists products from TblProducts with their category name, filtered by the search box as it is
 * typed into. LoadProducts clears the grid and refills it from one query on Load, on each
 * keystroke and each time the add/edit dialog closes, so the grid shows the table as it stood at
 * the last read. The hidden id column carries each row's key to the edit dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// The TblProducts list, searched by code or name. New Product and a double-click on a row
    /// open _ProductAddEdit, and the list is read again when it closes.
    /// </summary>
    public class ProductList : Form
    {
        private Label label1;
        private TextBox txtSearch;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_id;
        private DataGridViewTextBoxColumn col_code;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_unit;
        private DataGridViewTextBoxColumn col_category;
        private DataGridViewTextBoxColumn col_cost;
        private DataGridViewTextBoxColumn col_price;
        private DataGridViewTextBoxColumn col_vat;
        private DataGridViewTextBoxColumn col_stock;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public ProductList()
        {
            InitializeComponent();
        }

        private void ProductList_Load(object sender, EventArgs e)
        {
            LoadProducts();
        }

        /// <summary>
        /// Builds the grid from scratch. The LEFT OUTER JOIN keeps products whose category has no
        /// TblCategory row, showing a blank category, and rows come sorted by name.
        /// </summary>
        public void LoadProducts()
        {
            dataGridView1.Rows.Clear();
            DBSetup.ControlConnection();
            using (SQLiteCommand command = new SQLiteCommand("SELECT TP.id,TP.Code,TP.Name,TP.Unit,TP.Cost,TP.Price,TP.Vat,TP.Stock,TC.Name as CategoryName FROM TblProducts TP LEFT OUTER JOIN TblCategory TC ON TC.id = TP.Category WHERE TP.Code like @search or TP.Name like @search ORDER BY TP.Name", DBSetup.m_dbConnection))
            {
                // The trimmed text is wrapped in wildcards, so " cola " becomes "%cola%" and
                // matches it anywhere in the code or name. An empty box gives "%%", which matches
                // every row whose Code or Name is not null.
                command.Parameters.AddWithValue("@search", "%" + txtSearch.Text.Trim() + "%");
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                using (DataTable dt = new DataTable())
                {
                    da.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Cost and price go through the currency format and the rest are shown as
                        // strings, in the column order set in InitializeComponent.
                        dataGridView1.Rows.Add(Common.Common.ConvertToInteger(dr["id"]), Common.Common.ConvertToString(dr["Code"]), Common.Common.ConvertToString(dr["Name"]),
                            Common.Common.ConvertToString(dr["Unit"]), Common.Common.ConvertToString(dr["CategoryName"]), Common.Common.ConvertToCurrencyFormat(dr["Cost"]),
                            Common.Common.ConvertToCurrencyFormat(dr["Price"]), Common.Common.ConvertToString(dr["Vat"]), Common.Common.ConvertToString(dr["Stock"]));
                    }
                }
            }
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            LoadProducts();
        }

        /// <summary>
        /// Opens the dialog with 0 where a double-click passes the row's id, waits for it to close,
        /// then reloads. The using declaration disposes the dialog only after the reload.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            using _ProductAddEdit productAddEdit = new _ProductAddEdit(0, 0, "");
            productAddEdit.ShowDialog();
            LoadProducts();
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row gives a row index of -1, which has no id to read.
            if (e.RowIndex < 0)
                return;
            using _ProductAddEdit productAddEdit = new _ProductAddEdit(Common.Common.ConvertToInteger(dataGridView1["col_id", e.RowIndex].Value), 0, "");
            productAddEdit.ShowDialog();
            LoadProducts();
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

        /// <summary>
        /// col_id is hidden but keeps its name so that the double-click handler can read the id by
        /// column name.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtSearch = new TextBox();
            this.dataGridView1 = new DataGridView();
            this.col_id = new DataGridViewTextBoxColumn();
            this.col_code = new DataGridViewTextBoxColumn();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_unit = new DataGridViewTextBoxColumn();
            this.col_category = new DataGridViewTextBoxColumn();
            this.col_cost = new DataGridViewTextBoxColumn();
            this.col_price = new DataGridViewTextBoxColumn();
            this.col_vat = new DataGridViewTextBoxColumn();
            this.col_stock = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            this.button2 = new Button();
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

            this.col_id.HeaderText = "ID";
            this.col_id.Name = "col_id";
            this.col_id.Visible = false;
            this.col_code.HeaderText = "CODE";
            this.col_code.Name = "col_code";
            this.col_name.FillWeight = 250F;
            this.col_name.HeaderText = "NAME";
            this.col_name.Name = "col_name";
            this.col_unit.HeaderText = "UNIT";
            this.col_unit.Name = "col_unit";
            this.col_category.HeaderText = "CATEGORY";
            this.col_category.Name = "col_category";
            this.col_cost.HeaderText = "COST";
            this.col_cost.Name = "col_cost";
            this.col_price.HeaderText = "PRICE";
            this.col_price.Name = "col_price";
            this.col_vat.HeaderText = "TAX %";
            this.col_vat.Name = "col_vat";
            this.col_stock.HeaderText = "STOCK";
            this.col_stock.Name = "col_stock";

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.col_id, this.col_code, this.col_name, this.col_unit, this.col_category, this.col_cost, this.col_price, this.col_vat, this.col_stock });
            this.dataGridView1.Location = new Point(16, 50);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(868, 440);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);

            this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(720, 502);
            this.button1.Name = "button1";
            this.button1.Size = new Size(164, 38);
            this.button1.TabIndex = 2;
            this.button1.Text = "New Product";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button2.Location = new Point(600, 502);
            this.button2.Name = "button2";
            this.button2.Size = new Size(110, 38);
            this.button2.TabIndex = 3;
            this.button2.Text = "Close";
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 556);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.MinimizeBox = false;
            this.Name = "ProductList";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Products (double-click to edit)";
            this.Load += new EventHandler(this.ProductList_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
