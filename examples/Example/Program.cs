/*
 * Runs each SDO job once on the company folder in args[0] and prints every result: two connection
 * checks, a connect, adding two customers and a supplier, listing and searching the customers,
 * posting a sales invoice, a credit and a purchase invoice, reading balances, one removal and the
 * disconnect.
 */
using System;
using System.IO;
using SageDataObject240;
using SDOv24;

namespace Example
{
    /// <summary>
    /// Goes through each job of the SDO once, on the company data folder given as the argument.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            SDO sdo = new SDO();
            Console.WriteLine("TestConnection: " + sdo.TestConnection(args[0], "", "", ""));
            Console.WriteLine("TestConnection, no such folder: " + sdo.TestConnection(Path.Combine(args[0], "none"), "", "", ""));
            Console.WriteLine("Connect: " + sdo.Connect(args[0], "", "", ""));
            ICustomerData customers = sdo.GetCustomer();
            ISupplierData suppliers = sdo.GetSupplier();
            Add(customers, "ACME01");
            Add(customers, "BETA01");
            Add(suppliers, "SUPP01");
            // MoveFirst and MoveNext return false once they run off the records, which ends the
            // loop; on an empty ledger the body never runs.
            for (bool more = customers.MoveFirst(); more; more = customers.MoveNext())
            {
                Console.WriteLine("Customer: " + customers.GetField("ACCOUNT_REF"));
            }
            Console.WriteLine("Find \"be\": " + customers.Find("be", true) + ", " + customers.GetField("ACCOUNT_REF"));
            PostSales(sdo, sdoLedgerTypes.sdoLedgerInvoice, 100, 50);
            PostSales(sdo, sdoLedgerTypes.sdoLedgerCredit, 40);
            Console.WriteLine("Post purchase invoice: " + sdo.PostPurchaseInvoice("SUPP01", DateTime.Today.AddDays(30), "Paper", "P1001", 200, 40, "5000", 1, 0));
            // Reads go to the current record, and Find("be") left BETA01 current, so ACME01 is
            // found again before its balance is read; SUPP01 is the only supplier.
            customers.Find("ACME01", false);
            Console.WriteLine("Balances: ACME01 " + customers.GetField("BALANCE") + ", SUPP01 " + suppliers.GetField("BALANCE"));
            Console.WriteLine("Remove ACME01: " + customers.Remove());
            sdo.Disconnect();
            Console.WriteLine("Disconnected");
        }

        private static void Add(dynamic ledger, string accRef)
        {
            ledger.AddNew();
            ledger.SetField("ACCOUNT_REF", accRef);
            Console.WriteLine("Add " + accRef + ": " + ledger.Update());
        }

        /// <summary>
        /// Tax is a fifth of each net, so 100 and 50 give 180 gross and the credit of 40 gives 48.
        /// The header and lines are filled on every call because a post starts a new, empty
        /// invoice, as InvoiceTests checks.
        /// </summary>
        private static void PostSales(SDO sdo, sdoLedgerTypes type, params double[] nets)
        {
            sdo.GetInvoiceHeader().ACCOUNT_REF = "ACME01";
            foreach (double net in nets)
            {
                IInvoiceItemLine line = sdo.GetInvoiceItemCollection().Add();
                line.NET_AMOUNT = net;
                line.TAX_AMOUNT = net / 5;
            }
            Console.WriteLine("Post " + type + " to ACME01: " + sdo.PostSalesInvoice(type));
        }
    }
}
