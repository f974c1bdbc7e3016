/*
 * A first-run setup window collects business details, tax settings and printer choices, then
 * rebuilds the settings and user tables and seeds sample data for one business type. The
 * constructor keeps the business type string. Load pre-fills the fields from TblSettings and lists
 * installed printers through a WMI query. The NEXT handler asks for a password, writes everything
 * through DBSetup, loads the new ADMIN row into the static Common.Common session fields, hides
 * this form and opens the main window for the type. Closing the form ends the whole process, so
 * the NEXT path hides it instead.
 */
using MaterialSkin.Controls;
using MeltaNor.Common;
using MeltaNor.POSForms;
using MeltaNor.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace MeltaNor.Setup
{
    /// <summary>
    /// The form is built in code by InitializeComponent. All database work goes through the static
    /// DBSetup helper as plain SQL strings.
    /// </summary>
    public class StartUp : Form
    {
        /// <summary>
        /// The business type chosen before this form opens. It is compared against the exact
        /// strings RETAIL, FNB, TAILOR, LAUNDRY and SALON, and is stored unchanged as the BTYPE
        /// setting. Any other value still writes the settings and users. It seeds nothing, though,
        /// and after the form hides no main window opens.
        /// </summary>
        private string BType = "";
        public StartUp(string _BType)
        {
            BType = _BType;
            InitializeComponent();
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a single-quoted SQL literal, and
        /// turns null into an empty string. For example, O'NEIL becomes O''NEIL.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Calls DBSetup.CreateConnection and shows "File Already Created" when it returns false. A
        /// true result shows nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!DBSetup.CreateConnection())
            {
                MessageBox.Show("File Already Created");
            }
        }

        private void button2_Click(object sender, EventArgs e)

        {
        }

        /// <summary>
        /// Ticking "Add Later" blanks the TRN, forces the tax rate to 0 and locks both fields.
        /// Unticking only unlocks them and does not bring back the earlier values.
        /// </summary>
        private void chkLater_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLater.Checked)
            {
                txtTrn.Text = "";
                txtTaxPercentage.Text = "0";
                txtTrn.Enabled = false;
                txtTaxPercentage.Enabled = false;
            }
            else
            {
                txtTrn.Enabled = true;
                txtTaxPercentage.Enabled = true;
            }
        }

        /// <summary>
        /// The order matters here. Password check and validation come first, then settings, then
        /// users, then seed data, then the session and the main window. Cancelling the password
        /// dialog returns before anything is written. The dialog's pass value becomes the ADMIN
        /// password.
        /// </summary>
        private void materialRaisedButton1_Click(object sender, EventArgs e)
        {
            using SetupPassword p = new SetupPassword();
            if (p.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Only an empty business name is rejected. Whitespace and all other fields pass
            // through.
            if (txtBusiness.Text == "")
            {
                MessageBox.Show("Please Enter Business Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Normalises the tax text by round-tripping it through decimal.Parse under the current
            // culture, so " 5 " becomes "5". Text that does not parse becomes an empty string and
            // is then handed to ConvertToDecimal below.
            try
            {
                txtTaxPercentage.Text = decimal.Parse(txtTaxPercentage.Text) + "";
            }
            catch (Exception)
            {
                txtTaxPercentage.Text = "";
            }

            // Each known key is deleted before its insert below, so running setup again does not
            // leave two rows with the same ID. K2PRINTER through K5PRINTER are removed here and
            // never written back, so after this step those keys are absent.
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'BusinessName' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'Address' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'Phone' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'TRN' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'DDE' ");                        
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'TAXPERCENTAGE' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'BTYPE' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'TAXTTYPE' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'PRINTER' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'K1PRINTER' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'K2PRINTER' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'K3PRINTER' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'K4PRINTER' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'K5PRINTER' ");
            DBSetup.ExecuteNonQuery("delete from TblSettings where ID = 'VERSION' ");
            // Empties the whole user table. Only the ADMIN and CASHIER rows inserted below exist
            // afterwards.
            DBSetup.ExecuteNonQuery("delete from TblUsers");            

            // Business name, address, phone and TRN are stored in upper case and passed through
            // SqlText.
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('BusinessName','" + SqlText(txtBusiness.Text.ToUpper()) + "')");
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('Address','" + SqlText(txtAddress.Text.ToUpper()) + "')");
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('Phone','" + SqlText(txtPhone.Text.ToUpper()) + "')");
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('TRN','" + SqlText(txtTrn.Text.ToUpper()) + "')");
            // This value is Common.Common.Encrypt applied to GetTodayDate(1) joined with the
            // business name as typed. Unlike the BusinessName row, this name is not upper-cased.
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('DDE','" + Common.Common.Encrypt(Common.Common.GetTodayDate(1) + txtBusiness.Text) + "')");            
            // Stores the rate after ConvertToDecimal. The same conversion feeds
            // LoggedInTaxPercentage further down, so the stored value and the session value agree.
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('TAXPERCENTAGE','" + Common.Common.ConvertToDecimal(txtTaxPercentage.Text) + "')");
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('BTYPE','" + BType + "')");
            // Stores 1 when "Tax Within Price" is ticked and 0 otherwise. The same rule sets
            // LoggedInTaxType below.
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('TAXTTYPE','" + ((chkVatType.Checked)? 1:0) + "')");
            // Printer names come from the combo text. When picked from the list they are the
            // lower-cased names added on Load. The combos accept typed text too, so any typed name
            // is stored as written.
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('PRINTER','" + SqlText(cmbPrinter.Text) + "')");
            // Only the first KOT printer key is written, taken from the cmdKOT combo.
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('K1PRINTER','" + SqlText(cmdKOT.Text) + "')");
            DBSetup.ExecuteNonQuery("insert into TblSettings (ID,VALUE) values ('VERSION','" + Common.Common.Version + "')");
            // ADMIN gets Role 1, BankAccountID 3 and CashAccountID 2. CASHIER gets Role 0 with the
            // fixed password 123. The ADMIN row is read back after seeding to fill the session
            // account fields.
            DBSetup.ExecuteNonQuery("insert into TblUsers (TName,TPass,TRights,Role,BankAccountID,CashAccountID) values ('ADMIN','" + SqlText(p.pass) + "','',1,3,2)");
            DBSetup.ExecuteNonQuery("insert into TblUsers (TName,TPass,TRights,Role,BankAccountID,CashAccountID) values ('CASHIER','123','',0,3,1)");

            // Each branch below seeds the categories, items and add-ons for one business type.
            // RETAIL also hides the KOT printer controls, and every other branch shows them.
            if (BType == "RETAIL")
            {
                lblKot.Visible = false;
                cmdKOT.Visible = false;

                // The product rows below use Category values 1 to 3 in the same order as these
                // inserts. Keep the two lists in step when editing.
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('HOUSEHOLD','HOUSEHOLD',0)");
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('SCALE','SCALE',0)");
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('GENERAL','GENERAL',0)");

                // RETAIL items go to TblProducts, while every other type writes to TblMenu. The KG
                // vegetable row is the only one with IsWt set to 1.
                DBSetup.ExecuteNonQuery("insert into TblProducts (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('C1','Cash Sale','البيع النقدي','PCS','Cash Sale','Cash Sale',1,1,5,0,3,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblProducts (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('101','WOOD TABLE 3X4','','PCS','White','White',25,18,5,100,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblProducts (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('9900001','Vegetable','نباتي','KG','Vegetable','Vegetable',25,18,0,20,2,1,0)");
            }
            else if (BType == "FNB")
            {
                lblKot.Visible = true;
                cmdKOT.Visible = true;

                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('RICE','RICE',0)");
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('SALAD','SALAD',0)");
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('JUICE','JUICE',0)");

                // For FNB the Desc column holds pipe-separated entries, each a label and a number
                // split by a comma, such as S,10|M,15.
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('101','CHICKEN RICE','البيع النقدي','PCS','S,10|M,15|L,20|XL,25|XXL,30','Cash Sale',1,1,5,0,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('102','EGG FRIED RICE','مارلبورو وايت','PCS','S,10|M,15|L,20|XL,25|XXL,30','White',25,18,5,100,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('103','VEGETABLE FRIED RICE','نباتي','KG','S,10|M,15|L,20|XL,25|XXL,30','Vegetable',25,18,0,20,1,1,0)");

                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('201','CEASAR SALAD','البيع النقدي','PCS','S,10|M,15|L,20|XL,25|XXL,30','Cash Sale',1,1,5,0,2,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('202','RUSSIAN SALAD','مارلبورو وايت','PCS','S,10|M,15|L,20|XL,25|XXL,30','White',25,18,5,100,2,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('203','EGG SALAD','نباتي','KG','S,10|M,15|L,20|XL,25|XXL,30','Vegetable',25,18,0,20,2,1,0)");

                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('301','APPLE JUICE','البيع النقدي','PCS','S,10|M,15|L,20|XL,25|XXL,30','Cash Sale',1,1,5,0,3,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('302','BEETROOR JUICE','مارلبورو وايت','PCS','S,10|M,15|L,20|XL,25|XXL,30','White',25,18,5,100,3,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('303','MANGO JUICE','نباتي','KG','S,10|M,15|L,20|XL,25|XXL,30','Vegetable',25,18,0,20,3,1,0)");


                // Add-ons carry ProductId and CategoryID columns. The first two rows have 0 in
                // both, the next two set ProductId 1, and the last two set CategoryID 1.
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('EXTRA SPICY',20,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('EXRTA CHEESE',40,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('EXTRA RICE',50,1,0)");
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('EXRTA PICKLE',36,1,0)");
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('SCHEZWEAN SUASE',37,0,1)");
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('EXRTA COLD',20,0,1)");
            }

            else if (BType == "TAILOR")
            {
                lblKot.Visible = true;
                cmdKOT.Visible = true;

                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('STICHING','STICHING',0)");
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('MATERIAL','MATERIAL',0)");

                // Tailoring entries in Desc have three comma parts, for example LENGTH,0,10. The
                // MATERIAL items below use bare numbers in Desc and set IsMt to 1.
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('101','ARABI','البيع النقدي','PCS','LENGTH,0,10|FOLDING,0,10|SHOULDER,0,10|SLEEVE,0,10|HAND TOP,0,10','Cash Sale',1,1,5,0,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('102','KUWAITI','البيع النقدي','PCS','LENGTH,0,10|FOLDING,0,10|SHOULDER,0,10|SLEEVE,0,10|HAND TOP,0,10','Cash Sale',1,1,5,0,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('103','AGAL','البيع النقدي','PCS','LENGTH,0,10|FOLDING,0,10|SHOULDER,0,10|SLEEVE,0,10|HAND TOP,0,10','Cash Sale',1,1,5,0,1,0,0)");

                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('201','COTTON','البيع النقدي','PCS','10|15|20|25|30','Cash Sale',1,1,5,0,2,0,1)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('202','SILK','مارلبورو وايت','PCS','10|15|20|25|30','White',25,18,5,100,2,0,1)");

                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('TARBOOSH MATEEN',20,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('BADOON KASRAAT',40,0,0)");
            }
            else if (BType == "LAUNDRY")
            {
                lblKot.Visible = true;
                cmdKOT.Visible = true;

                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('MENS','MENS',0)");
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent) values ('KIDS','KIDS',0)");

                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('101','KANDORA','البيع النقدي','PCS','S,10|M,15|L,20|XL,25|XXL,30','Cash Sale',1,1,5,0,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('102','JEANS','البيع النقدي','PCS','S,10|M,15|L,20|XL,25|XXL,30','Cash Sale',1,1,5,0,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('103','JACKET','البيع النقدي','PCS','S,10|M,15|L,20|XL,25|XXL,30','Cash Sale',1,1,5,0,1,0,0)");

                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('201','TSHIRT','البيع النقدي','PCS','S,10|M,15|L,20|XL,25|XXL,30','Cash Sale',1,1,5,0,2,0,1)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('202','BABY SUIT','مارلبورو وايت','PCS','S,10|M,15|L,20|XL,25|XXL,30','White',25,18,5,100,2,0,1)");

                // Runs i from 1 to 5, which matches the five laundry items inserted above. It
                // writes the three service add-ons for each ProductId, 15 rows in all.
                for (int i = 1; i < 6; i++)
                {
                    DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('DRY CLEAN',20," + i + ",0)");
                    DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('WASHING',10," + i + ",0)");
                    DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('STEAM WASH',70," + i + ",0)");
                }
            }

            else if (BType == "SALON")
            {
                lblKot.Visible = true;
                cmdKOT.Visible = true;

                // SALON categories also fill the Package column. GROOM PACKAGE is the row with
                // Package set to 1.
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent,Package) values ('SERVICES','SERVICES',0,0)");
                DBSetup.ExecuteNonQuery("insert into TblCategory (Name,Desp,Parent,Package) values ('GROOM PACKAGE','GROOM PACKAGE',0,1)");

                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('101','MEN HAIR CUT','البيع النقدي','PCS','','Cash Sale',1,1,5,0,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('102','KIDS HAIRCUT','البيع النقدي','PCS','','Cash Sale',1,1,5,0,1,0,0)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('103','HAIR STYLING','البيع النقدي','PCS','','Cash Sale',1,1,5,0,1,0,0)");

                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('201','HAIRCUT', 'البيع النقدي','PCS','','Cash Sale',1,1,5,0,2,0,1)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('202','SHAVING','مارلبورو وايت','PCS','','White',25,18,5,100,2,0,1)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('203','FACIAL' ,'مارلبورو وايت','PCS','','White',25,18,5,100,2,0,1)");
                DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,ARName,Unit,Desc,Desc1,Cost,Price,Vat,Stock,Category,IsWt,IsMt) values ('204','WAX',    'مارلبورو وايت','PCS','','White',25,18,5,100,2,0,1)");
            }

            // TblUsers was emptied and one ADMIN row was added, so this loop normally runs once.
            // If the ADMIN insert failed, the loop runs zero times, the session fields stay unset
            // and Login.InitCommon is not called.
            using (DataTable dtAdmin = DBSetup.GetData("select TName,TRights,Role,BankAccountID,CashAccountID from TblUsers where TName = 'ADMIN' "))
            {
                foreach (DataRow drAdmin in dtAdmin.Rows)
                {
                    Common.Common.LoggedInUserCashAccount = Common.Common.ConvertToInteger(drAdmin["CashAccountID"]);
                    Common.Common.LoggedInUserBankAccount = Common.Common.ConvertToInteger(drAdmin["BankAccountID"]);
                    // The company cash account is taken from the same CashAccountID as the user's
                    // own cash account.
                    Common.Common.LoggedInUserCompanyCashAccount = Common.Common.ConvertToInteger(drAdmin["CashAccountID"]);
                    Common.Common.LoggedInUser = Common.Common.ConvertToString(drAdmin["TName"]);
                    Common.Common.LoggedInTaxType = (chkVatType.Checked) ? 1 : 0;
                    Common.Common.LoggedInTaxPercentage = Common.Common.ConvertToDecimal(txtTaxPercentage.Text);
                    // A new shift is created for ADMIN, and its id is kept as the session shift
                    // before Login.InitCommon runs.
                    Common.Common.LoggedInUserShiftID = Common.Common.CreateNewShift();
                    Login.InitCommon();
                }
            }

            // Both receipt printer slots get the single printer picked here. The first KOT slot
            // gets the KOT combo choice.
            Common.Common.LoggedPrinter1 = cmbPrinter.Text;
            Common.Common.LoggedPrinter2 = cmbPrinter.Text;
            Common.Common.LoggedPrinterKOT1 = cmdKOT.Text;

            // The form is hidden rather than closed, because closing fires StartUp_FormClosing,
            // which ends the process. Closing here would therefore take the new main window down
            // with it.
            Hide();
            if (BType == "RETAIL")
            {
                new Retail().Show();
            }
            else if (BType == "FNB")
            {
                new Restaurant().Show();
            }
            else if (BType == "TAILOR")
            {
                new TailorMaster().Show();
            }
            else if (BType == "LAUNDRY")
            {
                new LaundryMaster().Show();
            }
            else if (BType == "SALON")
            {
                new SalonMaster().Show();
            }
        }

        /// <summary>
        /// Pre-fills the form from existing settings so that a repeat setup starts from the saved
        /// values. Rows with unknown IDs are skipped.
        /// </summary>
        private void StartUp_Load(object sender, EventArgs e)
        {
            string myqry = "select * from TblSettings";
            DBSetup.GetData(myqry);


            using (DataTable dt = DBSetup.GetData(myqry))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (Common.Common.ConvertToString(dr["ID"]) == "BusinessName")
                    {
                        txtBusiness.Text = Common.Common.ConvertToString(dr["VALUE"]);
                    }

                    if (Common.Common.ConvertToString(dr["ID"]) == "Address")
                    {
                        txtAddress.Text = Common.Common.ConvertToString(dr["VALUE"]);
                    }

                    if (Common.Common.ConvertToString(dr["ID"]) == "Phone")
                    {
                        txtPhone.Text = Common.Common.ConvertToString(dr["VALUE"]);
                    }

                    if (Common.Common.ConvertToString(dr["ID"]) == "TRN")
                    {
                        txtTrn.Text = Common.Common.ConvertToString(dr["VALUE"]);
                    }
                    if (Common.Common.ConvertToString(dr["ID"]) == "TAXPERCENTAGE")
                    {
                        txtTaxPercentage.Text = Common.Common.ConvertToString(dr["VALUE"]);
                    }
                    // Only the text "1" ticks the box. If there is no TAXTTYPE row, the box keeps
                    // its designer default, which is ticked.
                    if (Common.Common.ConvertToString(dr["ID"]) == "TAXTTYPE")
                    {
                        chkVatType.Checked = false;
                        if (Common.Common.ConvertToString(dr["VALUE"]) == "1")
                        {
                            chkVatType.Checked = true;
                        }
                    }
                }
            }

            // Asks WMI for the Win32_Printer instances. Each name is lower-cased and added to both
            // the main printer list and the KOT printer list, in the order WMI returns them.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            foreach (ManagementObject printer in searcher.Get())
            {
                string printerName = printer["Name"].ToString().ToLower();
                string printerCaption = PrintProps(printer, "Caption");
                string printerportname = PrintProps(printer, "PortName");
                string printeravailability = PrintProps(printer, "Availability");
                string printerprinterstatus = PrintProps(printer, "PrinterStatus");
                string printerstatus = PrintProps(printer, "Status");

                cmbPrinter.Items.Add(printerName);
                cmdKOT.Items.Add(printerName);
            }

        }

        /// <summary>
        /// Reads one WMI property as text. A null value gives an empty string, and a failed read
        /// returns the exception text instead of throwing.
        /// </summary>
        private static string PrintProps(ManagementObject o, string prop)
        {
            try
            {
                return (o[prop] ?? "").ToString();
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        private void txtTaxPercentage_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the whole field after any key that leaves unparseable text. Typing "5a" empties
        /// it. Starting with "." or "-" clears at once, while "0." parses and is kept, so 0.5 can
        /// be typed as 0, then ., then 5.
        /// </summary>
        private void txtTaxPercentage_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                decimal.Parse(txtTaxPercentage.Text);
            }
            catch (Exception)
            {
                txtTaxPercentage.Text = "";
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
        }

        private void chkVatType_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ends the process with exit code 0 whenever this window closes, whether by user action or
        /// by a call to Close.
        /// </summary>
        private void StartUp_FormClosing(object sender, FormClosingEventArgs e)
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Designer container for components that need disposing. No code here ever assigns it, so
        /// it stays null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the component container when present, then lets the base Form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires the events. The NEXT button runs the setup
        /// handler, "Add Later" toggles the TRN and tax fields, and the tax field checks itself on
        /// KeyUp. The form's Load and FormClosing events are hooked here too, and "Tax Within
        /// Price" starts ticked.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StartUp));
            this.materialContextMenuStrip1 = new MaterialContextMenuStrip();
            this.txtBusiness = new MaterialSingleLineTextField();
            this.materialRaisedButton1 = new MaterialRaisedButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtAddress = new MaterialSingleLineTextField();
            this.txtPhone = new MaterialSingleLineTextField();
            this.label3 = new Label();
            this.txtTrn = new MaterialSingleLineTextField();
            this.label4 = new Label();
            this.chkLater = new MaterialCheckBox();
            this.pictureBox1 = new PictureBox();
            this.txtTaxPercentage = new MaterialSingleLineTextField();
            this.label5 = new Label();
            this.chkVatType = new MaterialCheckBox();
            this.cmbPrinter = new ComboBox();
            this.label6 = new Label();
            this.lblKot = new Label();
            this.cmdKOT = new ComboBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // materialContextMenuStrip1
            // 
            this.materialContextMenuStrip1.BackColor = Color.FromArgb(255, 255, 255);
            this.materialContextMenuStrip1.Depth = 0;
            this.materialContextMenuStrip1.ImageScalingSize = new Size(20, 20);
            this.materialContextMenuStrip1.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialContextMenuStrip1.Name = "materialContextMenuStrip1";
            this.materialContextMenuStrip1.Size = new Size(61, 4);
            // 
            // txtBusiness
            // 
            this.txtBusiness.Depth = 0;
            this.txtBusiness.Hint = "";
            this.txtBusiness.Location = new Point(24, 49);
            this.txtBusiness.Margin = new Padding(3, 2, 3, 2);
            this.txtBusiness.MouseState = MaterialSkin.MouseState.HOVER;
            this.txtBusiness.Name = "txtBusiness";
            this.txtBusiness.PasswordChar = '\0';
            this.txtBusiness.SelectedText = "";
            this.txtBusiness.SelectionLength = 0;
            this.txtBusiness.SelectionStart = 0;
            this.txtBusiness.Size = new Size(405, 28);
            this.txtBusiness.TabIndex = 5;
            this.txtBusiness.UseSystemPasswordChar = false;
            // 
            // materialRaisedButton1
            // 
            this.materialRaisedButton1.Depth = 0;
            this.materialRaisedButton1.Location = new Point(663, 282);
            this.materialRaisedButton1.Margin = new Padding(3, 2, 3, 2);
            this.materialRaisedButton1.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialRaisedButton1.Name = "materialRaisedButton1";
            this.materialRaisedButton1.Primary = true;
            this.materialRaisedButton1.Size = new Size(197, 57);
            this.materialRaisedButton1.TabIndex = 6;
            this.materialRaisedButton1.Text = "NEXT";
            this.materialRaisedButton1.UseVisualStyleBackColor = true;
            this.materialRaisedButton1.Click += new EventHandler(this.materialRaisedButton1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(21, 30);
            this.label1.Name = "label1";
            this.label1.Size = new Size(105, 17);
            this.label1.TabIndex = 7;
            this.label1.Text = "Business Title *";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(21, 89);
            this.label2.Name = "label2";
            this.label2.Size = new Size(60, 17);
            this.label2.TabIndex = 8;
            this.label2.Text = "Address";
            // 
            // txtAddress
            // 
            this.txtAddress.Depth = 0;
            this.txtAddress.Hint = "";
            this.txtAddress.Location = new Point(24, 110);
            this.txtAddress.Margin = new Padding(3, 2, 3, 2);
            this.txtAddress.MouseState = MaterialSkin.MouseState.HOVER;
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.PasswordChar = '\0';
            this.txtAddress.SelectedText = "";
            this.txtAddress.SelectionLength = 0;
            this.txtAddress.SelectionStart = 0;
            this.txtAddress.Size = new Size(405, 28);
            this.txtAddress.TabIndex = 9;
            this.txtAddress.UseSystemPasswordChar = false;
            // 
            // txtPhone
            // 
            this.txtPhone.Depth = 0;
            this.txtPhone.Hint = "";
            this.txtPhone.Location = new Point(24, 167);
            this.txtPhone.Margin = new Padding(3, 2, 3, 2);
            this.txtPhone.MouseState = MaterialSkin.MouseState.HOVER;
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.PasswordChar = '\0';
            this.txtPhone.SelectedText = "";
            this.txtPhone.SelectionLength = 0;
            this.txtPhone.SelectionStart = 0;
            this.txtPhone.Size = new Size(405, 28);
            this.txtPhone.TabIndex = 11;
            this.txtPhone.UseSystemPasswordChar = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(21, 148);
            this.label3.Name = "label3";
            this.label3.Size = new Size(49, 17);
            this.label3.TabIndex = 10;
            this.label3.Text = "Phone";
            // 
            // txtTrn
            // 
            this.txtTrn.Depth = 0;
            this.txtTrn.Hint = "";
            this.txtTrn.Location = new Point(24, 233);
            this.txtTrn.Margin = new Padding(3, 2, 3, 2);
            this.txtTrn.MouseState = MaterialSkin.MouseState.HOVER;
            this.txtTrn.Name = "txtTrn";
            this.txtTrn.PasswordChar = '\0';
            this.txtTrn.SelectedText = "";
            this.txtTrn.SelectionLength = 0;
            this.txtTrn.SelectionStart = 0;
            this.txtTrn.Size = new Size(405, 28);
            this.txtTrn.TabIndex = 14;
            this.txtTrn.UseSystemPasswordChar = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(21, 213);
            this.label4.Name = "label4";
            this.label4.Size = new Size(208, 17);
            this.label4.TabIndex = 13;
            this.label4.Text = "Tax Registration Number (TRN)";
            // 
            // chkLater
            // 
            this.chkLater.AutoSize = true;
            this.chkLater.Depth = 0;
            this.chkLater.Font = new Font("Roboto", 10F);
            this.chkLater.Location = new Point(432, 260);
            this.chkLater.Margin = new Padding(0);
            this.chkLater.MouseLocation = new Point(-1, -1);
            this.chkLater.MouseState = MaterialSkin.MouseState.HOVER;
            this.chkLater.Name = "chkLater";
            this.chkLater.Ripple = true;
            this.chkLater.Size = new Size(106, 30);
            this.chkLater.TabIndex = 2;
            this.chkLater.Text = "Add Later";
            this.chkLater.UseVisualStyleBackColor = true;
            this.chkLater.CheckedChanged += new EventHandler(this.chkLater_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Right;
            this.pictureBox1.Image = MeltaNor.Properties.Resources.Untitled_1_copy1;
            this.pictureBox1.Location = new Point(515, 0);
            this.pictureBox1.Margin = new Padding(3, 2, 3, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(357, 351);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // txtTaxPercentage
            // 
            this.txtTaxPercentage.Depth = 0;
            this.txtTaxPercentage.Hint = "";
            this.txtTaxPercentage.Location = new Point(24, 294);
            this.txtTaxPercentage.Margin = new Padding(3, 2, 3, 2);
            this.txtTaxPercentage.MouseState = MaterialSkin.MouseState.HOVER;
            this.txtTaxPercentage.Name = "txtTaxPercentage";
            this.txtTaxPercentage.PasswordChar = '\0';
            this.txtTaxPercentage.SelectedText = "";
            this.txtTaxPercentage.SelectionLength = 0;
            this.txtTaxPercentage.SelectionStart = 0;
            this.txtTaxPercentage.Size = new Size(205, 28);
            this.txtTaxPercentage.TabIndex = 16;
            this.txtTaxPercentage.UseSystemPasswordChar = false;
            this.txtTaxPercentage.Click += new EventHandler(this.txtTaxPercentage_Click);
            this.txtTaxPercentage.KeyUp += new KeyEventHandler(this.txtTaxPercentage_KeyUp);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(21, 274);
            this.label5.Name = "label5";
            this.label5.Size = new Size(124, 17);
            this.label5.TabIndex = 15;
            this.label5.Text = "Tax Percentage %";
            // 
            // chkVatType
            // 
            this.chkVatType.AutoSize = true;
            this.chkVatType.Checked = true;
            this.chkVatType.CheckState = CheckState.Checked;
            this.chkVatType.Depth = 0;
            this.chkVatType.Font = new Font("Roboto", 10F);
            this.chkVatType.Location = new Point(432, 294);
            this.chkVatType.Margin = new Padding(0);
            this.chkVatType.MouseLocation = new Point(-1, -1);
            this.chkVatType.MouseState = MaterialSkin.MouseState.HOVER;
            this.chkVatType.Name = "chkVatType";
            this.chkVatType.Ripple = true;
            this.chkVatType.Size = new Size(156, 30);
            this.chkVatType.TabIndex = 17;
            this.chkVatType.Text = "Tax Within Price";
            this.chkVatType.UseVisualStyleBackColor = true;
            this.chkVatType.CheckedChanged += new EventHandler(this.chkVatType_CheckedChanged);
            // 
            // cmbPrinter
            // 
            this.cmbPrinter.FormattingEnabled = true;
            this.cmbPrinter.Location = new Point(515, 170);
            this.cmbPrinter.Margin = new Padding(4, 4, 4, 4);
            this.cmbPrinter.Name = "cmbPrinter";
            this.cmbPrinter.Size = new Size(325, 24);
            this.cmbPrinter.TabIndex = 18;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(512, 148);
            this.label6.Name = "label6";
            this.label6.Size = new Size(50, 17);
            this.label6.TabIndex = 19;
            this.label6.Text = "Printer";
            // 
            // lblKot
            // 
            this.lblKot.AutoSize = true;
            this.lblKot.Location = new Point(512, 206);
            this.lblKot.Name = "lblKot";
            this.lblKot.Size = new Size(87, 17);
            this.lblKot.TabIndex = 21;
            this.lblKot.Text = "KOT Printer ";
            // 
            // cmdKOT
            // 
            this.cmdKOT.FormattingEnabled = true;
            this.cmdKOT.Location = new Point(515, 228);
            this.cmdKOT.Margin = new Padding(4, 4, 4, 4);
            this.cmdKOT.Name = "cmdKOT";
            this.cmdKOT.Size = new Size(325, 24);
            this.cmdKOT.TabIndex = 20;
            // 
            // StartUp
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(872, 351);
            this.Controls.Add(this.lblKot);
            this.Controls.Add(this.cmdKOT);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbPrinter);
            this.Controls.Add(this.chkVatType);
            this.Controls.Add(this.txtTaxPercentage);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.materialRaisedButton1);
            this.Controls.Add(this.chkLater);
            this.Controls.Add(this.txtTrn);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtBusiness);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 2, 3, 2);
            this.Name = "StartUp";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "StackWelcome";
            this.FormClosing += new FormClosingEventHandler(this.StartUp_FormClosing);
            this.Load += new EventHandler(this.StartUp_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MaterialContextMenuStrip materialContextMenuStrip1;
        private MaterialSingleLineTextField txtBusiness;
        private MaterialRaisedButton materialRaisedButton1;
        private Label label1;
        private Label label2;
        private MaterialSingleLineTextField txtAddress;
        private MaterialSingleLineTextField txtPhone;
        private Label label3;
        private PictureBox pictureBox1;
        private MaterialSingleLineTextField txtTrn;
        private Label label4;
        private MaterialCheckBox chkLater;
        private MaterialSingleLineTextField txtTaxPercentage;
        private Label label5;
        private MaterialCheckBox chkVatType;
        /// <summary>
        /// The main printer and KOT printer combos are both filled from the same printer list on
        /// Load.
        /// </summary>
        private ComboBox cmbPrinter;
        private Label label6;
        private Label lblKot;
        private ComboBox cmdKOT;
    }
}
