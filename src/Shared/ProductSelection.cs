/*
 * Shows code, name, unit, price and stock for products, and queries TblProducts again on Load and
 * on each change to the search box. The category id given to the constructor stays fixed for the
 * form's life and goes into every query. The grid is read-only and has no row handlers, so the
 * form hands nothing back to its caller.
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
    /// A price and stock look-up of TblProducts for the counter, searched by code or name. A
    /// category id above 0 lists only that TblCategory; 0 lists every product. It changes nothing.
    /// </summary>
    public class ProductSelection : Form
    {
        /// <summary>
        /// Set once in the constructor, before InitializeComponent; 0 means no category filter.
        /// </summary>
        private int CategoryID = 0;
        private Label label1;
        private TextBox txtSearch;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn col_code;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_unit;
        private DataGridViewTextBoxColumn col_price;
        private DataGridViewTextBoxColumn col_stock;
        private Button button1;
        private IContainer components = null;

        public ProductSelection(int categoryID)
        {
            CategoryID = categoryID;
            InitializeComponent();
        }

        private void ProductSelection_Load(object sender, EventArgs e)
        {
            LoadProducts();
        }

        private void LoadProducts()
        {
            dataGridView1.Rows.Clear();
            DBSetup.ControlConnection();
            // With @category 0 the first test is true for every row; with 3, only rows whose
            // Category is 3 pass. The search then applies within that set.
            using (SQLiteCommand command = new SQLiteCommand("SELECT Code,Name,Unit,Price,Stock FROM TblProducts WHERE (@category = 0 or Category = @category) and (Code like @search or Name like @search) ORDER BY Name", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@category", CategoryID);
                // Wildcards go on both sides, so "12" becomes "%12%" and matches any code or name
                // that contains it.
                command.Parameters.AddWithValue("@search", "%" + txtSearch.Text.Trim() + "%");
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                using (DataTable dt = new DataTable())
                {
                    da.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only the price is currency formatted; stock is shown as it is stored.
                        dataGridView1.Rows.Add(Common.Common.ConvertToString(dr["Code"]), Common.Common.ConvertToString(dr["Name"]), Common.Common.ConvertToString(dr["Unit"]),
                            Common.Common.ConvertToCurrencyFormat(dr["Price"]), Common.Common.ConvertToString(dr["Stock"]));
                    }
                }
            }
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            LoadProducts();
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
            this.col_unit = new DataGridViewTextBoxColumn();
            this.col_price = new DataGridViewTextBoxColumn();
            this.col_stock = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Text = "Scan / Search";

            this.txtSearch.Location = new Point(120, 15);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(340, 23);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);

            this.col_code.HeaderText = "CODE";
            this.col_code.Name = "col_code";
            this.col_name.FillWeight = 250F;
            this.col_name.HeaderText = "NAME";
            this.col_name.Name = "col_name";
            this.col_unit.HeaderText = "UNIT";
            this.col_unit.Name = "col_unit";
            this.col_price.HeaderText = "PRICE";
            this.col_price.Name = "col_price";
            this.col_stock.HeaderText = "STOCK";
            this.col_stock.Name = "col_stock";

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.col_code, this.col_name, this.col_unit, this.col_price, this.col_stock });
            this.dataGridView1.Location = new Point(16, 50);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(668, 380);
            this.dataGridView1.TabIndex = 1;

            this.button1.Location = new Point(574, 442);
            this.button1.Name = "button1";
            this.button1.Size = new Size(110, 38);
            this.button1.TabIndex = 2;
            this.button1.Text = "Close";
            this.button1.Click += new EventHandler(this.button1_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(700, 496);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProductSelection";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Price Check";
            this.Load += new EventHandler(this.ProductSelection_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
