// Stand-in for the accounting program's data-objects library, which can't be had here: a plain
// in-memory workspace over a company's customer and supplier ledgers.
using System.Collections.Generic;
using System.IO;

namespace SageDataObject240
{
    public enum sdoLedgerTypes
    {
        sdoLedgerInvoice = 0,
        sdoLedgerCredit = 1
    }

    public class WorkSpace : IWorkSpace
    {
        /// <summary>
        /// The customer and supplier ledgers of each company folder, for the life of the process.
        /// </summary>
        private static readonly Dictionary<string, List<Dictionary<string, object>>[]> companies = new Dictionary<string, List<Dictionary<string, object>>[]>();

        private List<Dictionary<string, object>>[] ledgers;

        public bool Connect(string Path, string Usr, string Psw, string Unique)
        {
            if (!Directory.Exists(Path))
            {
                return false;
            }
            string folder = System.IO.Path.GetFullPath(Path).TrimEnd('/', '\\');
            if (!companies.TryGetValue(folder, out ledgers))
            {
                ledgers = new[] { new List<Dictionary<string, object>>(), new List<Dictionary<string, object>>() };
                companies.Add(folder, ledgers);
            }
            return true;
        }

        public object CreateObject(string Name)
        {
            switch (Name)
            {
                case "SalesRecord":
                    return new LedgerRecord(ledgers[0]);
                case "PurchaseRecord":
                    return new LedgerRecord(ledgers[1]);
                case "InvoicePost":
                    return new LedgerPost(ledgers[0]);
                case "TransactionPost":
                    return new LedgerPost(ledgers[1]);
                default:
                    return null;
            }
        }

        public void Disconnect()
        {
            ledgers = null;
        }
    }
}
