using MeltaNor.Common;
using MeltaNor.Setup;
using System;
using System.Windows.Forms;

namespace MeltaNor
{
    static class Program
    {
        /// <summary>
        /// The first run creates and seeds the database and sets up the business type named on the
        /// command line (RETAIL, FNB, TAILOR, LAUNDRY or SALON); later runs open the login.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (DBSetup.CreateConnection())
            {
                Application.Run(new StartUp(args.Length > 0 ? args[0].ToUpper() : "RETAIL"));
            }
            else
            {
                Application.Run(new Login());
            }
        }
    }
}
