/*
 * Checks posting of sales and purchase invoices through the SDO: balance changes, credit notes,
 * refusals that keep the pending invoice, line positions, and the fresh invoice after a post.
 * WithInvoice builds the shared sales invoice on a new customer.
 */
using System;
using SageDataObject240;
using Xunit;

namespace SDOv24.Tests
{
    public class InvoiceTests
    {
        /// <summary>
        /// An SDO with the customer ACME01 and, pending, a two-line invoice to it of 185 gross.
        /// </summary>
        private static SDO WithInvoice(out ICustomerData customers)
        {
            SDO sdo = ConnectionTests.Connected();
            customers = sdo.GetCustomer();
            AccountTests.AddAccount(customers, "ACME01");
            sdo.GetInvoiceHeader().ACCOUNT_REF = "ACME01";
            sdo.GetInvoiceHeader().CARR_NET = 5;
            foreach (double net in new[] { 100.0, 50.0 })
            {
                IInvoiceItemLine line = sdo.GetInvoiceItemCollection().Add();
                line.NET_AMOUNT = net;
                line.TAX_AMOUNT = net / 5;
            }
            return sdo;
        }

        [Fact]
        public void PostsAnInvoiceToTheCustomersBalance()
        {
            SDO sdo = WithInvoice(out ICustomerData customers);
            Assert.True(sdo.PostSalesInvoice());
            Assert.Equal(185.0, customers.GetField("BALANCE"));
            // A customer who owes a balance can't be removed.
            Assert.False(customers.Remove());
        }

        [Fact]
        public void PostsACreditNote()
        {
            SDO sdo = WithInvoice(out ICustomerData customers);
            Assert.True(sdo.PostSalesInvoice(sdoLedgerTypes.sdoLedgerCredit));
            // A credit takes the same 185 off, moving the balance from 0 to -185.
            Assert.Equal(-185.0, customers.GetField("BALANCE"));
        }

        [Fact]
        public void RefusesAnUnknownAccountOrNoLinesAndKeepsTheInvoice()
        {
            SDO sdo = WithInvoice(out ICustomerData customers);
            sdo.GetInvoiceHeader().ACCOUNT_REF = "NOBODY";
            Assert.False(sdo.PostSalesInvoice());
            sdo.GetInvoiceHeader().ACCOUNT_REF = "ACME01";
            // Index 1 goes before index 0, since removing 0 first would move the other line down
            // to 0, and Remove(1) would then throw.
            sdo.GetInvoiceItemCollection().Remove(1);
            sdo.GetInvoiceItemCollection().Remove(0);
            Assert.False(sdo.PostSalesInvoice());
            Assert.Equal("ACME01", sdo.GetInvoiceHeader().ACCOUNT_REF);
            Assert.Equal(0.0, customers.GetField("BALANCE"));
        }

        [Fact]
        public void CollectionAddsAndRemovesLinesByPosition()
        {
            IInvoiceItemLineCollection items = new SDO().GetInvoiceItemCollection();
            items.Add();
            IInvoiceItemLine second = items.Add();
            Assert.Same(second, items.Item(1));
            items.Remove(0);
            Assert.Same(second, items.Item(0));
        }

        [Fact]
        public void StartsANewEmptyInvoiceAfterAPost()
        {
            SDO sdo = WithInvoice(out ICustomerData customers);
            Assert.True(sdo.PostSalesInvoice());
            Assert.Null(sdo.GetInvoiceHeader().ACCOUNT_REF);
            // After a post, the header and lines start empty, so Item(0) throws.
            Assert.ThrowsAny<Exception>(() => sdo.GetInvoiceItemCollection().Item(0));
        }

        [Fact]
        public void PostsAPurchaseInvoiceToAKnownSupplier()
        {
            SDO sdo = ConnectionTests.Connected();
            ISupplierData suppliers = sdo.GetSupplier();
            AccountTests.AddAccount(suppliers, "SUPP01");
            Assert.False(sdo.PostPurchaseInvoice("NOBODY", DateTime.Today, "Paper", "P1", 100, 20, "5000", 1, 0));
            Assert.True(sdo.PostPurchaseInvoice("SUPP01", DateTime.Today, "Paper", "P1", 100, 20, "5000", 1, 0));
            // An unknown supplier is refused; 100 net and 20 tax add 120 to SUPP01's balance.
            Assert.Equal(120.0, suppliers.GetField("BALANCE"));
        }
    }
}
