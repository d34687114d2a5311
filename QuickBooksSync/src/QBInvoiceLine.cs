/*
 * Holds one invoice line's item reference, quantity, pricing, description, class and tax flags as
 * settable properties, and its constructor gives every text field an empty string instead of null.
 */
using System;

namespace QuickBooksSync
{
    public class QBInvoiceLine
    {
        public string ItemFullName { get; set; }
        public string ItemListID { get; set; }
        public double Quantity { get; set; }
        public double Amount { get; set; }
        public double Rate { get; set; }
        public string Description { get; set; }
        public string Class { get; set; }
        public string ItemType { get; set; }
        public Boolean IsDiscount { get; set; }
        public Boolean IsTaxable { get; set; }
        public string SalesTaxCode { get; set; }

        /// <summary>
        /// Quantity starts at 1 and Amount at 0, while Rate is not assigned here and so keeps the
        /// double default of 0.
        /// </summary>
        public QBInvoiceLine()
        {
            ItemFullName = "";
            ItemListID = "";
            Quantity = 1;
            Amount = 0;
            Description = "";
            Class = "";
            ItemType = "";
            IsTaxable = false;
            IsDiscount = false;
            SalesTaxCode = "";
        }
        
    }
}
