/*
 * Runs a touch-style point-of-sale screen. Category and product tiles are built in
 * flowProductPanel from TblCategory and TblMenu rows. A clicked product goes through a modal edit
 * dialog into the dtInvoice grid, and checkout buttons pass the chosen payment mode to
 * SaveTransaction. Every tile and checkout button carries its id in Tag, and each click handler
 * parses that Tag back to an int to decide what to do. GridCalculation recomputes the line totals
 * and summary boxes from the grid cells after the grid changes, and ResetControls returns the
 * screen to its starting state.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Properties;
using MeltaNor.Reports;

namespace MeltaNor.POSForms
{
    public partial class SalonMaster : Form
    {
        private System.Windows.Forms.FlowLayoutPanel flowCategoryPanel;
        private System.Windows.Forms.Panel SidePanel;
        private TextBox txtScan;
        private DataGridView dtInvoice;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem accountsToolStripMenuItem;
        private ToolStripMenuItem userMasterToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem editMenu;
        private ToolStripMenuItem purchaseInvoicesToolStripMenuItem;
        private ToolStripMenuItem listOfPurchaseInvoicesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem saleInvoicesToolStripMenuItem;
        private ToolStripMenuItem listOfSaleInvoicesToolStripMenuItem;
        private ToolStripMenuItem toolsMenu;
        private ToolStripMenuItem inventoryReportToolStripMenuItem;
        private ToolStripMenuItem itemWiseReportToolStripMenuItem1;
        private ToolStripMenuItem ledgersToolStripMenuItem;
        private ToolStripMenuItem profitAndLossToolStripMenuItem;
        private ToolStripMenuItem usersToolStripMenuItem;
        private ToolStripMenuItem usersManagementToolStripMenuItem;
        private Button button4;
        private ToolStripMenuItem trailBalanceToolStripMenuItem;
        private ToolStripMenuItem balanceSheetToolStripMenuItem;
        private ToolStripMenuItem createNewPurchaseToolStripMenuItem;
        private ToolStripMenuItem editPurchaseToolStripMenuItem;
        private ToolStripMenuItem deletePurchaseToolStripMenuItem;
        private ToolStripMenuItem itemWisePurchasesToolStripMenuItem;
        private ToolStripMenuItem createSaleInvoiceToolStripMenuItem;
        private ToolStripMenuItem editSaleInvoiceToolStripMenuItem;
        private ToolStripMenuItem deleteSaleInvoiceToolStripMenuItem;
        private ToolStripMenuItem itemWiseSalesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem goodsIssueNoteToolStripMenuItem;
        private ToolStripMenuItem goodsReceiveNoteToolStripMenuItem;
        private ToolStripMenuItem receivePayToolStripMenuItem;
        private ToolStripMenuItem payToSupplierToolStripMenuItem;
        private ToolStripMenuItem listOfSuppliersToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem customerPaymentsToolStripMenuItem;
        private ToolStripMenuItem listOfCustomerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem expensePaymentToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem listOfExpensesToolStripMenuItem;
        private ToolStripMenuItem itemWisePurchaseReportToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem customerOutstandingsReportToolStripMenuItem;
        private ToolStripMenuItem supplierOutstandingReportToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private Button button9;
        private ToolStripMenuItem printerSettingsToolStripMenuItem;
        private ToolStripMenuItem itemWiseProfitReportToolStripMenuItem;
        private ToolStripMenuItem saleReportToolStripMenuItem;

        /// <summary>
        /// Transaction id passed as the last argument to every SaveTransaction call in CheckOut;
        /// ResetControls sets it back to 0.
        /// </summary>
        public int SelectedTID = 0;
        public int SelectedCUSTOMERID = 0;
        public int SelectedDRIVERID = 0;
        /// <summary>
        /// Hold state for the current invoice; ResetControls clears both this and HoldStatus.
        /// </summary>
        public int HoldValue = 0;
        public string HoldStatus = "";
        public string SelectedComments = "";

        decimal total = decimal.Zero;
        decimal qty = decimal.Zero;
        decimal tax = decimal.Zero;
        decimal discount = decimal.Zero;

        decimal InLineUnit = decimal.Zero;
        decimal InLineTaxPer = decimal.Zero;
        decimal InLineTax = decimal.Zero;
        decimal InLineDiscount = decimal.Zero;
        decimal InLineQty = decimal.Zero;

        /// <summary>
        /// Floor key handed to AddTables when ResetControls rebuilds the table layout.
        /// </summary>
        string baseFloor = "";
        string SelectedFilter = "";
        /// <summary>
        /// Width used by ResetControls for panelTables and panelCounter. AddCategories and
        /// AddProducts declare a local of the same name set to 120, so tiles are sized by that
        /// local, not by this field.
        /// </summary>
        int WidthPanel = 400;
        private string query;

        int IsFound = 0;
        List<int> Ids = new List<int>();
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Rebuilds every total from the grid cells on each call, so it must run after any change
        /// to rows, quantities, prices or discounts. The per-line and running fields are zeroed
        /// first because they are class fields shared across calls and would otherwise carry the
        /// previous result forward.
        /// </summary>
        public void GridCalculation()
        {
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
                // Each line's values are read back through ConvertToDecimal by column name. The
                // names must match the Name of the grid columns declared below.
                InLineQty = Common.Common.ConvertToDecimal(dtInvoice["col_qty",i].Value);
                InLineUnit = Common.Common.ConvertToDecimal(dtInvoice["col_unit", i].Value);
                InLineTaxPer = Common.Common.ConvertToDecimal(dtInvoice["col_vat", i].Value);
                InLineDiscount = Common.Common.ConvertToDecimal(dtInvoice["col_discount", i].Value);

                // The net unit price is the unit price minus the per-unit discount. Example: unit
                // 50, discount 5, qty 2 gives a net of 45 and a line total of 90.
                InLineUnit = InLineUnit-InLineDiscount;
                // Tax is computed on the discounted line amount, 90 in the example, at the line's
                // VAT percent.
                InLineTax = Common.Common.GetVat(InLineUnit * InLineQty, InLineTaxPer);

                // col_total is overwritten here, so any value placed in it elsewhere is replaced
                // on the next recalculation.
                dtInvoice["col_total", i].Value = InLineUnit * InLineQty;

                total += Common.Common.ConvertToDecimal(dtInvoice["col_total", i].Value);
                qty += InLineQty;
                tax += InLineTax;
                // The per-unit discount counts once per unit. Qty 3 with discount 5 adds 15 to
                // the discount total.
                discount += InLineDiscount * InLineQty;

            }

            txtTotalDiscount.Text = Common.Common.ConvertToCurrencyFormat(discount);
            // Gross is shown as the invoice total minus the summed tax.
            txtTotalGross.Text = Common.Common.ConvertToCurrencyFormat(total - tax);
            txtTotalTax.Text = Common.Common.ConvertToCurrencyFormat(tax);
            txtTotalInvoice.Text = Common.Common.ConvertToCurrencyFormat(total);
            lblTotalQty.Text = Common.Common.ConvertToCurrencyFormat(qty);

            // The cancel, delete and print buttons show only when the summed quantity is above
            // zero. An empty grid, or lines whose quantities net to zero or less, hides them.
            if (qty > decimal.Zero)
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

        #region "Constructor"
        public SalonMaster()
        {
            InitializeComponent();
        }
        #endregion

        #region "Reset"
        /// <summary>
        /// Clears the current invoice and selection state, then rebuilds the tiles, the default
        /// checkout buttons and the table layout. The grid is cleared before GridCalculation so the
        /// summary boxes drop to zero and the action buttons hide.
        /// </summary>
        public void ResetControls()
        {
            // The hold-list caption is refreshed from GetInvoicesCount each time the screen is
            // reset.
            btnHoldList.Text = "View Hold Invoices (" + GetInvoicesCount().ToString() +") F7";
            SelectedTID = 0;
            SelectedComments = "";
            SelectedCUSTOMERID = 0;
            SelectedDRIVERID = 0;
            btnCustomer.Text = "CUSTOMER";
            dtInvoice.Rows.Clear();
            
            button8.Text = "Home";

            GridCalculation();
            // Parent 0 is the top level of TblCategory, so this shows the root categories.
            AddCategories(0);
            // Argument 1 gives the default pair of checkout buttons, Continue and SAVE.
            AddCheckoutOptions(1);

            // Both side panels are pinned to x = 0 with width WidthPanel (400). panelCounter takes
            // panelTables' Y and height, so the two overlap exactly.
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
            AddTables(baseFloor);
            txtScan.Focus();
        }
        #endregion

        #region "Modified Code"
        /// <summary>
        /// Returns how many categories have the given parent, or 0 when GetData returns null.
        /// GetProducts uses a count of 0 to treat a category as a leaf and show its products
        /// instead of subcategories.
        /// </summary>
        public int CountCategories(int parent)
        {
            string strQuery = "Select id,Name from TblCategory where Parent = " + parent.ToString() + " order by Name";
           

            using (DataTable dataTable = DBSetup.GetData(strQuery))
            {
                if (dataTable == null)
                {
                    return 0;
                }
                return dataTable.Rows.Count;
            }
        }


        /// <summary>
        /// Replaces the tiles in flowProductPanel with one tile per child of the given parent,
        /// sorted by name. Each tile is a 120 x 150 panel stacked as a header label (top 1, 20
        /// high), a picture (top 22, 60 high) and a name label (top 82, 40 high).
        /// </summary>
        public void AddCategories(int parent)
        {

            Common.Common.ClearTiles(flowProductPanel);
            button8.Text = "Home";
            string strQuery = "Select id,Name,Url from TblCategory where Parent = " + parent.ToString() + " order by Name";
            
          

            using (DataTable dataTable = DBSetup.GetData(strQuery))
            {
               
                int WidthPanel = 120;

                string defLogo = "";

                // The relative path is resolved against the process's current directory.
                if (File.Exists("Images/menu/logo.png"))
                {
                    defLogo = "Images/menu/logo.png";
                }
                foreach (DataRow dataRow in dataTable.Rows)
                {

                    Label lblHeader;
                    Panel masterPanel = new Panel()
                    {
                        Left = 1,
                        Top = 1,
                        Width = WidthPanel,
                        Height = 150

                    };
                    // The header label has no text; it exists to carry the category id and to act
                    // as another click target.
                    lblHeader = new Label()
                    {
                        Left = 1,
                        Top = 1,
                        Width = WidthPanel,
                        Height = 20,
                        Text = "",
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.Black,
                        FlatStyle = FlatStyle.Standard,
                        BackColor = Color.LightSteelBlue,
                        Tag = Common.Common.ConvertToInteger(dataRow["id"]),
                        Name = "panelname"
                    };
                    PictureBox pct;
                    // With no default logo and no file at the row's Url, the tile has no image.
                    // Otherwise the Url's file wins and the logo is the fallback when the Url is
                    // empty or its file was moved or deleted.
                    if (defLogo == "" && !File.Exists(Common.Common.ConvertToString(dataRow["Url"])))
                    {
                        pct = new PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = WidthPanel,
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dataRow["id"])
                        };
                    }
                    else
                    {
                        pct = new PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = WidthPanel,
                            Image = Image.FromFile(File.Exists(Common.Common.ConvertToString(dataRow["Url"])) ? Common.Common.ConvertToString(dataRow["Url"]) : defLogo),
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dataRow["id"])
                        };
                    }

                    Label lblName;
                    lblName = new Label()
                    {
                        Left = 1,
                        Top = 82,
                        Width = WidthPanel,
                        Height = 40,
                        Text = Common.Common.ConvertToString(dataRow["Name"]),
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.White,
                        FlatStyle = FlatStyle.Standard,
                        BackColor = Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToInteger(dataRow["id"]),
                        Name = "panelname"
                    };

                    // All three child controls are wired to GetProducts and tagged with the
                    // category id. The panel itself is not wired, so a click on the gap between
                    // children does nothing.
                    lblName.Click += new EventHandler(GetProducts);
                    lblHeader.Click += new EventHandler(GetProducts);
                    pct.Click += new EventHandler(GetProducts);

                    masterPanel.Controls.Add(lblHeader);
                    masterPanel.Controls.Add(pct);
                    masterPanel.Controls.Add(lblName);

                    flowProductPanel.Controls.Add(masterPanel);
                }
            }

        }


        /// <summary>
        /// Replaces the tiles with the products of one category from TblMenu. The layout matches
        /// AddCategories, but the header label shows the price and clicks go to AddProductinInvoice
        /// with the product id in Tag.
        /// </summary>
        public void AddProducts(int CategoryID)
        {
            // Changing the caption to "< Back" is the only state change here that marks the
            // product level. AddCategories sets it back to "Home".
            button8.Text = "< Back";

            Common.Common.ClearTiles(flowProductPanel);

            string strQuery = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Url ,Vat ,Stock ,Category ,IsWt ,IsMt  from TblMenu where Category = " + CategoryID.ToString();


            using (DataTable dataTable = DBSetup.GetData(strQuery))
            {

                int WidthPanel = 120;
                string defLogo = "";

                if (File.Exists("Images/menu/logo.png"))
                {
                    defLogo = "Images/menu/logo.png";
                }

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    Label lblPrice;
                    Panel masterPanel = new Panel()
                    {
                        Left = 1,
                        Top = 1,
                        Width = WidthPanel,
                        Height = 150

                    };
                    lblPrice = new Label()
                    {
                        Left = 1,
                        Top = 1,
                        Width = WidthPanel,
                        Height = 20,
                        Text = Common.Common.ConvertToCurrencyFormat(dataRow["Price"]),
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.Black,
                        FlatStyle = FlatStyle.Standard,
                        BackColor = Color.LightSteelBlue,
                        Tag = Common.Common.ConvertToInteger(dataRow["id"]),
                        Name = "panelname"
                    };
                    PictureBox pct;
                    // The image is chosen by the same rule as the category tiles: the row's Url
                    // file if it exists, otherwise the logo, otherwise no image.
                    if (defLogo == "" && !File.Exists(Common.Common.ConvertToString(dataRow["Url"])))
                    {
                        pct = new PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = WidthPanel,
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dataRow["id"])
                        };
                    }
                    else
                    {
                        pct = new PictureBox()
                        {
                            Left = 1,
                            Top = 22,
                            Width = WidthPanel,
                            Image = Image.FromFile(File.Exists(Common.Common.ConvertToString(dataRow["Url"])) ? Common.Common.ConvertToString(dataRow["Url"]) : defLogo),
                            SizeMode = PictureBoxSizeMode.StretchImage,
                            Height = 60,
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            BackColor = Color.BlanchedAlmond,
                            Tag = Common.Common.ConvertToInteger(dataRow["id"])
                        };
                    }

                    Label lblName;
                    lblName = new Label()
                    {
                        Left = 1,
                        Top = 82,
                        Width = WidthPanel,
                        Height = 40,
                        Text = Common.Common.ConvertToString(dataRow["Name"]),
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.White,
                        FlatStyle = FlatStyle.Standard,
                        BackColor = Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToInteger(dataRow["id"]),
                        Name = "panelname"
                    };

                    lblName.Click += new EventHandler(AddProductinInvoice);
                    lblPrice.Click += new EventHandler(AddProductinInvoice);
                    pct.Click += new EventHandler(AddProductinInvoice);

                    masterPanel.Controls.Add(lblPrice);
                    masterPanel.Controls.Add(pct);
                    masterPanel.Controls.Add(lblName);

                    flowProductPanel.Controls.Add(masterPanel);
                }
            }

        }

        /// <summary>
        /// Handles a click on a category tile. It first restores the default colours on every
        /// control in flowCategoryPanel, casting each one to Button, so that panel must hold only
        /// buttons or the cast throws.
        /// </summary>
        protected void GetProducts(object sender, EventArgs e)
        {
            foreach(Control ctl in flowCategoryPanel.Controls)
            {
                 Button tctl = (Button)ctl;

                tctl.BackColor = Color.Lavender;
                tctl.ForeColor = Color.Black;
            }

            Control ctl1 = (Control)sender;
            // Tag must hold an integer string; int.Parse throws on anything else, including a null
            // Tag.
            int id = int.Parse(ctl1.Tag.ToString());

            // An id of -1 jumps back to the root categories. A category with no children shows its
            // products, and any other category drills down one level.
            if (id == -1)
            {

                AddCategories(0);

            }else if (CountCategories(id) == 0)
            {
                AddProducts(id);
            } else
            {
                AddCategories(id);
            }
            
        }



        /// <summary>
        /// Opens the product edit dialog for the clicked product id and adds a line only when the
        /// dialog leaves a positive PID in its Data.
        /// </summary>
        protected void AddProductinInvoice(object sender, EventArgs e)
        {
            Control ctl1 = (Control)sender;

            int id = int.Parse(ctl1.Tag.ToString());

            // LoadDefaultInfo = 1 and KOT = 0 are the starting values handed to the dialog. The
            // package returned in frm.Data is what SelectProducts copies into the grid.
            MeltaNor.Shared.SMProductEdit.DataPackage dp = new MeltaNor.Shared.SMProductEdit.DataPackage();
            dp.PID = id;
            dp.LoadDefaultInfo = 1;
            dp.KOT = 0;


            using MeltaNor.Shared.SMProductEdit frm = new MeltaNor.Shared.SMProductEdit(dp);
            frm.ShowDialog();

            if (frm.Data.PID > 0)
            {
                SelectProducts(frm.Data);
            }

        }

        /// <summary>
        /// Appends one invoice line from a package and recalculates totals. A PID of zero or less
        /// leaves the grid untouched.
        /// </summary>
        public void SelectProducts(MeltaNor.Shared.SMProductEdit.DataPackage dataPackage)
        {



            if (dataPackage.PID > 0)
            {
                // After Rows.Add the new row is the last one, so Rows.Count - 1 indexes it.
                // col_sno gets the 1-based row count, e.g. the third line added gets 3.
                dtInvoice.Rows.Add();


                dtInvoice["col_sno", dtInvoice.Rows.Count - 1].Value = dtInvoice.Rows.Count;
                dtInvoice["col_pid", dtInvoice.Rows.Count - 1].Value = dataPackage.PID;

                dtInvoice["col_qty", dtInvoice.Rows.Count - 1].Value = dataPackage.Qty;
                // The display name carries the quantity and unit price as a prefix. Qty 2 at 45
                // for a product named Cut reads "(2x45)Cut", with each number shown by its default
                // ToString.
                dtInvoice["col_pname", dtInvoice.Rows.Count - 1].Value = "(" + dataPackage.Qty.ToString() + "x" + dataPackage.TotalUnitPrice.ToString() + ")"+ dataPackage.PName;
                dtInvoice["col_unit", dtInvoice.Rows.Count - 1].Value = dataPackage.TotalUnitPrice;
                dtInvoice["col_vat", dtInvoice.Rows.Count - 1].Value = dataPackage.Tax;
                dtInvoice["col_discount", dtInvoice.Rows.Count - 1].Value = dataPackage.Discount;
                dtInvoice["col_staff", dtInvoice.Rows.Count - 1].Value = dataPackage.StaffID;
                dtInvoice["col_kot", dtInvoice.Rows.Count - 1].Value = dataPackage.KOT;
                // The whole package object is kept in the hidden col_Data cell, so the full line
                // detail stays with the row.
                dtInvoice["col_Data", dtInvoice.Rows.Count - 1].Value = dataPackage;
                

                // Sorting by serial number descending puts the newest line at index 0. The colours
                // are set after the sort so the LightBlue highlight lands on that newest row.
                dtInvoice.Sort(col_sno, ListSortDirection.Descending);

                for (int r = 0; r < dtInvoice.Rows.Count; r++)
                {
                    dtInvoice.Rows[r].DefaultCellStyle.BackColor = Color.White;
                }

                dtInvoice.Rows[0].DefaultCellStyle.BackColor = Color.LightBlue;


                GridCalculation();
            }

        }

        /// <summary>
        /// Rebuilds flowCheckout. IsDefault 1 gives Continue (Tag 51) and SAVE (Tag 50). IsDefault
        /// 0 lists the payment modes from TblFlatFile followed by "&lt; Back" (Tag 52). Any other
        /// value lists the modes followed by SAVE.
        /// </summary>
        public void AddCheckoutOptions(int IsDefault)
        {
            flowCheckout.Controls.Clear();
            
            if (IsDefault == 1)
            {
                Button btn = new Button()
                {
                    Left = 1,
                    Top = 1,
                    Width = 80,
                    Height = 50,
                    Text = "Continue",
                    Font = new Font("Calibri", 12, FontStyle.Bold),
                    ForeColor = Color.Black,
                    FlatStyle = FlatStyle.Standard,
                    BackColor = Color.LightYellow,
                    Tag = "51",
                    Name = "panelname"
                };

                btn.Click += new EventHandler(CheckOut);
                flowCheckout.Controls.Add(btn);
            } else
            {
                // Each mode row supplies its caption from name and its id from name2. That id
                // becomes the button Tag and decides which branch CheckOut takes.
                string strQuery = "Select name as ModeName,name2 as ModeID from TblFlatFile where type = 'MODE' and entityname = 'class'";
                using (DataTable dataTable = DBSetup.GetData(strQuery))
                {

                    flowCheckout.Controls.Clear();
                    foreach (DataRow dataRow in dataTable.Rows)
                    {

                        Button btn = new Button()
                        {
                            Left = 1,
                            Top = 1,
                            Width = 80,
                            Height = 50,
                            Text = Common.Common.ConvertToString(dataRow["ModeName"]),
                            Font = new Font("Calibri", 12, FontStyle.Bold),
                            ForeColor = Color.White,
                            FlatStyle = FlatStyle.Standard,
                            BackColor = Color.CornflowerBlue,
                            Tag = Common.Common.ConvertToInteger(dataRow["ModeID"]),
                            Name = "panelname"
                        };

                        btn.Click += new EventHandler(CheckOut);

                        flowCheckout.Controls.Add(btn);

                    }


                    
                }
            }

            // This check runs after the mode list, so the Back or SAVE button always comes last in
            // the panel.
            if (IsDefault == 0)
            {
                Button btn = new Button()
                {
                    Left = 1,
                    Top = 1,
                    Width = 80,
                    Height = 50,
                    Text = "< Back",
                    Font = new Font("Calibri", 12, FontStyle.Bold),
                    ForeColor = Color.Black,
                    FlatStyle = FlatStyle.Standard,
                    BackColor = Color.LightYellow,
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
                    Text = "SAVE",
                    Font = new Font("Calibri", 12, FontStyle.Bold),
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Standard,
                    BackColor = Color.CornflowerBlue,
                    Tag = "50",
                    Name = "panelname"
                };

                btn.Click += new EventHandler(CheckOut);

                flowCheckout.Controls.Add(btn);
            }
        }

        /// <summary>
        /// Routes a checkout button by its Tag. Cash (1) and bank (2) show their dialog and then
        /// save only when it closes with OK. Credit (3) saves only when an account was picked.
        /// Any other id below 15, zero and negatives included, saves directly. 51 and 52 only
        /// switch between the two button sets.
        /// </summary>
        protected void CheckOut(object sender, EventArgs e)
        {
            // The total handed to each payment dialog is read back from txtTotalInvoice, so the
            // grid must have been recalculated before checkout. Ids of 15 and above other than 50,
            // 51 and 52 match no branch, so a mode button with such an id does nothing.
            Control ctl1 = (Control)sender;
            int ModeID = int.Parse(ctl1.Tag.ToString());

            if (ModeID == 1)
            {
                using MeltaNor.Shared.CheckoutCash frm = new MeltaNor.Shared.CheckoutCash();
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveTransaction(ModeID, 0, ProgramMode.Post, SelectedTID);
                }
            } else if (ModeID == 2)
            {
                using MeltaNor.Shared.CheckoutBank frm = new MeltaNor.Shared.CheckoutBank();
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveTransaction(ModeID, 0, ProgramMode.Post, SelectedTID);
                }
            }
            else if (ModeID == 3)
            {
                using MeltaNor.Shared.CheckoutCredit frm = new MeltaNor.Shared.CheckoutCredit();
                frm.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                // The credit dialog's result is not checked; saving depends only on whether it
                // left a positive SelectAccountID. That id is passed as the second argument to
                // SaveTransaction.
                frm.ShowDialog();

                if (frm.SelectAccountID > 0)
                {
                   

                    SaveTransaction(ModeID, frm.SelectAccountID, ProgramMode.Post, SelectedTID);
                }
            } else if (ModeID < 15)
            {
                
                SaveTransaction(ModeID, 0, ProgramMode.Post, SelectedTID);
            } else if (ModeID == 50)
            {
                // SAVE posts with 50 as the mode id and no account, the same call shape as the
                // direct modes below 15.
                SaveTransaction(ModeID, 0, ProgramMode.Post, SelectedTID);
            }else if (ModeID == 51)
            {
                
                // Continue swaps in the payment-mode buttons, and Back (52) restores the default
                // pair.
                AddCheckoutOptions(0);
            } else if (ModeID == 52)
            {
                
                AddCheckoutOptions(1);
            }


        }
        #endregion

        private TextBox txtTotalGross;
        private Label label87;
        private TextBox txtTotalTax;
        private Label label85;
        private TextBox txtTotalInvoice;
        private TextBox txtTotalDiscount;
        private Label label75;
        private Label label84;
        private System.Windows.Forms.Panel panel2;
        private Label label3;
        private Panel panel29;
        private Button btnCancel;
        private Button btnHoldList;
        private DateTimePicker dtInvoiceDate;
        private Panel panel31;
        private Label lblTotalQty;
        private Button btnCustomer;
        private FlowLayoutPanel flowCheckout;
        private PictureBox pictureBox2;
        private Button button1;
        private Label lblUserName;
        private ToolStripMenuItem sHORTCUTSToolStripMenuItem;
        private ToolStripMenuItem sCANToolStripMenuItem;
        private ToolStripMenuItem pRODUCTSToolStripMenuItem;
        private ToolStripMenuItem aCCOUNTToolStripMenuItem;
        private ToolStripMenuItem ePNSEToolStripMenuItem;
        private ToolStripMenuItem cLSONGToolStripMenuItem;
        private ToolStripMenuItem sAVEToolStripMenuItem1;
        private ToolStripMenuItem bANKOUTToolStripMenuItem;
        private ToolStripMenuItem eDITINVOICEToolStripMenuItem;
        private ToolStripMenuItem iNVOICESToolStripMenuItem;
        private ToolStripMenuItem dELETEINVOICEToolStripMenuItem;
        private ToolStripMenuItem rEFRESHToolStripMenuItem;
        private ToolStripMenuItem lOGOUTToolStripMenuItem;
        private Button button12;
        private Button btnDelete;
        private Button button14;
        private ToolStripMenuItem hRToolStripMenuItem;
        private Button button15;
        private ToolStripMenuItem myStaffToolStripMenuItem;
        private ToolStripMenuItem staffDocumentsExpiryToolStripMenuItem;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.FlowLayoutPanel flowFloors;
        private System.Windows.Forms.FlowLayoutPanel flowTables;
        private Panel panelCounter;
        private Panel panelTables;
        private Panel panel30;
        private Button btnTableTransaction;
        private Button imgTable;
        private Panel panelDelivery;
        private DataGridView dtDelivery;
        private Panel panel1;
        private Button btnDelivery;
        private PictureBox pictureBox5;
        private Button btnTable;
        private PictureBox pictureBox4;
        private Button btnCounter;
        private Panel panel3;
        private System.Windows.Forms.FlowLayoutPanel flowProductPanel;
        private TextBox txtDeliverySearch;
        private Button button3;
        private Button button5;
        private Button button6;
        private Button btnSelectedCash;
        private Button btnSelectedCancel;
        private Button button10;
        private Label lblDeliveryInfo;
        private Button imgBike;
        private System.Windows.Forms.Panel panel4;
        private Label lblAmount;
        private Button btnPrint;
        /// <summary>
        /// The invoice grid columns are read and written by the string names "col_sno", "col_qty"
        /// and so on. Their Name values must match those strings for GridCalculation and
        /// SelectProducts to find them.
        /// </summary>
        private DataGridViewTextBoxColumn col_sno;
        private DataGridViewTextBoxColumn col_pid;
        private DataGridViewTextBoxColumn col_tdid;
        private DataGridViewButtonColumn col_remove;
        private DataGridViewButtonColumn col_plus;
        private DataGridViewTextBoxColumn col_qty;
        private DataGridViewButtonColumn col_minus;
        private DataGridViewTextBoxColumn col_pname;
        private DataGridViewTextBoxColumn col_discount;
        private DataGridViewTextBoxColumn col_unit;
        private DataGridViewTextBoxColumn col_vat;
        private DataGridViewTextBoxColumn col_total;
        private DataGridViewTextBoxColumn col_kot;
        private DataGridViewTextBoxColumn col_comment;
        private DataGridViewTextBoxColumn col_staff;
        /// <summary>
        /// Holds the whole DataPackage for each line rather than a display value.
        /// </summary>
        private DataGridViewTextBoxColumn col_Data;
        private Button button2;
        private DateTimePicker dateTimePicker1;
        private Button button7;
        private Label label1;
        private DateTimePicker dtDelvieryDate;
        private DataGridViewTextBoxColumn col_delivery_tid;
        private DataGridViewButtonColumn col_delivery_select;
        private DataGridViewButtonColumn col_delivery_edit;
        private DataGridViewButtonColumn col_delivery_delete;
        private DataGridViewButtonColumn col_print;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn col_delivery_total;
        private ToolStripMenuItem supportToolStripMenuItem;
        private Button button8;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column1;
        private Button button11;
    }
}
