// Stand-in for the accounting program's data-objects library, which can't be had here: a record
// object over one in-memory ledger, as CreateObject("SalesRecord") and ("PurchaseRecord") give.
using System;
using System.Collections.Generic;

namespace SageDataObject240
{
    public class LedgerRecord
    {
        private static readonly string[] textFields = { "ACCOUNT_REF", "NAME", "ADDRESS_1", "ADDRESS_2", "ADDRESS_3", "ADDRESS_4", "ADDRESS_5", "CONTACT_NAME", "TELEPHONE" };

        private readonly List<Dictionary<string, object>> rows;
        private int position;
        private Dictionary<string, object> pending;
        private Dictionary<string, object> edited;

        public LedgerRecord(List<Dictionary<string, object>> rows)
        {
            this.rows = rows;
        }

        internal static bool Matches(Dictionary<string, object> row, object accRef, bool partial)
        {
            string reference = (string)row["ACCOUNT_REF"];
            return partial ? reference.StartsWith((string)accRef, StringComparison.OrdinalIgnoreCase) : string.Equals(reference, (string)accRef, StringComparison.OrdinalIgnoreCase);
        }

        private bool OnRecord => position >= 0 && position < rows.Count;

        public bool MoveFirst() => Move(1);
        public bool MoveNext() => Move(position + 2);
        public bool MovePrev() => Move(position);
        public bool MoveLast() => Move(rows.Count);

        /// <summary>
        /// Goes to record number recno counting from 1; below 1 it stops at BOF, past Count at EOF.
        /// </summary>
        public bool Move(int recno)
        {
            position = Math.Max(-1, Math.Min(recno - 1, rows.Count));
            return OnRecord;
        }

        public bool IsBOF() => position < 0 || rows.Count == 0;
        public bool IsEOF() => position >= rows.Count || rows.Count == 0;
        public int Count() => rows.Count;

        public bool Find(string accRef, bool partial)
        {
            int found = rows.FindIndex(row => Matches(row, accRef, partial));
            if (found < 0)
            {
                return false;
            }
            position = found;
            return true;
        }

        public bool AddNew()
        {
            pending = new Dictionary<string, object> { { "BALANCE", 0.0 }, { "CREDIT_LIMIT", 0.0 } };
            foreach (string field in textFields)
            {
                pending.Add(field, "");
            }
            edited = null;
            return true;
        }

        public bool Edit()
        {
            if (!OnRecord)
            {
                return false;
            }
            edited = rows[position];
            pending = new Dictionary<string, object>(edited);
            return true;
        }

        public object GetField(string name) => (pending ?? rows[position])[name];

        public void SetField(string name, object value)
        {
            if (pending == null || !pending.ContainsKey(name))
            {
                throw new ArgumentException("No record is being added or edited, or it has no field " + name);
            }
            pending[name] = value;
        }

        public bool Update()
        {
            if (pending == null || (string)pending["ACCOUNT_REF"] == "" || rows.Exists(row => row != edited && Matches(row, pending["ACCOUNT_REF"], false)))
            {
                return false;
            }
            if (edited == null)
            {
                rows.Add(pending);
            }
            else
            {
                rows[rows.IndexOf(edited)] = pending;
            }
            pending = null;
            return true;
        }

        public bool CancelUpdate()
        {
            pending = null;
            return true;
        }

        public bool CanRemove() => OnRecord && Convert.ToDouble(rows[position]["BALANCE"]) == 0;

        public bool Remove()
        {
            if (!CanRemove())
            {
                return false;
            }
            rows.RemoveAt(position);
            return true;
        }
    }
}

