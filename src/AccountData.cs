using System;

namespace SDOv24
{
    /// <summary>
    /// Drives either ledger: hands each member on to the library's late-bound record object.
    /// </summary>
    public class AccountData : ICustomerData, ISupplierData
    {
        private readonly dynamic record;

        public AccountData(object record)
        {
            this.record = record;
        }

        public bool MoveFirst() => record.MoveFirst();
        public bool MoveNext() => record.MoveNext();
        public bool MovePrev() => record.MovePrev();
        public bool MoveLast() => record.MoveLast();
        public void Move(int recno) => record.Move(recno);
        public bool IsBOF() => record.IsBOF();
        public bool IsEOF() => record.IsEOF();
        public bool Find(string accRef, bool partial) => record.Find(accRef, partial);
        public bool AddNew() => record.AddNew();
        public bool Edit() => record.Edit();
        public bool Remove() => record.Remove();
        public bool Update() => record.Update();
        public bool CancelUpdate() => record.CancelUpdate();
        public bool CanRemove() => record.CanRemove();
        public int Count() => record.Count();
        public object GetField(string strField) => record.GetField(strField);
        public void SetField(string strField, object value) => record.SetField(strField, value);

        /// <summary>
        /// Converts the text to the type of the field's present value, so "2500" sets a double field
        /// to 2500.
        /// </summary>
        public void SetFieldAsString(string strField, string value)
        {
            SetField(strField, Convert.ChangeType(value, GetField(strField).GetType()));
        }
    }
}
