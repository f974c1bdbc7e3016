// Stand-in for System.Management (WMI, a Windows service that Mono does not provide): answers the
// one query MeltaNor makes, "SELECT * FROM Win32_Printer", from the printers installed here
// (CUPS under Mono). Each printer's "Name" and "Caption" is its queue name.
using System.Collections.Generic;
using System.Drawing.Printing;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string printerName)
        {
            properties["Name"] = printerName;
            properties["Caption"] = printerName;
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (properties.TryGetValue(propertyName, out value))
                    return value;
                throw new ManagementException("Not found: " + propertyName);
            }
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public List<ManagementObject> Get()
        {
            if (query.IndexOf("Win32_Printer", StringComparison.OrdinalIgnoreCase) < 0)
                throw new ManagementException("Not supported: " + query);
            List<ManagementObject> printers = new List<ManagementObject>();
            foreach (string printerName in PrinterSettings.InstalledPrinters)
                printers.Add(new ManagementObject(printerName));
            return printers;
        }
    }
}
