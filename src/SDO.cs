/*
 * Exposes ledger access to COM clients through dual interfaces with fixed Guids and DispIds,
 * backed by the referenced data-object library. Connect opens a workspace that later SDO calls use
 * to create library objects: record objects wrapped for supplier or customer browsing, and post
 * objects for purchase and sales invoices. A sales invoice is staged first. Callers fill the
 * header and lines returned by GetInvoiceHeader and GetInvoiceItemCollection, then
 * PostSalesInvoice copies them by property name into the library's invoice post. After a
 * successful post, the staged header and lines are replaced by empty ones.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SageDataObject240;

namespace SDOv24
{
    #region "Interface Definitions"

    /// <summary>
    /// Being dual, the interface can be bound early through its vtable or late through IDispatch by
    /// DispId. Registered clients find it by this Guid and these DispIds, so changing either breaks
    /// compiled callers.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("EB21C13C-A860-4BB3-9619-1DF79E26E7C2")]
    public interface ISDO
    {
        [DispId(1)]
        bool TestConnection(string path, string username, string password, string unique);

        [DispId(2)]
        bool Connect(string path, string username, string password, string unique);

        [DispId(3)]
        void Disconnect();

        [DispId(4)]
        ISupplierData GetSupplier();

        [DispId(5)]
        ICustomerData GetCustomer();

        [DispId(6)]
        IInvoiceItemLineCollection GetInvoiceItemCollection();

        [DispId(7)]
        IInvoiceHeader GetInvoiceHeader();

        [DispId(8)]
        bool PostPurchaseInvoice(string accountRef, DateTime dueDate, string details, string invNo, double netAmt, double taxAmt, string nomCode, int taxCode, int deptCode);

        [DispId(9)]
        bool PostSalesInvoice();

        /// <summary>
        /// COM has no overloading, so the type library exporter gives this second overload a
        /// decorated name. Late-bound callers reach it by DispId 10.
        /// </summary>
        [DispId(10)]
        bool PostSalesInvoice(sdoLedgerTypes LedgerType);
    }

    /// <summary>
    /// Holds the same members as ICustomerData but has its own Guid, so COM sees two distinct
    /// types. GetSupplier and GetCustomer both return an AccountData, which implements both.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("052304DF-BD39-47DC-B28D-3564F64CBD1C")]
    public interface ISupplierData
    {
        [DispId(1)]
        Boolean MoveFirst();
        [DispId(2)]
        bool MoveNext();
        [DispId(3)]
        bool MovePrev();
        [DispId(4)]
        bool MoveLast();
        [DispId(5)]
        void Move(int recno);
        [DispId(6)]
        bool IsBOF();
        [DispId(7)]
        bool IsEOF();
        [DispId(8)]
        bool Find(string accRef, bool partial);
        [DispId(9)]
        bool AddNew();
        [DispId(10)]
        bool Edit();
        [DispId(11)]
        bool Remove();
        [DispId(12)]
        bool Update();
        [DispId(13)]
        bool CancelUpdate();
        [DispId(14)]
        bool CanRemove();
        [DispId(15)]
        int Count();
        [DispId(16)]
        object GetField(string strField);
        [DispId(17)]
        void SetField(string strField, object value);
        [DispId(18)]
        void SetFieldAsString(string strField, string value);
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("A3E26C6E-25DA-4BCD-817D-6F66CEBC1C58")]
    public interface ICustomerData
    {
        [DispId(1)]
        Boolean MoveFirst();
        [DispId(2)]
        bool MoveNext();
        [DispId(3)]
        bool MovePrev();
        [DispId(4)]
        bool MoveLast();
        [DispId(5)]
        void Move(int recno);
        [DispId(6)]
        bool IsBOF();
        [DispId(7)]
        bool IsEOF();
        [DispId(8)]
        bool Find(string accRef, bool partial);
        [DispId(9)]
        bool AddNew();
        [DispId(10)]
        bool Edit();
        [DispId(11)]
        bool Remove();
        [DispId(12)]
        bool Update();
        [DispId(13)]
        bool CancelUpdate();
        [DispId(14)]
        bool CanRemove();
        [DispId(15)]
        int Count();
        [DispId(16)]
        object GetField(string strField);
        [DispId(17)]
        void SetField(string strField, object value);
        [DispId(18)]
        void SetFieldAsString(string strField, string value);
    }

    /// <summary>
    /// Each property name is used verbatim as the library field name when PostSalesInvoice copies
    /// the header. Renaming a property changes which field is written. All 64 properties are copied
    /// on every post, including ones the caller never set.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("C55CAC3B-A07D-4F09-9E8E-4E2B7E934146")]
    public interface IInvoiceHeader
    {
        [DispId(1)]
        string ACCOUNT_REF { get; set; }
        [DispId(2)]
        string ADDRESS_1 { get; set; }
        [DispId(3)]
        string ADDRESS_2 { get; set; }
        [DispId(4)]
        string ADDRESS_3 { get; set; }
        [DispId(5)]
        string ADDRESS_4 { get; set; }
        [DispId(6)]
        string ADDRESS_5 { get; set; }
        [DispId(7)]
        double AMOUNT_PREPAID { get; set; }
        [DispId(8)]
        string BANK_CODE { get; set; }
        [DispId(9)]
        double BASE_TOT_NET { get; set; }
        [DispId(10)]
        double BASE_TOT_TAX { get; set; }
        [DispId(11)]
        double BASE_CARR_NET { get; set; }
        [DispId(12)]
        double BASE_CARR_TAX { get; set; }
        [DispId(13)]
        double BASE_SETT_DISC_RATE { get; set; }
        [DispId(14)]
        double BASE_AMOUNT_PAID { get; set; }
        [DispId(15)]
        int CARR_DEPT_NUMBER { get; set; }
        [DispId(16)]
        double CARR_NET { get; set; }
        [DispId(17)]
        string CARR_NOM_CODE { get; set; }
        [DispId(18)]
        double CARR_TAX { get; set; }
        [DispId(19)]
        Int16 CARR_TAX_CODE { get; set; }
        [DispId(20)]
        string CONSIGNMENT_REF { get; set; }
        [DispId(21)]
        string CONTACT_NAME { get; set; }
        [DispId(22)]
        Int16 COURIER { get; set; }
        [DispId(23)]
        byte CURRENCY { get; set; }
        [DispId(24)]
        byte CURRENCY_USED { get; set; }
        [DispId(25)]
        double CUST_DISC_RATE { get; set; }
        [DispId(26)]
        string CUST_ORDER_NUMBER { get; set; }
        [DispId(27)]
        string CUST_TEL_NUMBER { get; set; }
        [DispId(28)]
        string DEL_ADDRESS_1 { get; set; }
        [DispId(29)]
        string DEL_ADDRESS_2 { get; set; }
        [DispId(30)]
        string DEL_ADDRESS_3 { get; set; }
        [DispId(31)]
        string DEL_ADDRESS_4 { get; set; }
        [DispId(32)]
        string DEL_ADDRESS_5 { get; set; }
        [DispId(33)]
        Int16 DELETED_FLAG { get; set; }
        [DispId(34)]
        string DELIVERY_NAME { get; set; }
        [DispId(35)]
        byte DISCOUNT_TYPE { get; set; }
        [DispId(36)]
        double EURO_GROSS { get; set; }
        [DispId(37)]
        double EURO_RATE { get; set; }
        [DispId(38)]
        int EXTERNAL_USAGE { get; set; }
        [DispId(39)]
        int FIRST_ITEM { get; set; }
        [DispId(40)]
        double FOREIGN_GROSS { get; set; }
        [DispId(41)]
        double FOREIGN_RATE { get; set; }
        [DispId(42)]
        Int16 GLOBAL_DEPT_NUMBER { get; set; }
        [DispId(43)]
        string GLOBAL_DETAILS { get; set; }
        [DispId(44)]
        string GLOBAL_NOM_CODE { get; set; }
        [DispId(45)]
        Int16 GLOBAL_TAX_CODE { get; set; }
        [DispId(46)]
        DateTime INVOICE_DATE { get; set; }
        [DispId(47)]
        int INVOICE_NUMBER { get; set; }
        [DispId(48)]
        byte INVOICE_TYPE_CODE { get; set; }
        [DispId(49)]
        double ITEMS_NET { get; set; }
        [DispId(50)]
        double ITEMS_TAX { get; set; }
        [DispId(51)]
        string NAME { get; set; }
        [DispId(52)]
        string NOTES_1 { get; set; }
        [DispId(53)]
        string NOTES_2 { get; set; }
        [DispId(54)]
        string NOTES_3 { get; set; }
        [DispId(55)]
        string ORDER_NUMBER { get; set; }
        [DispId(56)]
        string PAYMENT_REF { get; set; }
        [DispId(57)]
        byte PAYMENT_TYPE { get; set; }
        [DispId(58)]
        byte POSTED_CODE { get; set; }
        [DispId(59)]
        byte PRINTED_CODE { get; set; }
        [DispId(60)]
        double SETTLEMENT_DISC_RATE { get; set; }
        [DispId(61)]
        Int16 SETTLEMENT_DUE_DAYS { get; set; }
        [DispId(62)]
        byte STATUS { get; set; }
        [DispId(63)]
        string TAKEN_BY { get; set; }
        [DispId(64)]
        int TOTAL_BYTES { get; set; }
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("92C97C5B-F6B6-481C-A555-1D69C29E021B")]
    public interface IInvoiceItemLineCollection
    {
        [DispId(1)]
        IInvoiceItemLine Add();

        [DispId(2)]
        void Remove(int index);

        [DispId(3)]
        IInvoiceItemLine Item(int index);
    }

    /// <summary>
    /// All 12 properties, Text included, are copied as same-named fields onto each posted line. The
    /// naming rule for the header applies here too.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("FD12F955-E69B-45F0-9DDD-380BC43D56AC")]
    public interface IInvoiceItemLine
    {
        [DispId(1)]
        string Text { get; set; }
        [DispId(2)]
        string POST_TEXT { get; set; }
        [DispId(3)]
        int SERVICE_ITEM_LINES { get; set; }
        [DispId(4)]
        double NET_AMOUNT { get; set; }
        [DispId(5)]
        double FULL_NET_AMOUNT { get; set; }
        [DispId(6)]
        double TAX_AMOUNT { get; set; }
        [DispId(7)]
        string NOMINAL_CODE { get; set; }
        [DispId(8)]
        Int16 TAX_CODE { get; set; }
        [DispId(9)]
        double TAX_RATE { get; set; }
        [DispId(10)]
        Int16 DEPT_NUMBER { get; set; }
        [DispId(11)]
        string DESCRIPTION { get; set; }
        [DispId(12)]
        double UNIT_PRICE { get; set; }
    }

    #endregion

    #region "Enums"

    /// <summary>
    /// Values are explicit because COM clients pass and receive these as plain integers.
    /// Renumbering or reordering members would change what existing callers mean.
    /// </summary>
    [ComVisible(true)]
    [Guid("2B85B4FA-71A0-42F7-B560-0427779F5627")]
    public enum sdoDiscountType
    {
        sdoNoDiscount = 0,
        sdoValueDiscount = 1,
        sdoQtyDiscountA = 2,
        sdoQtyDiscountB = 3,
        sdoQtyDiscountC = 4,
        sdoQtyDiscountD = 5,
        sdoQtyDiscountE = 6
    }

    [ComVisible(true)]
    [Guid("B94F56EF-6C79-40E9-987A-5CF4806ACB42")]
    public enum sdoInvoiceItemsType
    {
        sdoItemStock = 0,
        sdoItemService = 1,
        sdoItemQtyService = 2
    }

    [ComVisible(true)]
    [Guid("4189B2BB-547A-4B3D-A121-FF92E05943DB")]
    public enum sdoInvoiceTypes
    {
        sdoProductInvoice = 0,
        sdoSopInvoice = 1,
        sdoServiceInvoice = 2,
        sdoProductCredit = 3,
        sdoServiceCredit = 4,
        sdoProductProforma = 5,
        sdoProductQuotation = 6,
        sdoServiceProforma = 7,
        sdoServiceQuotation = 8,
        sdoSopQuote = 9,
        sdoPopQuote = 10,
        sdoSopProforma = 11,
        sdoPopProforma = 12
    }

    [ComVisible(true)]
    [Guid("0E7ACBA0-206A-4B63-BD7D-8A7242AF1FC3")]
    public enum sdoBusinessTypes
    {
        btAgriculture = 0,
        btMining = 1,
        btConstruction = 2,
        btManufacturingFoodTobaccoAlcoholAndRelatedProducts = 3,
        btManufacturingOtherNonDurableGoodsClothing = 4,
        btManufacturingDurableGoodsCars = 5,
        btTransport = 6,
        btCommunicationsElectricGasSanitary = 7,
        btWholesaleDurableGoods = 8,
        btWholesaleNonDurableGoods = 9,
        btRetail = 10,
        btAccountants = 11,
        btFinanceInsuranceRealEstate = 12,
        btBusinessServices = 13,
        btGovernmentLegalAndEducation = 14,
        btLeisureAndPersonalServices = 15,
        btMembershipNonCommercial = 16,
        btOther = 17
    }

    #endregion

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class SDO : ISDO
    {
        /// <summary>
        /// Stays null until Connect runs. Disconnect, GetSupplier, GetCustomer and both posting
        /// methods dereference it, so calling them first throws NullReferenceException.
        /// </summary>
        private IWorkSpace workSpace;
        /// <summary>
        /// Staged invoice state shared by the getters below and PostSalesInvoice. These instances
        /// are replaced, not cleared, after a successful post.
        /// </summary>
        private InvoiceHeader header = new InvoiceHeader();
        private InvoiceItemLineCollection items = new InvoiceItemLineCollection();

        /// <summary>
        /// Uses its own short-lived workspace, so the workSpace field and any open connection are
        /// left untouched. Disconnect runs whether or not the connect succeeded, but it is skipped
        /// if Connect throws.
        /// </summary>
        public bool TestConnection(string path, string username, string password, string unique)
        {
            IWorkSpace test = new WorkSpace();
            bool connected = test.Connect(path, username, password, unique);
            test.Disconnect();
            return connected;
        }

        public bool Connect(string path, string username, string password, string unique)
        {
            // Every call creates a fresh workspace. The field is assigned before the result is
            // known, so it holds the new workspace whether or not connecting succeeded.
            workSpace = new WorkSpace();
            return workSpace.Connect(path, username, password, unique);
        }

        public void Disconnect()
        {
            workSpace.Disconnect();
        }

        public ISupplierData GetSupplier()
        {
            // Each call creates a new record object from the workspace and wraps it. Callers get a
            // new wrapper rather than a shared one.
            return new AccountData(workSpace.CreateObject("PurchaseRecord"));
        }

        public ICustomerData GetCustomer()
        {
            return new AccountData(workSpace.CreateObject("SalesRecord"));
        }

        public IInvoiceItemLineCollection GetInvoiceItemCollection()
        {
            // Returns the live staged collection, not a copy, so lines added through it are what
            // the next PostSalesInvoice posts. After a successful post this field points at a new
            // collection, so callers must fetch it again.
            return items;
        }

        public IInvoiceHeader GetInvoiceHeader()
        {
            // Hands out the live staged header. A reference taken before a successful post no
            // longer feeds later posts, because that post swaps in a new header.
            return header;
        }

        /// <summary>
        /// Builds a one-line purchase post directly from the arguments, without touching the staged
        /// sales header or lines. For example, accountRef "A1", netAmt 100 and taxAmt 20 yield one
        /// header for A1 and one item carrying 100 net and 20 tax.
        /// </summary>
        public bool PostPurchaseInvoice(string accountRef, DateTime dueDate, string details, string invNo, double netAmt, double taxAmt, string nomCode, int taxCode, int deptCode)
        {
            dynamic post = workSpace.CreateObject("TransactionPost");
            post.Header.SetField("ACCOUNT_REF", accountRef);
            post.Header.SetField("DUE_DATE", dueDate);
            post.Header.SetField("INV_REF", invNo);
            post.Header.SetField("DETAILS", details);
            dynamic item = post.Items.Add();
            item.SetField("NOMINAL_CODE", nomCode);
            // The same details text goes on both the header and the single item line.
            item.SetField("DETAILS", details);
            item.SetField("NET_AMOUNT", netAmt);
            item.SetField("TAX_AMOUNT", taxAmt);
            item.SetField("TAX_CODE", taxCode);
            item.SetField("DEPT_NUMBER", deptCode);
            // The dynamic result of Update is converted to bool on return. No state is kept here,
            // so nothing needs resetting.
            return post.Update();
        }

        public bool PostSalesInvoice()
        {
            // The parameterless overload posts with sdoLedgerInvoice as the ledger type.
            return PostSalesInvoice(sdoLedgerTypes.sdoLedgerInvoice);
        }

        public bool PostSalesInvoice(sdoLedgerTypes LedgerType)
        {
            dynamic post = workSpace.CreateObject("InvoicePost");
            // The ledger type is set on the post object before any header or line fields are
            // copied into it.
            post.Type = LedgerType;
            // The interface type, not the runtime type of header, decides which properties are
            // copied.
            CopyFields(typeof(IInvoiceHeader), header, post.Header);
            foreach (IInvoiceItemLine line in items.Lines)
            {
                // Each staged line gets its own fresh item from post.Items.Add. With three staged
                // lines, this makes three Add calls and 36 SetField calls, on top of the 64 made
                // for the header.
                CopyFields(typeof(IInvoiceItemLine), line, post.Items.Add());
            }
            bool posted = post.Update();
            // The staged state is reset only on success. On failure, the header and lines stay as
            // they were, so the caller can correct them and call again.
            if (posted)
            {
                header = new InvoiceHeader();
                items = new InvoiceItemLineCollection();
            }
            return posted;
        }

        /// <summary>
        /// Sets each property of the interface type, read from source, as the field of that name.
        /// </summary>
        private static void CopyFields(Type type, object source, dynamic target)
        {
            // GetProperties on an interface lists only that interface's own declared properties.
            // Extra members on the runtime class of source are never copied.
            foreach (PropertyInfo property in type.GetProperties())
            {
                // SetField is bound at run time through dynamic, since target comes from the
                // library as an untyped object. Each value is read through the interface's
                // property and passed boxed.
                target.SetField(property.Name, property.GetValue(source));
            }
        }
    }
}
