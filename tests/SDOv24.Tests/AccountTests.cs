/*
 * Checks account handling through the SDO's customer and supplier objects: adding, finding,
 * editing, removing, moving between records, refused updates, unknown fields and text conversion.
 * Each test takes a freshly connected SDO on a new, empty folder from ConnectionTests.Connected,
 * so no test sees another test's accounts.
 */
using System;
using Xunit;

namespace SDOv24.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// The same calls drive ICustomerData and ISupplierData, as their comments intend.
        /// </summary>
        internal static void AddAccount(dynamic ledger, string accRef)
        {
            Assert.True(ledger.AddNew());
            ledger.SetField("ACCOUNT_REF", accRef);
            Assert.True(ledger.Update());
        }

        private static void ManageAccounts(dynamic ledger)
        {
            AddAccount(ledger, "ACME01");
            AddAccount(ledger, "BETA01");
            // Lower-case "beta01" must find BETA01, so an exact match ignores case.
            Assert.True(ledger.Find("beta01", false));
            Assert.True(ledger.Edit());
            ledger.SetField("NAME", "Beta Ltd");
            Assert.True(ledger.Update());
            Assert.Equal("Beta Ltd", ledger.GetField("NAME"));
            // Remove acts on the current record, which is still BETA01 after its update, and it
            // succeeds because no balance was posted to it.
            Assert.True(ledger.Remove());
            Assert.Equal(1, ledger.Count());
            Assert.True(ledger.MoveFirst());
            Assert.Equal("ACME01", ledger.GetField("ACCOUNT_REF"));
        }

        [Fact]
        public void ManagesCustomerAccounts()
        {
            ManageAccounts(ConnectionTests.Connected().GetCustomer());
        }

        [Fact]
        public void ManagesSupplierAccountsInTheirOwnLedger()
        {
            SDO sdo = ConnectionTests.Connected();
            ManageAccounts(sdo.GetSupplier());
            Assert.Equal(0, sdo.GetCustomer().Count());
        }

        [Fact]
        public void NavigatesWithinBothEnds()
        {
            ICustomerData customers = ConnectionTests.Connected().GetCustomer();
            // An empty ledger is at both BOF and EOF, and neither MoveFirst nor MoveLast finds a
            // record.
            Assert.True(customers.IsBOF() && customers.IsEOF());
            Assert.False(customers.MoveFirst() || customers.MoveLast());
            AddAccount(customers, "ACME01");
            AddAccount(customers, "BETA01");
            Assert.True(customers.MoveLast());
            // Stepping past the last record leaves EOF set, and MovePrev from there comes back to
            // the last record, BETA01.
            Assert.False(customers.MoveNext());
            Assert.True(customers.IsEOF());
            Assert.True(customers.MovePrev());
            Assert.Equal("BETA01", customers.GetField("ACCOUNT_REF"));
            Assert.True(customers.MoveFirst());
            Assert.False(customers.MovePrev());
            Assert.True(customers.IsBOF());
            // Record numbers count from 1: with two records, 3 lands at EOF, 0 at BOF and 2 on
            // BETA01.
            customers.Move(3);
            Assert.True(customers.IsEOF());
            customers.Move(0);
            Assert.True(customers.IsBOF());
            customers.Move(2);
            Assert.Equal("BETA01", customers.GetField("ACCOUNT_REF"));
        }

        [Fact]
        public void FindsByPrefixAndStaysWhenNothingMatches()
        {
            ICustomerData customers = ConnectionTests.Connected().GetCustomer();
            AddAccount(customers, "ACME01");
            AddAccount(customers, "BETA01");
            Assert.True(customers.Find("be", true));
            // A failed Find leaves the current record where the partial find put it, on BETA01.
            Assert.False(customers.Find("be", false));
            Assert.Equal("BETA01", customers.GetField("ACCOUNT_REF"));
        }

        [Fact]
        public void UpdateRefusesAnEmptyOrRepeatedReferenceAndCancelDropsTheRecord()
        {
            ICustomerData customers = ConnectionTests.Connected().GetCustomer();
            AddAccount(customers, "ACME01");
            Assert.True(customers.AddNew());
            // A new record with its empty ACCOUNT_REF is refused, and so is "acme01", which
            // repeats ACME01 apart from case; after CancelUpdate nothing is pending, so Update
            // fails and the count stays at 1.
            Assert.False(customers.Update());
            customers.SetField("ACCOUNT_REF", "acme01");
            Assert.False(customers.Update());
            customers.SetField("ACCOUNT_REF", "BETA01");
            Assert.True(customers.CancelUpdate());
            Assert.False(customers.Update());
            Assert.Equal(1, customers.Count());
        }

        [Fact]
        public void RejectsMisspeltFieldsAndSettingWithoutAddOrEdit()
        {
            ICustomerData customers = ConnectionTests.Connected().GetCustomer();
            AddAccount(customers, "ACME01");
            Assert.ThrowsAny<Exception>(() => customers.GetField("NAEM"));
            // Setting a field needs AddNew or Edit first, and even during an edit an unknown name
            // throws rather than adding a field.
            Assert.ThrowsAny<Exception>(() => customers.SetField("NAME", "Acme"));
            Assert.True(customers.Edit());
            Assert.ThrowsAny<Exception>(() => customers.SetField("NAEM", "Acme"));
        }

        [Fact]
        public void SetFieldAsStringConvertsToTheFieldsType()
        {
            ISupplierData suppliers = ConnectionTests.Connected().GetSupplier();
            Assert.True(suppliers.AddNew());
            suppliers.SetFieldAsString("CREDIT_LIMIT", "2500");
            // CREDIT_LIMIT starts as a double, so the text becomes 2500.0; Assert.Equal compares
            // the boxed values, so a string or int result would fail.
            Assert.Equal(2500.0, suppliers.GetField("CREDIT_LIMIT"));
        }
    }
}
