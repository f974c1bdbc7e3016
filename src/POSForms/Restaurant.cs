/*
 * Drives a restaurant point-of-sale screen where a touch menu of category and product tiles fills
 * an order grid, the totals are recomputed after each change, and a row of checkout buttons hands
 * the order to payment dialogs and SaveTransaction. Category tiles call GetProducts, which either
 * drills into subcategories or lists the products of a category that has no children. Product
 * tiles open RSProductEdit, and the package it returns becomes a grid row through SelectProducts.
 * GridCalculation rebuilds the totals text boxes and the accumulator fields from the grid, so code
 * that edits rows calls it afterwards. ResetControls returns the screen to an empty order and
 * clears the transaction, customer and driver ids that checkout passes on; checkout buttons are
 * told apart by integer tags, where 51 and 52 switch button sets and 50 or a payment-mode id posts
 * the order.
 */
using MaterialSkin;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Properties;
using MeltaNor.Shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaNor.POSForms
{
    public partial class Restaurant : Form
    {
        string query;
        private System.Windows.Forms.Panel SidePanel;
        private System.Windows.Forms.TextBox txtScan;
        /// <summary>
        /// The order grid: GridCalculation reads col_qty, col_unit, col_vat and col_discount from
        /// every row and writes col_total back, and col_Data holds the RSProductEdit package each
        /// row was built from.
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
        private System.Windows.Forms.ToolStripMenuItem itemWisePurchasesToolStripMenuItem;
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
        private System.Windows.Forms.Button btnSelectedBank;
        private System.Windows.Forms.Button btnSelectedCancel;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.Label lblDeliveryInfo;
        private System.Windows.Forms.Button imgBike;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblAmount;
        private System.Windows.Forms.Button btnPrint;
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
        private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem materailMasterToolStripMenuItem;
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
        private System.Windows.Forms.DataGridViewTextBoxColumn col_total;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_kot;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_comment;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_staff;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Data;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button8;
        /// <summary>
        /// Pixels left free on the right when ResetControls stretches panelTables and panelCounter,
        /// so a 1280-pixel-wide form gives them a width of 880. AddCheckoutOptions declares a local
        /// PanelWidth of 80 that hides this field inside that method.
        /// </summary>
        int PanelWidth = 400;
        /// <summary>
        /// Id of the transaction being worked on, where 0 means a new order. GridCalculation shows
        /// Delete and Print only when it is above 0, and CheckOut passes it to SaveTransaction.
        /// </summary>
        public int SelectedTID = 0;
        /// <summary>
        /// Customer and driver ids for the current order; ResetControls sets both back to 0.
        /// </summary>
        public int SelectedCUSTOMERID = 0;
        public int SelectedDRIVERID = 0;
        /// <summary>
        /// Hold state of the current order, cleared to 0 and an empty string by ResetControls.
        /// </summary>
        public int HoldValue = 0;
        public string HoldStatus = "";
        public string SelectedComments = "";
        /// <summary>
        /// Order totals that GridCalculation sets to zero and sums again on every call, so they
        /// always reflect the grid as of the last call rather than piling up.
        /// </summary>
        decimal total = 0;
        decimal qty = 0;
        decimal tax = 0;
        decimal discount = 0;
        /// <summary>
        /// Per-row working values that GridCalculation overwrites for each row; after its loop they
        /// hold the last row's figures, or zero when the grid is empty.
        /// </summary>
        decimal InLineUnit = 0;
        decimal InLineTaxPer = 0;
        decimal InLineTax = 0;
        decimal InLineDiscount = 0;
        decimal InLineQty = 0;
        /// <summary>
        /// Floor passed to AddTables each time ResetControls runs.
        /// </summary>
        string baseFloor = "";
        string SelectedFilter = "";
        int IsFound = 0;
        List<int> Ids = new List<int>();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds only the designer controls; the tiles, checkout buttons and totals are filled in
        /// when ResetControls runs.
        /// </summary>
        public Restaurant()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Recomputes every total from the rows currently in the grid, so it can be called after
        /// any add, edit or clear without tracking what changed. It also writes each row's
        /// col_total and sets the Cancel, Delete and Print buttons from the grid state.
        /// </summary>
        public void GridCalculation()
        {
            // Starting from zero each call is what lets the method be called repeatedly; without
            // these resets each call would add the whole grid on top of the previous totals.
            total = 0;
            qty = 0;
            tax = 0;
            discount = 0;
            InLineUnit = 0;
            InLineTaxPer = 0;
            InLineTax = 0;
            InLineDiscount = 0;
            InLineQty = 0;


            // An empty grid skips the loop and leaves every total at 0, which is how ResetControls
            // shows a blank order.
            for (int i = 0; i < dtInvoice.RowCount; i++)
            {
                InLineQty = Common.Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                InLineUnit = Common.Common.ConvertToDecimal(dtInvoice["col_unit", i].Value);
                InLineTaxPer = Common.Common.ConvertToDecimal(dtInvoice["col_vat", i].Value);
                InLineDiscount = Common.Common.ConvertToDecimal(dtInvoice["col_discount", i].Value);
                // The discount is per unit and comes off the unit price before the line is
                // totalled. Example: qty 2, unit 10, discount 1 gives a net unit of 9 and a
                // col_total of 18, and the line's tax is whatever Common.GetVat returns for 18 at
                // the row's col_vat rate.
                InLineUnit = InLineUnit - InLineDiscount;
                InLineTax = Common.Common.GetVat(InLineUnit * InLineQty, InLineTaxPer);
                // The line total is written into the grid first and then read back for the sum, so
                // the order total always equals the sum of what the rows display.
                dtInvoice["col_total", i].Value = InLineUnit * InLineQty;
                total += Common.Common.ConvertToDecimal(dtInvoice["col_total", i].Value);
                qty += InLineQty;
                tax += InLineTax;
                // The discount counts once per unit, so the example row above adds 2 to the order
                // discount.
                discount += InLineDiscount * InLineQty;
            }

            // All five figures are shown through ConvertToCurrencyFormat, including the item count
            // in lblTotalQty.
            txtTotalDiscount.Text = Common.Common.ConvertToCurrencyFormat(discount);
            // Line totals are treated as tax-inclusive: the invoice total is the plain sum of
            // col_total, and gross is that sum minus the summed tax, so the example row gives a
            // total of 18 and a gross of 18 less its tax.
            txtTotalGross.Text = Common.Common.ConvertToCurrencyFormat(total - tax);
            txtTotalTax.Text = Common.Common.ConvertToCurrencyFormat(tax);
            txtTotalInvoice.Text = Common.Common.ConvertToCurrencyFormat(total);
            lblTotalQty.Text = Common.Common.ConvertToCurrencyFormat(qty);
            // Cancel becomes visible on every recompute, even for an empty grid; ResetControls
            // hides it again after its own call, so that order of steps matters there.
            btnCancel.Visible = true;

            // Delete and Print apply to an existing transaction, so they follow SelectedTID and
            // disappear for a new order whose id is 0.
            if (SelectedTID > 0)
            {
                btnDelete.Visible = true;
                btnPrint.Visible = true;
            }
            else
            {
                btnDelete.Visible = false;
                btnPrint.Visible = false;
            }
        }
        /// <summary>
        /// Puts the screen back to a new, empty order: it clears the ids and hold state, empties
        /// the grid, rebuilds the root category tiles and default checkout buttons, resizes the
        /// counter and table panels, reloads the tables for baseFloor, and finally gives focus to
        /// the scan box.
        /// </summary>
        public void ResetControls()
        {
            // The button caption shows the count returned by GetInvoicesCount, so a count of 3
            // reads "HOLD INVOICE (3) F7".
            btnHoldList.Text = "HOLD INVOICE (" + GetInvoicesCount().ToString() + ") F7";
            // The ids must be cleared before GridCalculation runs below, because that call hides
            // Delete and Print only when SelectedTID is 0.
            SelectedTID = 0;
            SelectedComments = "";
            SelectedCUSTOMERID = 0;
            SelectedDRIVERID = 0;
            btnCustomer.Text = "CUSTOMER";

            // Clearing the rows and then recalculating sets every totals box to zero.
            dtInvoice.Rows.Clear();
            GridCalculation();
            // Root categories are those with Parent 0.
            AddCategories(0);
            // An argument of 1 selects the default CONTINUE and SAVE / HOLD pair.
            AddCheckoutOptions(1);
            AddCategories(0);

            // Both panels start at x 0, take their y and height from panelTables, and fill the
            // form width minus PanelWidth.
            panelTables.SetBounds(0, panelTables.Location.Y, this.Width - PanelWidth, panelTables.Height);
            panelCounter.SetBounds(0, panelTables.Location.Y, this.Width - PanelWidth, panelTables.Height);
            panelTables.Visible = false;
            // This comes after the GridCalculation call above, which had just made Cancel visible.
            btnCancel.Visible = false;
            imgTable.Visible = false;
            imgBike.Visible = false;
            btnTableTransaction.Visible = false;
            btnTableTransaction.Text = "";
            HoldStatus = "";
            HoldValue = 0;

            // The table layout is rebuilt for the stored floor, and focus goes back to the scan
            // box so the next scan lands there.
            AddTables(baseFloor);
            txtScan.Focus();
        }
        /// <summary>
        /// Returns how many categories have the given id as their Parent, counting a null table as
        /// 0. GetProducts uses a result of 0 to decide that a category holds products instead of
        /// subcategories.
        /// </summary>
        public int CountCategories(int parent)
        {
            string query = "Select id,Name from TblCategory where Parent = " + parent + " order by Name";
            using (DataTable dt = DBSetup.GetData(query))
            {
                if (dt == null)
                {
                    return 0;
                }
                return dt.Rows.Count;
            }
        }
        /// <summary>
        /// Replaces the tiles in flowProductPanel with one tile per child category of the given
        /// parent, sorted by name. Every tile sends clicks to GetProducts with the category id in
        /// Tag, so clicking a tile moves one level down the category tree or into its products.
        /// </summary>
        public void AddCategories(int parent)
        {
            // The panel is cleared first, so a call replaces the current tiles instead of adding
            // to them.
            Common.Common.ClearTiles(flowProductPanel);
            // button7 reads Home while categories are listed and "< Back" while products are
            // listed.
            button7.Text = "Home";
            string query = "Select id,Name,Url from TblCategory where Parent = " + parent + " order by Name";
            using (DataTable table = DBSetup.GetData(query))
            {
                // Each tile is 120 pixels wide and 150 tall: a band from 1 to 21, a picture from
                // 22 to 82, and the name from 82 to 122.
                int ItemPerRow = 120;
                string logo = "";

                // The logo is looked up by a relative path, so it is found relative to the working
                // directory, and it serves as the fallback picture.
                if (System.IO.File.Exists("Images/menu/logo.png"))
                {
                    logo = "Images/menu/logo.png";
                }

                foreach (DataRow dr in table.Rows)
                {
                    System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel
                    {
                        Left = 1,
                        Top = 1,
                        Width = ItemPerRow,
                        Height = 150
                    };
                    // The top band is blank for category tiles; AddProducts puts the price there.
                    Label lblName1 = new Label
                    {
                        Left = 1,
                        Top = 1,
                        Width = ItemPerRow,
                        Height = 20,
                        Text = "",
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.Black,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = Color.LightSteelBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname",
                    };
                    System.Windows.Forms.PictureBox btn;

                    // No image is loaded only when there is neither a logo file nor a file at the
                    // row's Url. Otherwise the Url's file is used, with the logo as the fallback
                    // when the Url is empty or its file was moved or deleted.
                    if (logo == "" && !System.IO.File.Exists(Common.Common.ConvertToString(dr["Url"])))
                    {
                        btn = new System.Windows.Forms.PictureBox
                        {
                            Left = 1,
                            Top = 22,
                            Width = ItemPerRow,
                            SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"]),
                        };
                    }
                    else
                    {
                        btn = new System.Windows.Forms.PictureBox
                        {
                            Left = 1,
                            Top = 22,
                            Width = ItemPerRow,
                            Image = System.Drawing.Bitmap.FromFile(System.IO.File.Exists(Common.Common.ConvertToString(dr["Url"])) ? Common.Common.ConvertToString(dr["Url"]) : logo),
                            SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"]),
                        };
                    }

                    Label lblName = new Label
                    {
                        Left = 1,
                        Top = 82,
                        Width = ItemPerRow,
                        Height = 40,
                        Text = Common.Common.ConvertToString(dr["Name"]),
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.White,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname",
                    };
                    // The label, picture and name all carry the category id in Tag and share one
                    // handler, so clicking any of them has the same effect.
                    lblName.Click += new EventHandler(GetProducts);
                    lblName1.Click += new EventHandler(GetProducts);
                    btn.Click += new EventHandler(GetProducts);
                    panel.Controls.Add(lblName1);
                    panel.Controls.Add(btn);
                    panel.Controls.Add(lblName);
                    flowProductPanel.Controls.Add(panel);
                }
            }
        }
        /// <summary>
        /// Replaces the tiles in flowProductPanel with one tile per TblMenu row in the given
        /// category, using the same layout and image rule as AddCategories. The top band shows the
        /// formatted price, and clicks go to AddProductinInvoice with the product id in Tag.
        /// </summary>
        public void AddProducts(int CategoryID)
        {
            Common.Common.ClearTiles(flowProductPanel);
            button7.Text = "< Back";

            // The query has no ORDER BY, so tiles appear in whatever order the database returns.
            string query = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Url ,Vat ,Stock ,Category ,IsWt ,IsMt  from TblMenu where Category = " + CategoryID + "";
            using (DataTable table = DBSetup.GetData(query))
            {
                int ItemPerRow = 120;
                string logo = "";
                if (System.IO.File.Exists("Images/menu/logo.png"))
                {
                    logo = "Images/menu/logo.png";
                }

                foreach (DataRow dr in table.Rows)
                {
                    System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel
                    {
                        Left = 1,
                        Top = 1,
                        Width = ItemPerRow,
                        Height = 150
                    };
                    // For products the top band carries the price, formatted by
                    // ConvertToCurrencyFormat.
                    Label lblName1 = new Label
                    {
                        Left = 1,
                        Top = 1,
                        Width = ItemPerRow,
                        Height = 20,
                        Text = Common.Common.ConvertToCurrencyFormat(dr["Price"]),
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.Black,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = Color.LightSteelBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname",
                    };
                    System.Windows.Forms.PictureBox btn;
                    // Same rule as for category tiles: no picture only when there is neither a
                    // logo file nor a file at the row's Url.
                    if (logo == "" && !System.IO.File.Exists(Common.Common.ConvertToString(dr["Url"])))
                    {
                        btn = new System.Windows.Forms.PictureBox
                        {
                            Left = 1,
                            Top = 22,
                            Width = ItemPerRow,
                            SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"]),
                        };
                    }
                    else
                    {
                        btn = new System.Windows.Forms.PictureBox
                        {
                            Left = 1,
                            Top = 22,
                            Width = ItemPerRow,
                            Image = System.Drawing.Bitmap.FromFile(System.IO.File.Exists(Common.Common.ConvertToString(dr["Url"])) ? Common.Common.ConvertToString(dr["Url"]) : logo),
                            SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dr["id"]),
                        };
                    }


                    Label lblName = new Label
                    {
                        Left = 1,
                        Top = 82,
                        Width = ItemPerRow,
                        Height = 40,
                        Text = Common.Common.ConvertToString(dr["Name"]),
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.White,
                        FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                        BackColor = Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToInteger(dr["id"]),
                        Name = "panelname",
                    };
                    // Clicking any part of a product tile opens the product editor for that id.
                    lblName.Click += new EventHandler(AddProductinInvoice);
                    lblName1.Click += new EventHandler(AddProductinInvoice);
                    btn.Click += new EventHandler(AddProductinInvoice);
                    panel.Controls.Add(lblName1);
                    panel.Controls.Add(btn);
                    panel.Controls.Add(lblName);
                    flowProductPanel.Controls.Add(panel);
                }
            }
        }
        /// <summary>
        /// Click handler for category tiles. A Tag of -1 returns to the root categories; otherwise
        /// a category with child categories shows those children and one without children shows its
        /// products.
        /// </summary>
        protected void GetProducts(object sender, EventArgs e)
        {
            // Every control in flowCategoryPanel is cast to Button, so that panel is expected to
            // hold only Buttons; each one gets its default colours back.
            foreach (Control b in flowCategoryPanel.Controls)
            {
                Button button = (Button)b;
                button.BackColor = Color.Lavender;
                button.ForeColor = Color.Black;
            }


            Control senderControl = (Control)sender;
            // AddCategories stores the id as an int, and the handler reads it back by parsing its
            // string form.
            int CategoryID = int.Parse(senderControl.Tag.ToString());

            if (CategoryID == -1)
            {
                AddCategories(0);

            }
            else
            {
                // Example: clicking category 5 with no children lists its products through
                // AddProducts; if two categories have Parent 5, those two are shown instead.
                if (CountCategories(CategoryID) == 0)
                {
                    AddProducts(CategoryID);
                }
                else
                {
                    AddCategories(CategoryID);
                }
            }
        }
        /// <summary>
        /// Click handler for product tiles. It opens RSProductEdit for the clicked product and adds
        /// a grid row only when the editor returns a product and has not marked it deleted.
        /// </summary>
        protected void AddProductinInvoice(object sender, EventArgs e)
        {

            Control senderControl = (Control)sender;
            int PID = int.Parse(senderControl.Tag.ToString());

            MeltaNor.Shared.RSProductEdit.DataPackage dp = new MeltaNor.Shared.RSProductEdit.DataPackage();
            dp.PID = PID;
            // The editor gets the product id with LoadDefaultInfo set to 1 and KOT set to 0.
            dp.LoadDefaultInfo = 1;
            dp.KOT = 0;
            using MeltaNor.Shared.RSProductEdit frm = new MeltaNor.Shared.RSProductEdit(dp);
            // The dialog is modal, so its Data and IsDeletes are read only after it closes, and
            // the using declaration disposes it when this method returns.
            frm.ShowDialog();


            // If the returned PID is 0 or less, or IsDeletes is not 0, the grid is left as it was.
            if (frm.Data.PID > 0 && frm.IsDeletes == 0)
            {
                SelectProducts(frm.Data);
            }
        }
        /// <summary>
        /// Appends one row built from the editor's package, sorts the grid so the newest row is on
        /// top and highlighted, and recomputes the totals. A package whose PID is 0 or less adds
        /// nothing.
        /// </summary>
        public void SelectProducts(MeltaNor.Shared.RSProductEdit.DataPackage dataPackage)
        {
            if (dataPackage.PID > 0)
            {


                // The new row takes the last index, and col_sno is set to the row count after
                // adding, so the nth row added gets the number n.
                dtInvoice.Rows.Add();
                dtInvoice["col_sno", dtInvoice.Rows.Count - 1].Value = dtInvoice.Rows.Count;
                dtInvoice["col_pid", dtInvoice.Rows.Count - 1].Value = dataPackage.PID;

                dtInvoice["col_qty", dtInvoice.Rows.Count - 1].Value = dataPackage.Qty;
                // The shown name includes qty and unit price, so 2 at 10 of a product named Burger
                // reads "(2x10)Burger".
                dtInvoice["col_pname", dtInvoice.Rows.Count - 1].Value = "(" + dataPackage.Qty + "x" + dataPackage.TotalUnitPrice + ")" + dataPackage.PName;
                dtInvoice["col_unit", dtInvoice.Rows.Count - 1].Value = dataPackage.TotalUnitPrice;
                dtInvoice["col_vat", dtInvoice.Rows.Count - 1].Value = dataPackage.Tax;
                dtInvoice["col_discount", dtInvoice.Rows.Count - 1].Value = dataPackage.Discount;
                dtInvoice["col_kot", dtInvoice.Rows.Count - 1].Value = dataPackage.KOT;
                // The whole package object is stored in the hidden col_Data cell alongside the
                // split-out values.
                dtInvoice["col_Data", dtInvoice.Rows.Count - 1].Value = dataPackage;


                // Sorting by col_sno descending puts the highest number, the row just added, at
                // index 0, which is the row highlighted below.
                dtInvoice.Sort(col_sno, System.ComponentModel.ListSortDirection.Descending);

                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {
                    // Every row is reset to white first, so only the newest row keeps the
                    // highlight.
                    dtInvoice.Rows[i].DefaultCellStyle.BackColor = Color.White;
                }

                dtInvoice.Rows[0].DefaultCellStyle.BackColor = Color.LightBlue;

                // Totals are recomputed after each added row.
                GridCalculation();
            }
        }
        /// <summary>
        /// Rebuilds the checkout buttons. With 1 it shows CONTINUE (tag 51) and SAVE / HOLD (tag
        /// 50); with 0 it shows one button per payment mode plus "&lt; Back" (tag 52). Any other
        /// value shows the payment modes followed by SAVE / HOLD. Every button sends its click to
        /// CheckOut.
        /// </summary>
        public void AddCheckoutOptions(int IsDefault)
        {
            flowCheckout.Controls.Clear();
            Button btn;

            // Local button width of 80 that hides the PanelWidth field inside this method.
            int PanelWidth = 80;
            if (IsDefault == 1)
            {
                // CONTINUE is wider (130) and tagged 51, which CheckOut answers by showing the
                // payment modes.
                btn = new Button
                {
                    Left = 1,
                    Top = 1,
                    Width = 130,
                    Height = 50,
                    Text = "CONTINUE",
                    Font = new Font("Calibri", 15, FontStyle.Bold),
                    ForeColor = Color.White,
                    FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                    BackColor = Color.RoyalBlue,
                    BackgroundImage = MeltaNor.Properties.Resources.btn,
                    BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch,
                    Tag = "51",
                    Name = "panelname",
                };
                btn.Click += new EventHandler(CheckOut);
                flowCheckout.Controls.Add(btn);
            }
            else
            {
                // Payment modes come from TblFlatFile rows of type MODE for entity class; name
                // becomes the caption and name2, converted to an integer, becomes the Tag that
                // CheckOut acts on.
                string query = "Select name as ModeName,name2 as ModeID from TblFlatFile where type = 'MODE' and entityname = 'class'";
                using (DataTable dtm = DBSetup.GetData(query))
                {
                    flowCheckout.Controls.Clear();
                    foreach (DataRow dr in dtm.Rows)
                    {
                        btn = new Button
                        {
                            Left = 1,
                            Top = 1,
                            Width = PanelWidth,
                            Height = 50,
                            Text = Common.Common.ConvertToString(dr["ModeName"]),
                            Font = new Font("Calibri", 12, FontStyle.Bold),
                            ForeColor = Color.White,
                            FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                            BackColor = Color.CornflowerBlue,
                            Tag = Common.Common.ConvertToInteger(dr["ModeID"]),
                            Name = "panelname",
                        };
                        btn.Click += new EventHandler(CheckOut);
                        flowCheckout.Controls.Add(btn);
                    }
                }
            }

            // The mode list gets a Back button tagged 52; otherwise a SAVE / HOLD button tagged 50
            // is added.
            if (IsDefault == 0)
            {
                btn = new Button
                {
                    Left = 1,
                    Top = 1,
                    Width = PanelWidth,
                    Height = 50,
                    Text = "< Back",
                    Font = new Font("Calibri", 12, FontStyle.Bold),
                    ForeColor = Color.Black,
                    FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                    BackColor = Color.LightYellow,
                    Tag = "52",
                    Name = "panelname",
                };
                btn.Click += new EventHandler(CheckOut);
                flowCheckout.Controls.Add(btn);
            }
            else
            {

                btn = new Button
                {
                    Left = 1,
                    Top = 1,
                    Width = PanelWidth,
                    Height = 50,
                    Text = "SAVE / HOLD",
                    Font = new Font("Calibri", 12, FontStyle.Bold),
                    ForeColor = Color.White,
                    FlatStyle = System.Windows.Forms.FlatStyle.Standard,
                    BackColor = Color.LightSalmon,
                    Tag = "50",
                    Name = "panelname",
                };
                btn.Click += new EventHandler(CheckOut);
                flowCheckout.Controls.Add(btn);

            }
        }
        /// <summary>
        /// Click handler for every checkout button, choosing the action from the integer in its
        /// Tag. Ids 1, 2 and 3 open cash, bank and credit dialogs before posting, other ids below
        /// 15 and id 50 post directly, and 51 and 52 only swap the button set. Posting always goes
        /// through SaveTransaction with ProgramMode.Post and the current SelectedTID.
        /// </summary>
        protected void CheckOut(object sender, EventArgs e)
        {

            Control senderControl = (Control)sender;
            // Tags are strings for the fixed buttons and integers for payment modes; parsing their
            // text treats both alike.
            int ID = int.Parse(senderControl.Tag.ToString());


            // Cash: the dialog receives the invoice total, and the order is posted with account 0
            // only when it returns OK.
            if (ID == 1)
            {
                using CheckoutCash frm = new CheckoutCash();
                // The total is read back from the formatted text box, not from the total field.
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                // A cash or bank dialog closed without OK leaves the order open, as the credit
                // one does.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveTransaction(ID, 0, ProgramMode.Post, SelectedTID);
                }
            }
            else if (ID == 2)
            {
                using CheckoutBank frm = new CheckoutBank();
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveTransaction(ID, 0, ProgramMode.Post, SelectedTID);
                }
            }
            else if (ID == 3)
            {
                using CheckoutCredit frm = new CheckoutCredit();
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                frm.ShowDialog();

                if (frm.SelectAccountID > 0)
                {
                    SaveTransaction(ID, frm.SelectAccountID, ProgramMode.Post, SelectedTID);
                }
            }
            else if (ID < 15)
            {
                SaveTransaction(ID, 0, ProgramMode.Post, SelectedTID);
            }
            else if (ID == 50)
            {
                SaveTransaction(ID, 0, ProgramMode.Post, SelectedTID);
            }

            else if (ID == 51)
            {
                AddCheckoutOptions(0);
            }

            else if (ID == 52)
            {
                AddCheckoutOptions(1);
            }
        }
    }
}
