// Stand-in for the accounting program's data-objects library, which can't be had here: a posting
// object that adds an invoice or credit to an account's BALANCE in one in-memory ledger, as
// CreateObject("InvoicePost") and ("TransactionPost") give.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SageDataObject240
{
    public class PostFields : Dictionary<string, object>
    {
        public void SetField(string name, object value)
        {
            this[name] = value;
        }

        internal double Amount(string name) => TryGetValue(name, out object value) ? Convert.ToDouble(value) : 0;
    }

    public class PostItems : List<PostFields>
    {
        public PostFields Add()
        {
            PostFields item = new PostFields();
            Add(item);
            return item;
        }
    }

    public class LedgerPost
    {
        private readonly List<Dictionary<string, object>> rows;

        public LedgerPost(List<Dictionary<string, object>> rows)
        {
            this.rows = rows;
        }

        public sdoLedgerTypes Type { get; set; } = sdoLedgerTypes.sdoLedgerInvoice;
        public PostFields Header { get; } = new PostFields();
        public PostItems Items { get; } = new PostItems();

        public bool Update()
        {
            Dictionary<string, object> account = Header.TryGetValue("ACCOUNT_REF", out object accRef) ? rows.Find(row => LedgerRecord.Matches(row, accRef, false)) : null;
            if (account == null || Items.Count == 0)
            {
                return false;
            }
            double gross = Items.Sum(item => item.Amount("NET_AMOUNT") + item.Amount("TAX_AMOUNT")) + Header.Amount("CARR_NET") + Header.Amount("CARR_TAX");
            account["BALANCE"] = Convert.ToDouble(account["BALANCE"]) + (Type == sdoLedgerTypes.sdoLedgerCredit ? -gross : gross);
            return true;
        }
    }
}
