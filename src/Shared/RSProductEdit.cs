/*
 * Edits one invoice line through the DataPackage it is handed and changes that same object. On
 * Load, LoadDefaultValues reads the item's category and size keys from TblMenu, fills the add-on
 * grid from TblAdons and the size grid, marks what the package already holds, and works out the
 * totals. Editing qty, discount or add-ons redraws the totals. Save writes each field back into
 * the package, Delete only sets IsDeletes, and FormClosing clears PID on a new line left unsaved,
 * so the outcome is left in Data and IsDeletes.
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
    /// Edits one invoice line (a TblMenu item) in place: quantity, add-ons, discount per unit,
    /// comment and sizes. LoadDefaultInfo 1 opens it for a new line and loads the item's name,
    /// price and VAT from TblMenu; 0 edits the package of a line already on the invoice.
    /// </summary>
    public class RSProductEdit : Form
    {
        /// <summary>
        /// Carries one line into and out of the form. The form keeps a reference to the object it
        /// was given, not a copy, so Save's changes are seen by whoever passed it in.
        /// </summary>
        public class DataPackage
        {
            /// <summary>
            /// The TblMenu id the form looks up; FormClosing sets it to 0 when a new line is left
            /// unsaved.
            /// </summary>
            public int PID { get; set; } = 0;
            /// <summary>
            /// 1 for a new line, priced from TblMenu; any other value edits an existing line from
            /// its own saved values.
            /// </summary>
            public int LoadDefaultInfo { get; set; } = 0;
            public int KOT { get; set; } = 0;
            public decimal Qty { get; set; } = 0;
            public decimal UnitPrice { get; set; } = 0;
            /// <summary>
            /// UnitPrice plus each chosen add-on's price times its qty; the discount is not taken
            /// off here.
            /// </summary>
            public decimal TotalUnitPrice { get; set; } = 0;
            public decimal Tax { get; set; } = 0;
            /// <summary>
            /// Amount taken off each unit, before the result is multiplied by Qty for the line
            /// total.
            /// </summary>
            public decimal Discount { get; set; } = 0;
            public string PName { get; set; } = "";
            public string Comments { get; set; } = "";
            /// <summary>
            /// "key,value|key,value", the keys being those of the item's TblMenu.Desc, as
            /// PrintData.UpdateSizes reads it.
            /// </summary>
            public string Size { get; set; } = "";
            /// <summary>
            /// Rebuilt on Save from the ticked add-on rows, each with the price and qty shown in
            /// its row.
            /// </summary>
            public List<SelectedAdons> SelectedAdonsList { get; set; } = new List<SelectedAdons>();
        }

        /// <summary>
        /// One add-on on the line: its TblAdons id, its name, and the price and qty it is charged
        /// at.
        /// </summary>
        public class SelectedAdons
        {
            public int id { get; set; } = 0;
            public decimal price { get; set; } = 0;
            public decimal qty { get; set; } = 0;
            public string name { get; set; } = "";
        }

        /// <summary>
        /// The package passed in, changed in place by Save. Cancel on a new line sets its PID to
        /// 0; cancel on an existing line leaves it as it was.
        /// </summary>
        public DataPackage Data;
        /// <summary>
        /// 1 when Delete was pressed, else 0.
        /// </summary>
        public int IsDeletes = 0;

        /// <summary>
        /// 1 only when LoadDefaultInfo is exactly 1. Set in LoadDefaultValues and read there and in
        /// FormClosing.
        /// </summary>
        int IsNew = 0;
        /// <summary>
        /// Set to 1 by Save just before it closes the form, so FormClosing can tell Save from every
        /// other way out.
        /// </summary>
        int IsSaved = 0;
        /// <summary>
        /// The name, price and VAT the line is priced with: taken from TblMenu for a new line, from
        /// the package otherwise. Save writes them back, so an existing line keeps its old price
        /// even if TblMenu has changed.
        /// </summary>
        string ItemName = "";
        decimal ItemPrice = 0;
        decimal ItemVat = 0;

        private Label lblPName;
        private Label label1;
        private TextBox txtUnit;
        private Label label2;
        private TextBox txtVat;
        private Label label3;
        private TextBox txtQty;
        private Label label4;
        private TextBox txtDiscount;
        private Label label5;
        private DataGridView dtAdons;
        private DataGridViewCheckBoxColumn col_select;
        private DataGridViewTextBoxColumn col_id;
        private DataGridViewTextBoxColumn col_name;
        private DataGridViewTextBoxColumn col_price;
        private DataGridViewTextBoxColumn col_qty;
        private Label label6;
        private DataGridView dtSizes;
        private DataGridViewTextBoxColumn col_size;
        private DataGridViewTextBoxColumn col_value;
        private Label label7;
        protected TextBox txtComments;
        private Label label8;
        private Label lblTotalUnit;
        private Label label9;
        private Label lblTotal;
        private Button button1;
        private Button button2;
        private Button button3;
        private IContainer components = null;

        public RSProductEdit(DataPackage data)
        {
            Data = data;
            this.InitializeComponent();
        }

        private void RSProductEdit_Load(object sender, EventArgs e)
        {
            LoadDefaultValues();
        }

        /// <summary>
        /// Fills every control from the package and the database. The final CalculateTotal makes
        /// the totals match once all controls are filled, whatever change events fired along the
        /// way.
        /// </summary>
        private void LoadDefaultValues()
        {
            IsNew = (Data.LoadDefaultInfo == 1) ? 1 : 0;
            ItemName = Data.PName;
            ItemPrice = Data.UnitPrice;
            ItemVat = Data.Tax;
            int CategoryID = 0;
            string SizeKeys = "";

            // If no row has this id, CategoryID stays 0, there are no size keys, and name, price
            // and VAT keep the package's values even for a new line.
            DataTable dt = GetTable("SELECT Name,Price,Vat,Category,Desc FROM TblMenu WHERE id = @id", "@id", Data.PID);
            foreach (DataRow dr in dt.Rows)
            {
                CategoryID = Common.Common.ConvertToInteger(dr["Category"]);
                SizeKeys = Common.Common.ConvertToString(dr["Desc"]);
                if (IsNew == 1)
                {
                    ItemName = Common.Common.ConvertToString(dr["Name"]);
                    ItemPrice = Common.Common.ConvertToDecimal(dr["Price"]);
                    ItemVat = Common.Common.ConvertToDecimal(dr["Vat"]);
                }
            }

            lblPName.Text = ItemName;
            txtUnit.Text = Common.Common.ConvertToCurrencyFormat(ItemPrice);
            txtVat.Text = Common.Common.ConvertToString(ItemVat);
            txtQty.Text = (IsNew == 1) ? "1" : Common.Common.ConvertToString(Data.Qty);
            txtDiscount.Text = (IsNew == 1) ? "0" : Common.Common.ConvertToString(Data.Discount);
            txtComments.Text = (IsNew == 1) ? "" : Data.Comments;

            // The item's own add-ons, those of its category, and the generic ones (no item and no
            // category). An add-on tied to an item is offered for that item only.
            dtAdons.Rows.Clear();
            // For item 12 in category 3 this offers add-ons with ProductId 12, plus those with no
            // ProductId whose CategoryID is null, 0 or 3. A category of 0 leaves only the item's
            // own add-ons and the generic ones.
            string query = "SELECT id,Name,Amount FROM TblAdons WHERE ProductId = @pid OR (IFNULL(ProductId,0) = 0 AND (IFNULL(CategoryID,0) = 0 OR CategoryID = @cid)) ORDER BY id";
            dt = GetTable(query, "@pid", Data.PID, "@cid", CategoryID);
            foreach (DataRow dr in dt.Rows)
            {
                dtAdons.Rows.Add(false, Common.Common.ConvertToInteger(dr["id"]), Common.Common.ConvertToString(dr["Name"]), Common.Common.ConvertToDecimal(dr["Amount"]), 1);
            }
            if (IsNew == 0)
            {
                // The line's add-ons are ticked with the price and qty they were sold at; one no
                // longer offered is listed from the package.
                foreach (SelectedAdons adon in Data.SelectedAdonsList)
                {
                    int row = -1;
                    // There is no break, so if the id appears twice the last matching row is used.
                    for (int i = 0; i < dtAdons.Rows.Count; i++)
                    {
                        if (Common.Common.ConvertToInteger(dtAdons["col_id", i].Value) == adon.id)
                        {
                            row = i;
                        }
                    }
                    if (row == -1)
                    {
                        row = dtAdons.Rows.Add(false, adon.id, adon.name, adon.price, adon.qty);
                    }
                    // Replaces the current TblAdons amount with the one the line was sold at, so a
                    // later price change does not alter this line.
                    dtAdons["col_price", row].Value = adon.price;
                    dtAdons["col_qty", row].Value = adon.qty;
                    dtAdons["col_select", row].Value = true;
                }
            }

            // Sizes: one row per key of TblMenu.Desc ("key,..|key,.."), with the value the line
            // holds for it in Size ("key,value|key,value").
            dtSizes.Rows.Clear();
            // Desc "S,a|M,b" gives rows S and M. An empty Desc splits into one empty entry whose
            // blank key is skipped, so the grid stays empty.
            foreach (string entry in SizeKeys.Split('|'))
            {
                string key = entry.Split(',')[0].Trim();
                if (key != "")
                {
                    dtSizes.Rows.Add(key, "");
                }
            }
            if (IsNew == 0)
            {
                foreach (string entry in Common.Common.ConvertToString(Data.Size).Split('|'))
                {
                    string[] values = entry.Split(',');
                    // Skips the empty piece after Size's trailing pipe and any entry without a
                    // value; "S,1|M,2|" yields S=1 and M=2.
                    if (values.Length < 2 || values[0] == "")
                    {
                        continue;
                    }
                    int row = -1;
                    for (int i = 0; i < dtSizes.Rows.Count; i++)
                    {
                        if (Common.Common.ConvertToString(dtSizes["col_size", i].Value) == values[0])
                        {
                            row = i;
                        }
                    }
                    if (row == -1)
                    {
                        // A saved key the item no longer lists gets its own row, so its value is
                        // not lost on the next Save.
                        row = dtSizes.Rows.Add(values[0], "");
                    }
                    dtSizes["col_value", row].Value = values[1];
                }
            }

            CalculateTotal();
        }

        private DataTable GetTable(string query, params object[] parameters)
        {
            DataTable dt = new DataTable();
            DBSetup.ControlConnection();
            using (SQLiteCommand command = new SQLiteCommand(query, DBSetup.m_dbConnection))
            {
                for (int i = 0; i + 1 < parameters.Length; i += 2)
                {
                    command.Parameters.AddWithValue(Common.Common.ConvertToString(parameters[i]), parameters[i + 1]);
                }
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(command))
                {
                    da.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Unit price plus the ticked add-ons (price x qty).
        /// </summary>
        private decimal GetTotalUnitPrice()
        {
            // Price 5.00 with a ticked add-on at 1.50 x 2 and an unticked one at 0.75 gives 8.00.
            decimal total = ItemPrice;
            for (int i = 0; i < dtAdons.Rows.Count; i++)
            {
                if (Convert.ToBoolean(dtAdons["col_select", i].Value))
                {
                    total += Common.Common.ConvertToDecimal(dtAdons["col_price", i].Value) * Common.Common.ConvertToDecimal(dtAdons["col_qty", i].Value);
                }
            }
            return total;
        }

        /// <summary>
        /// Shows the unit price with add-ons and the line total, (unit with add-ons - discount
        /// per unit) x qty, as the invoice grid works it out.
        /// </summary>
        private void CalculateTotal()
        {
            decimal TotalUnit = GetTotalUnitPrice();
            lblTotalUnit.Text = Common.Common.ConvertToCurrencyFormat(TotalUnit);
            // The discount comes off each unit before the qty is applied: unit 8.00, discount 0.50
            // and qty 3 give 22.50.
            lblTotal.Text = Common.Common.ConvertToCurrencyFormat((TotalUnit - Common.Common.ConvertToDecimal(txtDiscount.Text)) * Common.Common.ConvertToDecimal(txtQty.Text));
        }

        private void txtQty_TextChanged(object sender, EventArgs e)
        {
            CalculateTotal();
        }

        private void dtAdons_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            CalculateTotal();
        }

        private void dtAdons_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A tick counts at once rather than when the cell is left.
            if (dtAdons.IsCurrentCellDirty)
            {
                // Committing raises CellValueChanged, which redraws the totals while the box still
                // has focus.
                dtAdons.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        protected virtual void button1_Click(object sender, EventArgs e)
        {
            // Ends any cell edit still open, such as a qty typed but not yet left, so the reads
            // below see it.
            dtAdons.EndEdit();
            dtSizes.EndEdit();
            Data.PName = ItemName;
            Data.UnitPrice = ItemPrice;
            Data.Tax = ItemVat;
            Data.Qty = Common.Common.ConvertToDecimal(txtQty.Text);
            Data.Discount = Common.Common.ConvertToDecimal(txtDiscount.Text);
            Data.Comments = txtComments.Text;

            // Only sizes with a value are kept, each followed by a pipe: S=1 and M=2 give
            // "S,1|M,2|", and no values give an empty string.
            string size = "";
            for (int i = 0; i < dtSizes.Rows.Count; i++)
            {
                string value = Common.Common.ConvertToString(dtSizes["col_value", i].Value).Trim();
                if (value != "")
                {
                    size = size + Common.Common.ConvertToString(dtSizes["col_size", i].Value) + "," + value + "|";
                }
            }
            Data.Size = size;

            // Cleared first so that the list holds exactly the rows ticked now.
            Data.SelectedAdonsList.Clear();
            for (int i = 0; i < dtAdons.Rows.Count; i++)
            {
                if (Convert.ToBoolean(dtAdons["col_select", i].Value))
                {
                    Data.SelectedAdonsList.Add(new SelectedAdons
                    {
                        id = Common.Common.ConvertToInteger(dtAdons["col_id", i].Value),
                        name = Common.Common.ConvertToString(dtAdons["col_name", i].Value),
                        price = Common.Common.ConvertToDecimal(dtAdons["col_price", i].Value),
                        qty = Common.Common.ConvertToDecimal(dtAdons["col_qty", i].Value)
                    });
                }
            }
            Data.TotalUnitPrice = GetTotalUnitPrice();
            IsDeletes = 0;
            // Must be set before Close, because Close raises FormClosing, which reads it.
            IsSaved = 1;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // A new line is not added at all; an existing one is removed by the caller.
            IsDeletes = 1;
            // Closing here also goes through FormClosing, which clears PID on a new line because
            // IsSaved is still 0.
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void RSProductEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any way out other than Save leaves a new line without a product, so none is added.
            if (IsSaved == 0 && IsNew == 1)
            {
                Data.PID = 0;
            }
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
        /// col_name, col_price and col_size are read-only, so in the grids only the tick, the
        /// add-on qty and the size value can be edited. txtDiscount shares txtQty's TextChanged
        /// handler, so both boxes redraw the totals.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPName = new Label();
            this.label1 = new Label();
            this.txtUnit = new TextBox();
            this.label2 = new Label();
            this.txtVat = new TextBox();
            this.label3 = new Label();
            this.txtQty = new TextBox();
            this.label4 = new Label();
            this.txtDiscount = new TextBox();
            this.label5 = new Label();
            this.dtAdons = new DataGridView();
            this.col_select = new DataGridViewCheckBoxColumn();
            this.col_id = new DataGridViewTextBoxColumn();
            this.col_name = new DataGridViewTextBoxColumn();
            this.col_price = new DataGridViewTextBoxColumn();
            this.col_qty = new DataGridViewTextBoxColumn();
            this.label6 = new Label();
            this.dtSizes = new DataGridView();
            this.col_size = new DataGridViewTextBoxColumn();
            this.col_value = new DataGridViewTextBoxColumn();
            this.label7 = new Label();
            this.txtComments = new TextBox();
            this.label8 = new Label();
            this.lblTotalUnit = new Label();
            this.label9 = new Label();
            this.lblTotal = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            ((ISupportInitialize)(this.dtAdons)).BeginInit();
            ((ISupportInitialize)(this.dtSizes)).BeginInit();
            this.SuspendLayout();

            this.lblPName.AutoSize = true;
            this.lblPName.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPName.Location = new Point(16, 12);
            this.lblPName.Name = "lblPName";
            this.lblPName.Size = new Size(80, 20);
            this.lblPName.TabIndex = 0;
            this.lblPName.Text = "PRODUCT";

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 48);
            this.label1.Name = "label1";
            this.label1.Size = new Size(40, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Price";

            this.txtUnit.Location = new Point(16, 70);
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.ReadOnly = true;
            this.txtUnit.TabStop = false;
            this.txtUnit.Size = new Size(100, 23);
            this.txtUnit.TabIndex = 2;

            this.label2.AutoSize = true;
            this.label2.Location = new Point(126, 48);
            this.label2.Name = "label2";
            this.label2.Size = new Size(50, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "VAT %";

            this.txtVat.Location = new Point(126, 70);
            this.txtVat.Name = "txtVat";
            this.txtVat.ReadOnly = true;
            this.txtVat.TabStop = false;
            this.txtVat.Size = new Size(70, 23);
            this.txtVat.TabIndex = 4;

            this.label3.AutoSize = true;
            this.label3.Location = new Point(206, 48);
            this.label3.Name = "label3";
            this.label3.Size = new Size(30, 17);
            this.label3.TabIndex = 5;
            this.label3.Text = "Qty";

            this.txtQty.Location = new Point(206, 70);
            this.txtQty.Name = "txtQty";
            this.txtQty.Size = new Size(90, 23);
            this.txtQty.TabIndex = 6;
            this.txtQty.TextChanged += new EventHandler(this.txtQty_TextChanged);

            this.label4.AutoSize = true;
            this.label4.Location = new Point(306, 48);
            this.label4.Name = "label4";
            this.label4.Size = new Size(120, 17);
            this.label4.TabIndex = 7;
            this.label4.Text = "Discount / Unit";

            this.txtDiscount.Location = new Point(306, 70);
            this.txtDiscount.Name = "txtDiscount";
            this.txtDiscount.Size = new Size(100, 23);
            this.txtDiscount.TabIndex = 8;
            this.txtDiscount.TextChanged += new EventHandler(this.txtQty_TextChanged);

            this.label5.AutoSize = true;
            this.label5.Location = new Point(16, 104);
            this.label5.Name = "label5";
            this.label5.Size = new Size(55, 17);
            this.label5.TabIndex = 9;
            this.label5.Text = "Add-ons";

            this.col_select.HeaderText = "";
            this.col_select.Name = "col_select";
            this.col_select.Width = 40;
            this.col_id.HeaderText = "ID";
            this.col_id.Name = "col_id";
            this.col_id.Visible = false;
            this.col_name.HeaderText = "Add-on";
            this.col_name.Name = "col_name";
            this.col_name.ReadOnly = true;
            this.col_name.Width = 220;
            this.col_price.HeaderText = "Price";
            this.col_price.Name = "col_price";
            this.col_price.ReadOnly = true;
            this.col_price.Width = 80;
            this.col_qty.HeaderText = "Qty";
            this.col_qty.Name = "col_qty";
            this.col_qty.Width = 60;
            this.dtAdons.AllowUserToAddRows = false;
            this.dtAdons.AllowUserToDeleteRows = false;
            this.dtAdons.BackgroundColor = Color.White;
            this.dtAdons.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtAdons.Columns.AddRange(new DataGridViewColumn[] {
            this.col_select,
            this.col_id,
            this.col_name,
            this.col_price,
            this.col_qty});
            this.dtAdons.Location = new Point(16, 126);
            this.dtAdons.Name = "dtAdons";
            this.dtAdons.RowHeadersVisible = false;
            this.dtAdons.Size = new Size(420, 160);
            this.dtAdons.TabIndex = 10;
            this.dtAdons.CellValueChanged += new DataGridViewCellEventHandler(this.dtAdons_CellValueChanged);
            this.dtAdons.CurrentCellDirtyStateChanged += new EventHandler(this.dtAdons_CurrentCellDirtyStateChanged);

            this.label6.AutoSize = true;
            this.label6.Location = new Point(450, 104);
            this.label6.Name = "label6";
            this.label6.Size = new Size(40, 17);
            this.label6.TabIndex = 11;
            this.label6.Text = "Sizes";

            this.col_size.HeaderText = "Size";
            this.col_size.Name = "col_size";
            this.col_size.ReadOnly = true;
            this.col_size.Width = 110;
            this.col_value.HeaderText = "Value";
            this.col_value.Name = "col_value";
            this.col_value.Width = 90;
            this.dtSizes.AllowUserToAddRows = false;
            this.dtSizes.AllowUserToDeleteRows = false;
            this.dtSizes.BackgroundColor = Color.White;
            this.dtSizes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtSizes.Columns.AddRange(new DataGridViewColumn[] {
            this.col_size,
            this.col_value});
            this.dtSizes.Location = new Point(450, 126);
            this.dtSizes.Name = "dtSizes";
            this.dtSizes.RowHeadersVisible = false;
            this.dtSizes.Size = new Size(220, 160);
            this.dtSizes.TabIndex = 12;

            this.label7.AutoSize = true;
            this.label7.Location = new Point(16, 296);
            this.label7.Name = "label7";
            this.label7.Size = new Size(70, 17);
            this.label7.TabIndex = 13;
            this.label7.Text = "Comments";

            this.txtComments.Location = new Point(16, 318);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new Size(654, 50);
            this.txtComments.TabIndex = 14;

            this.label8.AutoSize = true;
            this.label8.Location = new Point(16, 382);
            this.label8.Name = "label8";
            this.label8.Size = new Size(120, 17);
            this.label8.TabIndex = 15;
            this.label8.Text = "Unit with add-ons";

            this.lblTotalUnit.AutoSize = true;
            this.lblTotalUnit.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalUnit.Location = new Point(150, 382);
            this.lblTotalUnit.Name = "lblTotalUnit";
            this.lblTotalUnit.Size = new Size(40, 17);
            this.lblTotalUnit.TabIndex = 16;
            this.lblTotalUnit.Text = "0.00";

            this.label9.AutoSize = true;
            this.label9.Location = new Point(250, 382);
            this.label9.Name = "label9";
            this.label9.Size = new Size(70, 17);
            this.label9.TabIndex = 17;
            this.label9.Text = "Line Total";

            this.lblTotal.AutoSize = true;
            this.lblTotal.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTotal.Location = new Point(340, 382);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new Size(40, 17);
            this.lblTotal.TabIndex = 18;
            this.lblTotal.Text = "0.00";

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(530, 412);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 19;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.BackColor = Color.Crimson;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(16, 412);
            this.button2.Name = "button2";
            this.button2.Size = new Size(115, 38);
            this.button2.TabIndex = 20;
            this.button2.Text = "Delete";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.button3.BackColor = Color.CornflowerBlue;
            this.button3.FlatStyle = FlatStyle.Popup;
            this.button3.ForeColor = Color.White;
            this.button3.Location = new Point(410, 412);
            this.button3.Name = "button3";
            this.button3.Size = new Size(115, 38);
            this.button3.TabIndex = 21;
            this.button3.Text = "Cancel";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(686, 464);
            this.Controls.Add(this.lblPName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtUnit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtVat);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtQty);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtDiscount);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.dtAdons);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.dtSizes);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblTotalUnit);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RSProductEdit";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Item";
            this.FormClosing += new FormClosingEventHandler(this.RSProductEdit_FormClosing);
            this.Load += new EventHandler(this.RSProductEdit_Load);
            ((ISupportInitialize)(this.dtAdons)).EndInit();
            ((ISupportInitialize)(this.dtSizes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
