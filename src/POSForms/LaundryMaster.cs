/*
 * Runs a laundry point-of-sale screen in Windows Forms. Category and product tiles are read from
 * TblCategory and TblMenu into flowProductPanel, and clicking a product opens RSProductEdit, whose
 * returned DataPackage becomes a row in the dtInvoice grid. GridCalculation rebuilds the totals
 * fields and summary boxes from the grid after each added row, and ResetControls returns the form
 * to an empty invoice with root categories and the short checkout list. Checkout buttons from
 * AddCheckoutOptions carry a mode number in their Tag, and CheckOut uses it to show a payment
 * dialog or call SaveTransaction with SelectedTID. Category tiles, product tiles and checkout
 * buttons all use one convention: an id in Tag, read back with int.Parse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Shared;
using System.Windows.Forms;

namespace MeltaNor.POSForms
{
    public partial class LaundryMaster : Form
    {
        #region "Controls"
        private string query;
        private System.Windows.Forms.Panel SidePanel;
        private System.Windows.Forms.TextBox txtScan;
        /// <summary>
        /// Invoice lines; GridCalculation and SelectProducts read and write its cells by the col_
        /// column names.
        /// </summary>
        private System.Windows.Forms.DataGridView dtInvoice;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem accountsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userMasterToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenu;
        private System.Windows.Forms.ToolStripMenuItem purchaseInvoicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listOfPurchaseInvoicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem saleInvoicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listOfSaleInvoicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenu;
        private System.Windows.Forms.ToolStripMenuItem inventoryReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem itemWiseReportToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem ledgersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profitAndLossToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem usersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem usersManagementToolStripMenuItem;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.ToolStripMenuItem trailBalanceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem balanceSheetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createNewPurchaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editPurchaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deletePurchaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem itemWisePurchasesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createSaleInvoiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editSaleInvoiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteSaleInvoiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem itemWiseSalesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem goodsIssueNoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem goodsReceiveNoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem receivePayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem payToSupplierToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listOfSuppliersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem customerPaymentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listOfCustomerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem expensePaymentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem listOfExpensesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem itemWisePurchaseReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem customerOutstandingsReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem supplierOutstandingReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem printerSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem itemWiseProfitReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saleReportToolStripMenuItem;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHoldList;
        private System.Windows.Forms.FlowLayoutPanel flowCategoryPanel;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Button button12;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.Button button15;
        private System.Windows.Forms.Panel panel29;
        private System.Windows.Forms.DateTimePicker dtInvoiceDate;
        private System.Windows.Forms.Panel panel31;
        private System.Windows.Forms.Label lblTotalQty;
        private System.Windows.Forms.TextBox txtTotalGross;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.TextBox txtTotalTax;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.TextBox txtTotalInvoice;
        private System.Windows.Forms.TextBox txtTotalDiscount;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.Panel panel30;
        private System.Windows.Forms.Button btnCustomer;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolStripMenuItem sHORTCUTSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sCANToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pRODUCTSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aCCOUNTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ePNSEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cLSONGToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sAVEToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem bANKOUTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eDITINVOICEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem iNVOICESToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dELETEINVOICEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rEFRESHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lOGOUTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hRToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem myStaffToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem staffDocumentsExpiryToolStripMenuItem;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.FlowLayoutPanel flowCheckout;
        private System.Windows.Forms.FlowLayoutPanel flowProductPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDelivery;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Button btnTable;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Button btnCounter;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.FlowLayoutPanel flowFloors;
        private System.Windows.Forms.FlowLayoutPanel flowTables;
        private System.Windows.Forms.Panel panelCounter;
        private System.Windows.Forms.Panel panelTables;
        private System.Windows.Forms.Button btnTableTransaction;
        private System.Windows.Forms.Button imgTable;
        private System.Windows.Forms.Panel panelDelivery;
        private System.Windows.Forms.DataGridView dtDelivery;
        private System.Windows.Forms.TextBox txtDeliverySearch;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button btnSelectedCash;
        private System.Windows.Forms.Button btnSelectedCancel;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.Label lblDeliveryInfo;
        private System.Windows.Forms.Button imgBike;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblAmount;
        private System.Windows.Forms.Button btnPrint;
        /// <summary>
        /// Sequence number set to the row count when the row is added; SelectProducts sorts on it
        /// descending so the newest line is on top.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn col_sno;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_pid;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_tdid;
        private System.Windows.Forms.DataGridViewButtonColumn col_remove;
        private System.Windows.Forms.DataGridViewButtonColumn col_plus;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_qty;
        private System.Windows.Forms.DataGridViewButtonColumn col_minus;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_pname;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_discount;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_unit;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_vat;
        /// <summary>
        /// Written by GridCalculation as (unit - discount) * qty on every pass, so any value typed
        /// here is replaced on the next recalculation.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn col_total;
        /// <summary>
        /// Set from the KOT value of the package the product dialog returns.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn col_kot;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_comment;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_staff;
        /// <summary>
        /// Holds the whole DataPackage returned by the product dialog for each row, so the row
        /// keeps every detail the dialog produced beyond the columns shown.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Data;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_delivery_tid;
        private System.Windows.Forms.DataGridViewButtonColumn col_delivery_select;
        private System.Windows.Forms.DataGridViewButtonColumn col_delivery_edit;
        private System.Windows.Forms.DataGridViewButtonColumn col_delivery_delete;
        private System.Windows.Forms.DataGridViewButtonColumn col_print;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_delivery_total;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Set back to the current time by ResetControls.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtDelvieryDate;
        private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.Button button13;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region "Data Members"
        /// <summary>
        /// Id of the transaction being worked on; 0 means none. CheckOut passes it as the last
        /// argument to SaveTransaction, and ResetControls sets it back to 0.
        /// </summary>
        public int SelectedTID = 0;
        /// <summary>
        /// Customer and driver chosen for the current invoice; ResetControls returns both to 0.
        /// </summary>
        public int SelectedCUSTOMERID = 0;
        public int SelectedDRIVERID = 0;
        /// <summary>
        /// Hold state of the current invoice; ResetControls clears these to 0 and the empty string.
        /// </summary>
        public int HoldValue = 0;
        public string HoldStatus = "";
        public string SelectedComments = "";


        /// <summary>
        /// Invoice-wide sums rebuilt from the grid by GridCalculation; they are set to 0 at its
        /// start, so they describe the grid only as it stood at the last call.
        /// </summary>
        decimal total = 0;
        decimal qty = 0;
        decimal tax = 0;
        decimal discount = 0;

        /// <summary>
        /// Per-row scratch values that GridCalculation overwrites for each row; after the loop they
        /// hold the last row's figures, or 0 when the grid is empty.
        /// </summary>
        decimal InLineUnit = 0;
        decimal InLineTaxPer = 0;
        decimal InLineTax = 0;
        decimal InLineDiscount = 0;
        decimal InLineQty = 0;

        /// <summary>
        /// Floor passed to AddTables when the form is reset; starts empty.
        /// </summary>
        string baseFloor = "";
        string SelectedFilter = "";
        int IsFound = 0;
        /// <summary>
        /// Width in pixels that ResetControls gives both panelTables and panelCounter.
        /// </summary>
        int WidthPanel = 400;
        List<int> Ids = new List<int>();
        #endregion

        /// <summary>
        /// Only builds the designer controls; tiles, checkout buttons and totals are filled in by
        /// methods such as ResetControls.
        /// </summary>
        public LaundryMaster()
        {
            InitializeComponent();
        }

        #region "Functions"
        /// <summary>
        /// Recomputes every line total and the invoice sums from the grid cells. For each row the
        /// discount is taken off the unit price, the line total is net unit times quantity, and tax
        /// comes from Common.GetVat on that line total and the row's rate. Example: qty 2, unit 10,
        /// discount 1 gives net unit 9, line total 18 and discount 2. The line total is treated as
        /// tax-inclusive, since gross is shown as total minus tax. Cancel, delete and print show
        /// only while the summed quantity is above 0.
        /// </summary>
        public void GridCalculation()
        {
            // The sums are fields, so they must start from 0 on each call or repeated calls would
            // keep adding onto the previous result.
            total = 0;
            qty = 0;
            tax = 0;
            discount = 0;

            InLineUnit = 0;
            InLineTaxPer = 0;
            InLineTax = 0;
            InLineDiscount = 0;
            InLineQty = 0;
            for (int i = 0; i < dtInvoice.RowCount; i++)
            {
                InLineQty = Common.Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                InLineUnit = Common.Common.ConvertToDecimal(dtInvoice["col_unit", i].Value);
                InLineTaxPer = Common.Common.ConvertToDecimal(dtInvoice["col_vat", i].Value);
                InLineDiscount = Common.Common.ConvertToDecimal(dtInvoice["col_discount", i].Value);
                // The discount column is a per-unit amount, so it is subtracted before multiplying
                // by quantity.
                InLineUnit = InLineUnit - InLineDiscount;
                InLineTax = Common.Common.GetVat(InLineUnit * InLineQty, InLineTaxPer);
                // Written back into the grid so the visible line total matches the recomputed
                // values.
                dtInvoice["col_total", i].Value = InLineUnit * InLineQty;
                // Reads back the value just written; the invoice total is the plain sum of line
                // totals, with tax already inside them.
                total += Common.Common.ConvertToDecimal(dtInvoice["col_total", i].Value);
                qty = qty + InLineQty;
                tax = tax + InLineTax;
                // Per-unit discount times quantity: a row with discount 1 and qty 3 adds 3 to the
                // total discount.
                discount = discount + InLineDiscount * InLineQty;
            }

            txtTotalDiscount.Text = Common.Common.ConvertToCurrencyFormat(discount);
            // Gross is derived, not summed: if total is 18 and GetVat gave 0.86 in all, gross
            // shows 17.14.
            txtTotalGross.Text = Common.Common.ConvertToCurrencyFormat(total - tax);
            txtTotalTax.Text = Common.Common.ConvertToCurrencyFormat(tax);
            txtTotalInvoice.Text = Common.Common.ConvertToCurrencyFormat(total);
            // Quantity passes through the same formatter as the amounts, so it shows in the same
            // number format.
            lblTotalQty.Text = Common.Common.ConvertToCurrencyFormat(qty);

            // The summed quantity decides the buttons: an empty grid, or rows whose quantities add
            // to 0 or less, hides all three.
            if (qty > 0)
            {
                btnCancel.Visible = true;
                btnDelete.Visible = true;
                btnPrint.Visible = true;
            }
            else
            {
                btnCancel.Visible = false;
                btnDelete.Visible = false;
                btnPrint.Visible = false;
            }
        }
        /// <summary>
        /// Returns the form to a new, empty invoice. Selection ids, hold state and the customer
        /// caption are cleared, the grid is emptied and GridCalculation runs so the totals read
        /// zero and the row buttons hide. Categories go back to the root, the checkout area to the
        /// short list and the delivery date to now. Focus ends on the scan box so the next scan
        /// lands there.
        /// </summary>
        public void ResetControls()
        {
            // The caption shows the count from GetInvoicesCount, refreshed on each reset.
            btnHoldList.Text = "View Hold Invoices (" + GetInvoicesCount().ToString() + ") F7";
            SelectedTID = 0;
            SelectedComments = "";
            SelectedCUSTOMERID = 0;
            SelectedDRIVERID = 0;
            btnCustomer.Text = "CUSTOMER";
            // Rows must be cleared before GridCalculation runs, or the old lines would be summed
            // again.
            dtInvoice.Rows.Clear();
            button11.Text = "Home";
            GridCalculation();
            // Parent 0 is the root level of TblCategory, the same level GetProducts returns to for
            // tag -1.
            AddCategories(0);
            // 1 selects the short list: Continue and SENT TO FACTORY.
            AddCheckoutOptions(1);
            // Both panels get x 0 and width WidthPanel, and panelCounter takes its y and height
            // from panelTables, so the two cover the same area.
            panelTables.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
            panelCounter.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
            panelTables.Visible = false;
            dtDelvieryDate.Value = DateTime.Now;
            imgTable.Visible = false;
            imgBike.Visible = false;
            btnTableTransaction.Visible = false;
            btnTableTransaction.Text = "";
            HoldStatus = "";
            HoldValue = 0;
            // Tables are rebuilt for baseFloor on every reset.
            AddTables(baseFloor);
            txtScan.Focus();
        }
        /// <summary>
        /// Counts the child categories of parent so GetProducts can tell a branch from a leaf;
        /// returns 0 when GetData returns null.
        /// </summary>
        public int CountCategories(int parent)
        {
            // This local query hides the field of the same name.
            string query = "Select id,Name from TblCategory where Parent = " + parent.ToString() + " order by Name";
            using (var dt = DBSetup.GetData(query))
            {
                if (dt == null) return 0;
                return dt.Rows.Count;
            }
        }
        /// <summary>
        /// Fills flowProductPanel with one tile per child category of parent, sorted by name. Each
        /// tile is a 120 by 150 panel holding a blank top strip, a 60 pixel picture at y 22 and a
        /// 40 pixel name label at y 82. All three carry the category id in Tag and send clicks to
        /// GetProducts. The button11 caption reads Home whenever categories are shown, even for a
        /// sub-level.
        /// </summary>
        public void AddCategories(int parent)
        {
            Common.Common.ClearTiles(flowProductPanel);
            button11.Text = "Home";
            string query = "Select id,Name,Url from TblCategory where Parent = " + parent.ToString() + " order by Name";
            using (var dt = DBSetup.GetData(query))
            {
                int tileWidth = 120;
                string img = "";
                // The logo path is relative to the working directory of the process.
                if (File.Exists("Images/menu/logo.png"))
                {
                    img = "Images/menu/logo.png";
                }
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    Panel panelBack = new System.Windows.Forms.Panel()
                    {
                        Left = 1,
                        Top = 1,
                        Width = tileWidth,
                        Height = 150
                    };
                    // The top strip stays blank for categories but is kept so category and product
                    // tiles share one layout.
                    Label labelPrice = new Label()
                    {
                        Left = 1,
                        Top = 1,
                        Width = tileWidth,
                        Height = 20,
                        Text = "",
                        Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                        ForeColor = System.Drawing.Color.Black,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = System.Drawing.Color.LightSteelBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname"
                    };
                    PictureBox pictureBox;
                    // The row's Url is used first and the logo is the fallback. When that file is
                    // missing (no logo and no Url, or a moved file) the picture box has no image.
                    if (!File.Exists(Common.Common.ConvertToString(dr["Url"]) == "" ? img : Common.Common.ConvertToString(dr["Url"])))
                    {
                        pictureBox = new System.Windows.Forms.PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = tileWidth,
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                            BackColor = System.Drawing.Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"])
                        };
                    }
                    else
                    {
                        // Image.FromFile throws when the file is unreadable, and that stops the
                        // remaining tiles from being built.
                        pictureBox = new System.Windows.Forms.PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = tileWidth,
                            Image = Image.FromFile(Common.Common.ConvertToString(dr["Url"]) == "" ? img : Common.Common.ConvertToString(dr["Url"])),
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                            BackColor = System.Drawing.Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"])
                        };
                    }
                    Label labelName = new System.Windows.Forms.Label()
                    {
                        Left = 1,
                        Top = 82,
                        Width = tileWidth,
                        Height = 40,
                        Text = Common.Common.ConvertToString(dr["Name"]),
                        Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                        ForeColor = System.Drawing.Color.White,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = System.Drawing.Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname"
                    };
                    // Clicks on the strip, the picture and the name all lead to GetProducts; the
                    // panel itself has no handler, so its lower margin below the name label does
                    // nothing when clicked.
                    labelName.Click += new EventHandler(GetProducts);
                    labelPrice.Click += new EventHandler(GetProducts);
                    pictureBox.Click += new EventHandler(GetProducts);
                    panelBack.Controls.Add(labelPrice);
                    panelBack.Controls.Add(pictureBox);
                    panelBack.Controls.Add(labelName);
                    flowProductPanel.Controls.Add(panelBack);
                }
            }
        }
        /// <summary>
        /// Replaces the tiles with the products of one category from TblMenu. Tiles use the
        /// category layout, but the top strip shows the formatted Price and clicks go to
        /// AddProductinInvoice with the product id in Tag. Of the selected columns only id, Name,
        /// Price and Url are read here.
        /// </summary>
        public void AddProducts(int CategoryID)
        {
            Common.Common.ClearTiles(flowProductPanel);
            // The caption switches to < Back while products are shown and returns to Home in
            // AddCategories.
            button11.Text = "< Back";
            string query = "SELECT id "
                         + ",Code "
                         + ",Name "
                         + ",ARName "
                         + ",Unit "
                         + ",Desc "
                         + ",Desc1 "
                         + ",Cost "
                         + ",Price "
                         + ",Url "
                         + ",Vat "
                         + ",Stock "
                         + ",Category "
                         + ",IsWt "
                         + ",IsMt "
                         + " from TblMenu where Category = " + CategoryID.ToString();
            using (var dt = DBSetup.GetData(query))
            {
                int tileWidth = 120;
                string img = "";
                if (File.Exists("Images/menu/logo.png"))
                {
                    img = "Images/menu/logo.png";
                }
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    Panel panelBack = new Panel()
                    {
                        Left = 1,
                        Top = 1,
                        Width = tileWidth,
                        Height = 150
                    };
                    Label labelPrice = new Label()
                    {
                        Left = 1,
                        Top = 1,
                        Width = tileWidth,
                        Height = 20,
                        Text = Common.Common.ConvertToCurrencyFormat(dr["Price"]),
                        Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                        ForeColor = System.Drawing.Color.Black,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = System.Drawing.Color.LightSteelBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname"
                    };
                    PictureBox pictureBox;
                    // Picture selection follows the same Url-then-logo rule as the category tiles.
                    if (!File.Exists(Common.Common.ConvertToString(dr["Url"]) == "" ? img : Common.Common.ConvertToString(dr["Url"])))
                    {
                        pictureBox = new PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = tileWidth,
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                            BackColor = System.Drawing.Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"])
                        };
                    }
                    else
                    {
                        pictureBox = new PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = tileWidth,
                            Image = Image.FromFile(Common.Common.ConvertToString(dr["Url"]) == "" ? img : Common.Common.ConvertToString(dr["Url"])),
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                            BackColor = System.Drawing.Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"])
                        };
                    }
                    Label labelName = new Label()
                    {
                        Left = 1,
                        Top = 82,
                        Width = tileWidth,
                        Height = 40,
                        Text = Common.Common.ConvertToString(dr["Name"]),
                        Font = new System.Drawing.Font("Calibri", 10F, FontStyle.Bold),
                        ForeColor = System.Drawing.Color.White,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = System.Drawing.Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname"
                    };
                    // Every part of the tile opens the product dialog for this product's id.
                    labelName.Click += new EventHandler(AddProductinInvoice);
                    labelPrice.Click += new EventHandler(AddProductinInvoice);
                    pictureBox.Click += new EventHandler(AddProductinInvoice);
                    panelBack.Controls.Add(labelPrice);
                    panelBack.Controls.Add(pictureBox);
                    panelBack.Controls.Add(labelName);
                    flowProductPanel.Controls.Add(panelBack);
                }
            }
        }

        /// <summary>
        /// Handles a click on a category tile. The buttons in flowCategoryPanel are first set back
        /// to the unselected colours, then the clicked control's Tag decides the view: -1 returns
        /// to the root, a category with children shows those children, and a leaf shows its
        /// products. Example: a tile tagged 5 with no child rows calls AddProducts(5).
        /// </summary>
        protected void GetProducts(object sender, EventArgs e)
        {
            // foreach casts each child to Button, so every control in flowCategoryPanel must be a
            // Button or the loop throws InvalidCastException.
            foreach (Button b in flowCategoryPanel.Controls)
            {
                b.BackColor = System.Drawing.Color.Lavender;
                b.ForeColor = System.Drawing.Color.Black;
            }
            Control clicked = (Control)sender;
            // Tags are set as ints through ConvertToInteger, so the string round trip parses back
            // to the same id.
            int CatID = int.Parse(clicked.Tag.ToString());
            if (CatID == -1)
            {
                AddCategories(0);
            }
            else
            {
                // CountCategories runs its own query, so a click on a branch reads TblCategory
                // twice: once to count and once in AddCategories.
                if (CountCategories(CatID) == 0)
                {
                    AddProducts(CatID);
                }
                else
                {
                    AddCategories(CatID);
                }
            }
        }

        /// <summary>
        /// Opens RSProductEdit for the clicked product and, after it closes, adds its result to the
        /// invoice. The package asks the dialog to load default info for the product with KOT 0; a
        /// returned PID of 0 or less adds nothing.
        /// </summary>
        protected void AddProductinInvoice(object sender, EventArgs e)
        {
            Control clicked = (Control)sender;
            int productID = int.Parse(clicked.Tag.ToString());
            Shared.RSProductEdit.DataPackage DP = new Shared.RSProductEdit.DataPackage();
            DP.PID = productID;
            DP.LoadDefaultInfo = 1;
            DP.KOT = 0;
            using Shared.RSProductEdit frm = new Shared.RSProductEdit(DP);
            frm.ShowDialog();
            if (frm.Data.PID > 0)
            {
                SelectProducts(frm.Data);
            }
        }
        /// <summary>
        /// Appends one invoice row from a DataPackage, sorts so it comes first, highlights it and
        /// refreshes the totals; a package with PID 0 or less is ignored.
        /// </summary>
        public void SelectProducts(Shared.RSProductEdit.DataPackage dataPackage)
        {
            if (dataPackage.PID > 0)
            {
                // Every cell below addresses the new row as the last index, Rows.Count - 1, which
                // holds only until the sort that follows.
                dtInvoice.Rows.Add();
                dtInvoice["col_sno", (dtInvoice.Rows.Count - 1)].Value = dtInvoice.Rows.Count;
                dtInvoice["col_pid", (dtInvoice.Rows.Count - 1)].Value = dataPackage.PID;
                dtInvoice["col_qty", (dtInvoice.Rows.Count - 1)].Value = dataPackage.Qty;
                // The display name carries quantity and unit price: Qty 2, TotalUnitPrice 5.5 and
                // PName Shirt give (2x5.5)Shirt.
                dtInvoice["col_pname", (dtInvoice.Rows.Count - 1)].Value =
                     "(" + dataPackage.Qty.ToString() + "x" + dataPackage.TotalUnitPrice + ")"
                      + dataPackage.PName;
                // GridCalculation reads this as the unit price and takes the per-unit discount off
                // it.
                dtInvoice["col_unit", (dtInvoice.Rows.Count - 1)].Value = dataPackage.TotalUnitPrice;
                dtInvoice["col_vat", (dtInvoice.Rows.Count - 1)].Value = dataPackage.Tax;
                dtInvoice["col_discount", (dtInvoice.Rows.Count - 1)].Value = dataPackage.Discount;
                dtInvoice["col_kot", (dtInvoice.Rows.Count - 1)].Value = dataPackage.KOT;
                dtInvoice["col_Data", (dtInvoice.Rows.Count - 1)].Value = dataPackage;
                // A descending sort puts the newest line at index 0, which is the row highlighted
                // below.
                dtInvoice.Sort(col_sno, System.ComponentModel.ListSortDirection.Descending);
                // All rows go back to white first so only one row stays highlighted.
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {
                    dtInvoice.Rows[i].DefaultCellStyle.BackColor = Color.White;
                }
                dtInvoice.Rows[0].DefaultCellStyle.BackColor = Color.LightBlue;
                
                // Totals are recalculated after the row is in place so they include it.
                GridCalculation();
            }
        }
        /// <summary>
        /// Rebuilds the checkout buttons in flowCheckout. With 1 it shows Continue (tag 51) and
        /// SENT TO FACTORY (tag 50). With 0 it shows one button per MODE row of TblFlatFile, tagged
        /// with that row's name2 as an int, then &lt; Back (tag 52). Any other value loads the mode
        /// list and adds SENT TO FACTORY, since each if tests its own case. Every button sends its
        /// tag to CheckOut.
        /// </summary>
        public void AddCheckoutOptions(int IsDefault)
        {
            Common.Common.ClearTiles(flowCheckout);
            if (IsDefault == 1)
            {
                Button btn = new Button()
                {
                    Left = 1,
                    Top = 1,
                    Width = 80,
                    Height = 50,
                    Text = "Continue",
                    Font = new System.Drawing.Font("Calibri", 12F, FontStyle.Bold),
                    ForeColor = System.Drawing.Color.Black,
                    FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                    BackColor = System.Drawing.Color.LightYellow,
                    Tag = "51",
                    Name = "panelname"
                };
                btn.Click += new EventHandler(CheckOut);
                flowCheckout.Controls.Add(btn);
            }
            else
            {
                // Mode names and numbers come from the data: name2 becomes the tag, so a mode row
                // with 1, 2 or 3 opens the cash, bank or credit dialog in CheckOut.
                string query = "Select name as ModeName,name2 as ModeID from TblFlatFile where type = 'MODE' and entityname = 'class'";
                using (var dt = DBSetup.GetData(query))
                {
                    flowCheckout.Controls.Clear();
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        Button btn = new Button()
                        {
                            Left = 1,
                            Top = 1,
                            Width = 80,
                            Height = 50,
                            Text = Common.Common.ConvertToString(dr["ModeName"]),
                            Font = new System.Drawing.Font("Calibri", 12F, FontStyle.Bold),
                            ForeColor = System.Drawing.Color.White,
                            FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                            BackColor = System.Drawing.Color.CornflowerBlue,
                            Tag = Common.Common.ConvertToInteger(dr["ModeID"]),
                            Name = "panelname"
                        };
                        btn.Click += new EventHandler(CheckOut);
                        flowCheckout.Controls.Add(btn);
                    }
                }
            }
            // A separate test from the one above; it picks the fixed button that follows, whatever
            // branch ran before.
            if (IsDefault == 0)
            {
                Button btn = new Button()
                {
                    Left = 1,
                    Top = 1,
                    Width = 80,
                    Height = 50,
                    Text = "< Back",
                    Font = new System.Drawing.Font("Calibri", 12F, FontStyle.Bold),
                    ForeColor = System.Drawing.Color.Black,
                    FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                    BackColor = System.Drawing.Color.LightYellow,
                    Tag = "52",
                    Name = "panelname"
                };
                btn.Click += new EventHandler(CheckOut);
                flowCheckout.Controls.Add(btn);
            } else
            {
                Button btn = new Button()
                {
                    Left = 1,
                    Top = 1,
                    Width = 80,
                    Height = 50,
                    Text = "SENT TO FACTORY",
                    Font = new System.Drawing.Font("Calibri", 12F, FontStyle.Bold),
                    ForeColor = System.Drawing.Color.White,
                    FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                    BackColor = System.Drawing.Color.CornflowerBlue,
                    Tag = "50",
                    Name = "panelname"
                };
                btn.Click += new EventHandler(CheckOut);
                flowCheckout.Controls.Add(btn);
            }
        }
        /// <summary>
        /// Routes a checkout button by the number in its Tag. 1, 2 and 3 open the cash, bank and
        /// credit dialogs with the invoice total; other values below 15, and 50, save at once; 51
        /// and 52 switch between the full and short button lists. The tests run in order, so 0,
        /// negatives and 4 to 14 all fall to the below-15 case, while 15 to 49 and values above 52
        /// do nothing. Each save passes ProgramMode.Post and SelectedTID.
        /// </summary>
        protected void CheckOut(object sender, EventArgs e)
        {
            Control clicked = (Control)sender;
            int ModeID = int.Parse(clicked.Tag.ToString());
            if (ModeID == 1)
            {
                using Shared.CheckoutCash frm = new Shared.CheckoutCash();
                // The total is read back from the text box that GridCalculation filled, not from
                // the total field.
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                // Only the dialog's OK pays; a dialog closed otherwise saves nothing.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveTransaction(ModeID,0,ProgramMode.Post,SelectedTID);
                }
            }
            else if (ModeID == 2)
            {
                using Shared.CheckoutBank frm = new Shared.CheckoutBank();
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveTransaction(ModeID, 0, ProgramMode.Post, SelectedTID);
                }
            }
            else if (ModeID == 3)
            {
                using Shared.CheckoutCredit frm = new Shared.CheckoutCredit();
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                frm.ShowDialog();
                // Credit saves only when an account was picked, and passes that account as the
                // second argument. Cash and bank save only when their dialog closes with OK.
                if (frm.SelectAccountID > 0)
                {
                    SaveTransaction(ModeID, frm.SelectAccountID, ProgramMode.Post, SelectedTID);
                }
            }
            else if (ModeID < 15)
            {
                // Modes below 15 other than 1 to 3 save directly, with no dialog and an account of
                // 0.
                SaveTransaction(ModeID, 0, ProgramMode.Post, SelectedTID);
            }
            else if (ModeID == 50)
            {
                // The SENT TO FACTORY button saves with mode 50 directly, without a payment
                // dialog.
                SaveTransaction(ModeID, 0, ProgramMode.Post, SelectedTID);
            }
            else if (ModeID == 51) //Show Full List
            {
                // Switches to the full list; the < Back button it adds sends 52 to come back.
                AddCheckoutOptions(0);
            }
            else if (ModeID == 52) //Show Default List
            {
                AddCheckoutOptions(1);
            }
        }
        #endregion
    }
}
