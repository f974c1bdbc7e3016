using MeltaNor.Common;
using MeltaNor.POSForms;
using MeltaNor.Setup;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MeltaNor.Tests
{
    /// <summary>
    /// The program's start: the first run's setup (StartUp, as Program.Main runs it on a new
    /// database), the login of later runs, a sale after login and the logout.
    /// </summary>
    public class StartTests
    {
        private static int OpenScreens(Type screen)
        {
            return Application.OpenForms.Cast<Form>().Count(f => f.GetType() == screen && f.Visible);
        }

        /// <summary>
        /// A first run for the business type: a new database, then StartUp filled in and NEXT
        /// pressed, with the admin password "secret" and the printer "pdf".
        /// </summary>
        private static void FirstRun(string businessType)
        {
            TestDb.Fresh(businessType);
            Common.Common.BusinessType = "";
            Common.Common.LoggedInUserShiftID = 0;
            StartUp setup = new StartUp(businessType);
            setup.Show();
            Ui.Field<TextBox>(setup, "txtBusiness").Text = "Corner Shop";
            Ui.Field<TextBox>(setup, "txtTaxPercentage").Text = "5";
            Ui.Field<ComboBox>(setup, "cmbPrinter").Text = "pdf";
            Ui.Answering(() => Ui.Call(setup, "materialRaisedButton1_Click", null, EventArgs.Empty), f =>
            {
                Ui.Find<TextBox>(f, t => true).Text = "secret";
                Ui.Press("OK")(f);
            });
        }

        private static Login LogIn(string user, string password, params Action<Form>[] answers)
        {
            Login login = new Login();
            login.Show();
            Ui.Field<TextBox>(login, "txtUser").Text = user;
            Ui.Field<TextBox>(login, "txtPassword").Text = password;
            Ui.Answering(() => Ui.Call(login, "btnLogin_Click", null, EventArgs.Empty), answers);
            return login;
        }

        [Theory]
        [InlineData("RETAIL", typeof(Retail), "TblProducts", "3")]
        [InlineData("FNB", typeof(Restaurant), "TblMenu", "9")]
        [InlineData("TAILOR", typeof(TailorMaster), "TblMenu", "5")]
        [InlineData("LAUNDRY", typeof(LaundryMaster), "TblMenu", "5")]
        [InlineData("SALON", typeof(SalonMaster), "TblMenu", "7")]
        public void First_run_ends_on_the_business_screen_with_its_seed_data_and_a_shift(string businessType, Type screen, string seeded, string rows)
        {
            int before = OpenScreens(screen);
            FirstRun(businessType);

            Assert.Equal(before + 1, OpenScreens(screen));
            Assert.Equal(rows, Common.Common.GetValuefromTable("select count(*) as N from " + seeded, "N"));
            Assert.Equal(businessType, Common.Common.BusinessType);
            Assert.Equal("CORNER SHOP", Common.Common.BusinessName);
            Assert.Equal(5, Common.Common.LoggedInUserTaxAccountID);
            Assert.Equal("1", Common.Common.GetValuefromTable("select Active from TblShifts where UID = 'ADMIN' and id = " + Common.Common.LoggedInUserShiftID, "Active"));
        }

        [Fact]
        public void Setup_waits_for_the_admin_password_and_keeps_a_fractional_tax_rate_as_typed()
        {
            TestDb.Fresh("RETAIL");
            int before = OpenScreens(typeof(Retail));
            StartUp setup = new StartUp("RETAIL");
            setup.Show();
            Ui.Field<TextBox>(setup, "txtBusiness").Text = "Corner Shop";
            Ui.Field<ComboBox>(setup, "cmbPrinter").Text = "pdf";

            // The password dialog closed without OK: nothing is set up and the setup stays.
            Ui.Answering(() => Ui.Call(setup, "materialRaisedButton1_Click", null, EventArgs.Empty), f => f.Close());
            Assert.True(setup.Visible);
            Assert.Equal("0", Common.Common.GetValuefromTable("select count(*) as N from TblUsers", "N"));
            Assert.Equal(before, OpenScreens(typeof(Retail)));

            // 5.5 typed key by key keeps its point.
            TextBox tax = Ui.Field<TextBox>(setup, "txtTaxPercentage");
            tax.Text = "";
            foreach (char key in "5.5")
            {
                tax.Text += key;
                Ui.Call(setup, "txtTaxPercentage_KeyUp", tax, new KeyEventArgs(Keys.None));
            }
            Assert.Equal("5.5", tax.Text);

            Ui.Answering(() => Ui.Call(setup, "materialRaisedButton1_Click", null, EventArgs.Empty), f =>
            {
                Ui.Find<TextBox>(f, t => true).Text = "secret";
                Ui.Press("OK")(f);
            });
            Assert.Equal(before + 1, OpenScreens(typeof(Retail)));
            Assert.Equal("secret", Common.Common.GetValuefromTable("select TPass from TblUsers where TName = 'ADMIN'", "TPass"));
            Assert.Equal(5.5m, Common.Common.LoggedInTaxPercentage);
        }

        [Fact]
        public void Login_opens_the_stored_screen_only_with_the_right_password()
        {
            FirstRun("LAUNDRY");
            Common.Common.BusinessType = "";
            int before = OpenScreens(typeof(LaundryMaster));

            string message = "";
            Login wrong = LogIn("admin", "123", f => { message = f.Text; Ui.Press("OK")(f); });
            Assert.Equal("Login", message);
            Assert.True(wrong.Visible);
            Assert.Equal(before, OpenScreens(typeof(LaundryMaster)));

            Login right = LogIn("admin", "secret");
            Assert.False(right.Visible);
            Assert.Equal(before + 1, OpenScreens(typeof(LaundryMaster)));
            Assert.Equal("LAUNDRY", Common.Common.BusinessType);
            Assert.Equal(2, Common.Common.LoggedInUserCashAccount);
        }

        [Fact]
        public void A_sale_after_login_prints_an_invoice_with_the_business_name()
        {
            FirstRun("RETAIL");
            LogIn("cashier", "123");
            Retail screen = Application.OpenForms.OfType<Retail>().Last();
            TextBox scan = Ui.Field<TextBox>(screen, "txtScan");
            scan.Text = "101";
            Ui.Call(screen, "txtScan_KeyPress", scan, new KeyPressEventArgs('\r'));

            string text = PrintTests.PrintedText(() =>
                Ui.Answering(() => Ui.Call(screen, "CheckOut", new Button { Tag = 1 }, EventArgs.Empty), f => Ui.Call(f, "button1_Click", null, EventArgs.Empty)));

            Assert.Contains("CORNER SHOP", text);
            Assert.Contains("WOOD TABLE", text);
            Assert.Contains("User: CASHIER", text);
        }

        [Fact]
        public void Logout_closes_the_shift_and_ends_the_program()
        {
            FirstRun("FNB");
            int shift = Common.Common.LoggedInUserShiftID;
            DBSetup.CloseConnection();
            // The logout ends the program, so it runs in a process of its own (LogoutProgram) over
            // the same database.
            var start = new ProcessStartInfo("mono", "MeltaNor.Tests.exe logout \"" + DBSetup.dbpath + "\" " + shift)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false
            };
            Process logout = Process.Start(start);
            Assert.True(logout.WaitForExit(60000));

            Assert.Equal(0, logout.ExitCode);
            Assert.Equal("0", Common.Common.GetValuefromTable("select Active from TblShifts where id = " + shift, "Active"));
        }
    }

    /// <summary>
    /// "MeltaNor.Tests.exe logout DBPATH SHIFT": a Restaurant screen of that database and shift,
    /// logged out with Yes to its question. The logout ends the process with 0; 3 means it did not.
    /// </summary>
    public static class LogoutProgram
    {
        [STAThread]
        public static void Main(string[] args)
        {
            DBSetup.dbpath = args[1];
            DBSetup.installeddir = Path.GetDirectoryName(args[1]);
            Common.Common.LoggedInUserShiftID = int.Parse(args[2]);
            Restaurant screen = new Restaurant();
            screen.Show();
            Ui.Answering(() => Ui.Call(screen, "button4_Click_1", null, EventArgs.Empty), Ui.Press("Yes"));
            Environment.Exit(3);
        }
    }
}
