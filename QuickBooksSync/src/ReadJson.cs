/*
 * Turns JSON text into lists of sync objects (customers, items, invoices and payments) and pulls
 * an error message out of a response. Each converter walks the input the same way. It parses the
 * text, takes the first top-level property, treats its value as an array, and for each element
 * loops over that element's properties, copying recognised keys onto a new object through a
 * switch. Nested objects such as addresses, invoice lines and applied invoices get their own inner
 * walk. Each assignment sits in its own try, so one unreadable value leaves only that field
 * unchanged. The methods keep no shared state and can be called in any order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Logs;

namespace QuickBooksSync
{
    /// <summary>
    /// Every method here is static and reads only its string argument, so nothing carries over from
    /// one call to the next.
    /// </summary>
    public class ReadJson
    {
        /// <summary>
        /// Builds one QBCustomer per element of the array held by the first top-level property.
        /// Keys are compared after ToLower, so "DisplayName" and "displayname" both fill Name.
        /// Billing and shipping addresses, primary phone, mobile and email are nested objects, and
        /// each is read by its own inner loop. If an exception escapes the field guards, it is
        /// logged and the customers finished so far are returned. The result is therefore never
        /// null, though it may be empty or partial.
        /// </summary>
        public static List<QBCustomer> ConvertJsontoListCustomers(string json)
        {
            // Declared before the try so that the return after the catch can still hand back the
            // customers added before a failure.
            List<QBCustomer> list = new List<QBCustomer>();
            try
            {
                // JObject.Parse throws on malformed text or on a root that is not an object. The
                // outer catch logs that and the method returns an empty list.
                JObject jobject = JObject.Parse(json);
                // Only the first top-level property is read, and any later properties of the root
                // are ignored. For an empty root object First is null, the cast yields null, and
                // reading Value throws into the outer catch.
                var t = jobject.First;
                var ts = ((JProperty)t).Value;

                // Steps from the container down to its first element. An empty array makes this
                // null, so the loop never runs and an empty list is returned.
                ts = ts.First;

                // Each pass turns one array element into one customer and then moves on with Next,
                // which is null after the last element.
                while (ts != null)
                {
                    // A new customer is made for each element so that fields never leak between
                    // elements. Keys the JSON omits keep whatever value QBCustomer starts with.
                    QBCustomer customer = new QBCustomer();
                    // tstr visits the element's properties in document order. If a key appears
                    // twice, the later value overwrites the earlier one.
                    var tstr = ts.First;
                    while (tstr != null)
                    {
                        // These casts sit outside the per-key try. A child that is not a JProperty
                        // therefore throws to the outer catch and ends the whole conversion, not
                        // just this customer.
                        string fullkey = ((JProperty)tstr).Name;
                        // For simple values ToString gives the bare text without JSON quotes. For
                        // nested objects it gives JSON text, which the nested cases below ignore
                        // in favour of walking the tokens.
                        string fullValue = ((JProperty)tstr).Value.ToString();
                        try
                        {
                            // Lower-casing makes the match case-insensitive. There is no default
                            // branch, so unrecognised keys are skipped.
                            switch (fullkey.ToLower())
                            {
                                // The id is kept as text with no numeric parse, so any id format
                                // passes through unchanged.
                                case "id":
                                    try
                                    {
                                        customer.ID = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // A JSON boolean reaches Boolean.Parse as "True" or "False" and
                                // parses. Any other text, such as "yes", throws, and the empty
                                // catch leaves Taxable as it was.
                                case "taxable":
                                    try
                                    {
                                        customer.Taxable = Boolean.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "salestaxname":
                                    try
                                    {
                                        customer.SalesTaxName = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Parsed with the same rule as Taxable: only text Boolean.Parse
                                // accepts changes the flag.
                                case "billwithparent":
                                    try
                                    {
                                        customer.BillWithParent = Boolean.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "parentcustomername":
                                    try
                                    {
                                        customer.ParentCustomerName = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "givenname":
                                    try
                                    {
                                        customer.GivenName = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "familyname":
                                    try
                                    {
                                        customer.FamilyName = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // An explicit fully qualified name wins. If it is absent or empty,
                                // a name is assembled from the given and family names after the
                                // key loop.
                                case "fullyqualifiedname":
                                    try
                                    {
                                        customer.FullyQualifiedName = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "preferredpaymentmethod":
                                    try
                                    {
                                        customer.PreferredPaymentMethod = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "currency":
                                    try
                                    {
                                        customer.Currency = fullValue;
                                    }
                                    catch
                                    {

                                    }
                                    break;
                                // The JSON display name is stored in the customer's Name property.
                                case "displayname":
                                    try
                                    {
                                        customer.Name = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Company name is copied as plain text, with no quote stripping,
                                // unlike the nested address values.
                                case "companyname":
                                    try
                                    {
                                        customer.CompanyName = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Same rule as the other flags: a value Boolean.Parse rejects
                                // leaves IsJob unchanged.
                                case "isjob":
                                    try
                                    {
                                        customer.IsJob = Boolean.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // The address is a nested object, so its fields are walked
                                // directly instead of using fullValue. Only the seven keys listed
                                // are copied, and any other address key is skipped.
                                case "billaddr":
                                    {
                                        // tstr.First is the address object and its First is the
                                        // object's first field. For an empty object {} tsx becomes
                                        // null and no address field is set.
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            string key = ((JProperty)tsx).Name;
                                            // Replace removes every double-quote character, so a
                                            // value such as Suite "B" is stored as Suite B.
                                            string value = ((JProperty)tsx).Value.ToString().Replace("\"", "");
                                            try
                                            {
                                                // Inner keys are lower-cased too, so "Line1" and
                                                // "line1" both match.
                                                switch (key.ToLower())
                                                {
                                                    case "line1":
                                                        try
                                                        {
                                                            // Writes through the BillAddress object the customer
                                                            // already holds. This method never creates one, so
                                                            // an exception here is caught and only this field is
                                                            // skipped.
                                                            customer.BillAddress.Addr1 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "line2":
                                                        try
                                                        {
                                                            customer.BillAddress.Addr2 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "line3":
                                                        try
                                                        {
                                                            customer.BillAddress.Addr3 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "line4":
                                                        try
                                                        {
                                                            customer.BillAddress.Addr4 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "city":
                                                        try
                                                        {
                                                            customer.BillAddress.City = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    // The country subdivision code is stored in State.
                                                    case "countrysubdivisioncode":
                                                        try
                                                        {
                                                            customer.BillAddress.State = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "postalcode":
                                                        try
                                                        {
                                                            customer.BillAddress.PostalCode = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            // The advance sits outside the try, so a failed
                                            // address field still moves the loop on to the next
                                            // one.
                                            tsx = tsx.Next;
                                        }
                                    }
                                    break;
                                // Same walk as billaddr, filling ShipAddress instead.
                                case "shipaddr":
                                    {
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            string key = ((JProperty)tsx).Name;
                                            // Quotes are stripped here just as for the billing
                                            // address.
                                            string value = ((JProperty)tsx).Value.ToString().Replace("\"", "");
                                            try
                                            {
                                                switch (key.ToLower())
                                                {
                                                    case "line1":
                                                        try
                                                        {
                                                            customer.ShipAddress.Addr1 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "line2":
                                                        try
                                                        {
                                                            customer.ShipAddress.Addr2 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "line3":
                                                        try
                                                        {
                                                            customer.ShipAddress.Addr3 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "line4":
                                                        try
                                                        {
                                                            customer.ShipAddress.Addr4 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "city":
                                                        try
                                                        {
                                                            customer.ShipAddress.City = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    // As for billing, the subdivision code is stored in
                                                    // State.
                                                    case "countrysubdivisioncode":
                                                        try
                                                        {
                                                            customer.ShipAddress.State = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "postalcode":
                                                        try
                                                        {
                                                            customer.ShipAddress.PostalCode = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            tsx = tsx.Next;
                                        }
                                    }
                                    break;
                                // Of the primary phone object only FreeFormNumber is used, and it
                                // is stored in Phone. Other keys in that object are ignored.
                                case "primaryphone":
                                    {
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            string key = ((JProperty)tsx).Name;
                                            // The phone number has double quotes stripped like the
                                            // address values.
                                            string value = ((JProperty)tsx).Value.ToString().Replace("\"", "");
                                            try
                                            {
                                                switch (key.ToLower())
                                                {
                                                    case "freeformnumber":
                                                        try
                                                        {
                                                            customer.Phone = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            tsx = tsx.Next;
                                        }
                                    }
                                    break;
                                // The mobile number's FreeFormNumber is stored in AltPhone. If
                                // both phone objects are present, Phone and AltPhone are filled
                                // independently.
                                case "mobile":
                                    {
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            string key = ((JProperty)tsx).Name;
                                            string value = ((JProperty)tsx).Value.ToString().Replace("\"", "");
                                            try
                                            {
                                                switch (key.ToLower())
                                                {
                                                    case "freeformnumber":
                                                        try
                                                        {
                                                            customer.AltPhone = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            tsx = tsx.Next;
                                        }
                                    }
                                    break;
                                // Of the email object only the Address key is read, and it is
                                // stored in Email with quotes removed.
                                case "primaryemailaddr":
                                    {
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            string key = ((JProperty)tsx).Name;
                                            string value = ((JProperty)tsx).Value.ToString().Replace("\"", "");
                                            try
                                            {
                                                switch (key.ToLower())
                                                {
                                                    case "address":
                                                        try
                                                        {
                                                            customer.Email = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            tsx = tsx.Next;
                                        }
                                    }
                                    break;
                            }
                        }
                        catch
                        {
                        }
                        // Advancing after the try/catch means a key that throws never stalls the
                        // loop.
                        tstr = tstr.Next;
                    }
                    // Fallback name for when no FullyQualifiedName was supplied. With GivenName
                    // "A" and FamilyName "B" it becomes "A B". With only FamilyName "B" it is "B",
                    // and with neither it stays "". Each test compares against the empty string,
                    // so only an exactly empty value counts as missing.
                    if (customer.FullyQualifiedName == "")
                    {
                        string fullname = "";
                        if (customer.GivenName != "")
                        {
                            fullname = customer.GivenName;
                            if (customer.FamilyName != "")
                                fullname = fullname + " " + customer.FamilyName;
                        }
                        else if (customer.FamilyName != "")
                            fullname = customer.FamilyName;
                        customer.FullyQualifiedName = fullname;
                    }
                    // The customer is appended even if none of its keys matched, giving one entry
                    // per array element up to any failure.
                    list.Add(customer);
                    ts = ts.Next;
                }
                // Success path. The later return serves the path where the catch has run.
                return list;
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown. The caller receives the list as it
                // stood when the failure happened.
                Log.Add(e);
            }
            return list;
        }
        /// <summary>
        /// Same array walk as the customer converter, producing QBItem objects. Keys are matched
        /// exactly, so "Id" matches but "id" does not. Unlike the other converters, an exception
        /// that escapes the field guards makes this method return null rather than a partial list,
        /// so callers must check for null.
        /// </summary>
        public static List<QBItem> ConvertJsontoListItems(string json)
        {
            
            try
            {
                // Declared inside the try, which is why the failure path cannot return it and
                // falls through to return null.
                List<QBItem> list = new List<QBItem>();               
                JObject jobject = JObject.Parse(json);
                var t = jobject.First;
                var ts = ((JProperty)t).Value;

                // An empty array leaves ts null and the method returns an empty, non-null list.
                ts = ts.First;
                while (ts != null)
                {
                    QBItem item = new QBItem();
                    var tstr = ts.First;
                    while (tstr != null)
                    {
                        string fullkey = ((JProperty)tstr).Name;
                        // The casts above are outside the inner try, so a malformed element aborts
                        // the whole conversion and yields null.
                        string fullValue = ((JProperty)tstr).Value.ToString();
                        try
                        {
                            // No ToLower here: matching is case-sensitive and depends on the exact
                            // casing of the JSON keys.
                            switch (fullkey)
                            {
                                // The item id is kept as text.
                                case "Id":
                                    try
                                    {
                                        item.Id = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "Name":
                                    try
                                    {
                                        item.Name = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "Description":
                                    try
                                    {
                                        item.Description = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "PartNumber":
                                    try
                                    {
                                        item.PartNumber = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Double.Parse reads the text using the current culture. Text it
                                // cannot read throws, and Price keeps its prior value.
                                case "Price":
                                    try
                                    {
                                        item.Price = Double.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Cost follows the same parsing rule as Price.
                                case "Cost":
                                    try
                                    {
                                        item.Cost = Double.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // The item type is stored lower-cased, so "Inventory" becomes
                                // "inventory".
                                case "ItemType":
                                    try
                                    {
                                        item.ItemType = fullValue.ToLower();
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Quantity on hand is parsed the same way as price and cost, so
                                // fractional quantities are allowed.
                                case "QuantityOnHand":
                                    try
                                    {
                                        item.QuantityOnHand = Double.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;                                   
                            }
                        }
                        catch
                        {                           
                        }
                        // Moves to the next key whether or not the current one was recognised or
                        // failed.
                        tstr = tstr.Next;
                    }
                    // The item is appended whether or not any key matched.
                    list.Add(item);
                    ts = ts.Next;
                }
                return list;
            }
            catch (Exception e)
            {
                Log.Add(e);
            }
            // Reached only after an exception has been logged.
            return null;
        }

        /// <summary>
        /// Builds QBInvoice objects from the array under the first top-level property, each with
        /// billing and shipping addresses and a list of invoice lines. Keys are matched exactly and
        /// their casing is mixed: "id", "invoiceNumber" and "invoiceLines" start lower case, while
        /// the rest start upper case. An exception that escapes the field guards is logged, and the
        /// invoices completed so far are returned.
        /// </summary>
        public static List<QBInvoice> ConvertInvoiceJson(string json)
        {
            // Declared before the try so that the single return at the end can hand back partial
            // results after a failure.
            List<QBInvoice> list = new List<QBInvoice>();
            
            try
            {
                JObject jobject = JObject.Parse(json);
                var t = jobject.First;
                var ts = ((JProperty)t).Value;

                // Steps from the array to its first invoice. An empty array returns an empty list.
                ts = ts.First;

                while (ts != null)
                {
                    QBInvoice invoice = new QBInvoice();
                    // A new line list for each invoice. It is attached only if an invoiceLines key
                    // is present, so otherwise listLine keeps QBInvoice's starting value.
                    List<QBInvoiceLine> lstLine = new List<QBInvoiceLine>();
                    var tstr = ts.First;
                    while (tstr != null)
                    {
                        string fullkey = ((JProperty)tstr).Name;
                        string fullValue = ((JProperty)tstr).Value.ToString();
                        try
                        {
                            // Case-sensitive match, unlike the customer converter, so "Id" would
                            // not fill InvID.
                            switch (fullkey)
                            {
                                case "id":
                                    try
                                    {
                                        invoice.InvID = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "invoiceNumber":
                                    try
                                    {
                                        invoice.InvoiceNo = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // The total is parsed as a double. A non-numeric value leaves
                                // TotalAmount unchanged.
                                case "InvoiceTotal":
                                    try
                                    {
                                        invoice.TotalAmount = Double.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // The invoice-level tax code name is stored as text with no
                                // lookup.
                                case "SalesTaxCodeName":
                                    try
                                    {
                                        invoice.SalesTaxCodeName = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "Terms":
                                    try
                                    {
                                        invoice.Terms = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // DateTime.Parse reads the text using the current culture. Text it
                                // cannot read leaves TxnDate unchanged.
                                case "Date":
                                    try
                                    {
                                        invoice.TxnDate = DateTime.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Due date is parsed by the same rule as the transaction date.
                                case "DueDate":
                                    try
                                    {
                                        invoice.DueDate = DateTime.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // Surrounding whitespace is trimmed from the PO number. The other
                                // text fields of the invoice are stored as given.
                                case "PONumber":
                                    try
                                    {
                                        invoice.PONumber = fullValue.Trim();
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "CustomerName":
                                    try
                                    {
                                        invoice.CustomerName = fullValue;
                                    }
                                    catch
                                    {

                                    }
                                    break;
                                // Same address walk as for customers, but with exact keys such as
                                // "Line1" and "CountrySubDivisionCode", so a key spelled "line1"
                                // is skipped here.
                                case "BillingAddr":
                                    {
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            string key = ((JProperty)tsx).Name;
                                            // Double quotes are stripped from address values, as
                                            // in the customer converter.
                                            string value = ((JProperty)tsx).Value.ToString().Replace("\"", "");
                                            try
                                            {
                                                // Exact key comparison. Only the seven listed
                                                // address keys are copied.
                                                switch (key)
                                                {
                                                    case "Line1":
                                                        try
                                                        {
                                                            invoice.BillAddress.Addr1 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "Line2":
                                                        try
                                                        {
                                                            invoice.BillAddress.Addr2 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "Line3":
                                                        try
                                                        {
                                                            invoice.BillAddress.Addr3 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "Line4":
                                                        try
                                                        {
                                                            invoice.BillAddress.Addr4 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "City":
                                                        try
                                                        {
                                                            invoice.BillAddress.City = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "CountrySubDivisionCode":
                                                        try
                                                        {
                                                            // The subdivision code fills State, matching the
                                                            // customer mapping.
                                                            invoice.BillAddress.State = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "PostalCode":
                                                        try
                                                        {
                                                            invoice.BillAddress.PostalCode = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            // The advance sits outside the try, so one failing
                                            // address field does not stop the rest.
                                            tsx = tsx.Next;
                                        }
                                    }
                                    break;
                                // Shipping address, read with the same rules as BillingAddr.
                                case "ShippingAddr":
                                    {
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            string key = ((JProperty)tsx).Name;
                                            string value = ((JProperty)tsx).Value.ToString().Replace("\"", "");
                                            try
                                            {
                                                switch (key)
                                                {
                                                    case "Line1":
                                                        try
                                                        {
                                                            invoice.ShipAddress.Addr1 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "Line2":
                                                        try
                                                        {
                                                            invoice.ShipAddress.Addr2 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "Line3":
                                                        try
                                                        {
                                                            invoice.ShipAddress.Addr3 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "Line4":
                                                        try
                                                        {
                                                            invoice.ShipAddress.Addr4 = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "City":
                                                        try
                                                        {
                                                            invoice.ShipAddress.City = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "CountrySubDivisionCode":
                                                        try
                                                        {
                                                            invoice.ShipAddress.State = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                    case "PostalCode":
                                                        try
                                                        {
                                                            invoice.ShipAddress.PostalCode = value;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            tsx = tsx.Next;
                                        }
                                    }
                                    break;
                                // tsx steps over the array of line objects and tsxc over the
                                // properties of one line. Each array element produces one
                                // QBInvoiceLine in array order, even if none of its keys matched.
                                case "invoiceLines":
                                    {
                                        // tstr.First is the lines array and its First is the first
                                        // line object. An empty array leaves the invoice with an
                                        // empty line list.
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        while (tsx != null)
                                        {
                                            // tsxc starts at the line object's first property. An
                                            // empty object yields a line holding only its initial
                                            // values.
                                            var tsxc = tsx.First;
                                            QBInvoiceLine line = new QBInvoiceLine();
                                            while (tsxc != null)
                                            {
                                                // This cast is outside the innermost try. A
                                                // non-property child escapes to the invoice-level
                                                // catch, which skips the assignment of the line list
                                                // for this invoice.
                                                string key = ((JProperty)tsxc).Name;
                                                // Unlike the address loops, line values keep any
                                                // double quotes.
                                                string value = ((JProperty)tsxc).Value.ToString();
                                                try
                                                {
                                                    switch (key)
                                                    {
                                                        case "Description":
                                                            try
                                                            {
                                                                line.Description = value;
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        // The JSON ClassName is stored in the line's Class
                                                        // property.
                                                        case "ClassName":
                                                            try
                                                            {
                                                                line.Class = value;
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        // The item's name is stored in ItemFullName.
                                                        case "ItemName":
                                                            try
                                                            {
                                                                line.ItemFullName = value;
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        // Rate, Amount and Quantity are each parsed from
                                                        // their own key and stored as given. None is
                                                        // computed from the others.
                                                        case "Rate":
                                                            try
                                                            {
                                                                line.Rate = double.Parse(value);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        case "Amount":
                                                            try
                                                            {
                                                                line.Amount = double.Parse(value);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        case "Quantity":
                                                            try
                                                            {
                                                                line.Quantity = double.Parse(value);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        // IsTaxable needs text Boolean.Parse accepts.
                                                        // Otherwise the line keeps its initial value.
                                                        case "IsTaxable":
                                                            try
                                                            {
                                                                line.IsTaxable = bool.Parse(value);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        // The JSON key SalesTaxName fills SalesTaxCode.
                                                        case "SalesTaxName":
                                                            try
                                                            {
                                                                line.SalesTaxCode = value;
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                        // The type is stored lower-cased, and IsDiscount is
                                                        // set when it equals "discount" in any casing, for
                                                        // example "Discount". The flag is only ever set to
                                                        // true here, never cleared.
                                                        case "ItemType":
                                                            try
                                                            {
                                                                line.ItemType = value.ToLower();
                                                                if (value.ToLower() == "discount")
                                                                    line.IsDiscount = true;
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            break;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                                // Moves to the next property of the same line. The
                                                // lines array itself advances below.
                                                tsxc = tsxc.Next;
                                            }
                                            // The line is appended after all its properties are
                                            // read, so its fields are complete when it joins the
                                            // list.
                                            lstLine.Add(line);
                                            tsx = tsx.Next;
                                        }
                                        // Reached only when the whole array has been walked. If an
                                        // exception escapes the loop, this assignment is skipped
                                        // and the invoice keeps its previous listLine.
                                        invoice.listLine = lstLine;
                                    }
                                    break;
                            }
                        }
                        catch
                        {
                        }
                        tstr = tstr.Next;
                    }
                    // The invoice is appended even if it has no lines or none of its keys matched.
                    list.Add(invoice);
                    ts = ts.Next;
                }
                
            }
            catch (Exception e)
            {
                Log.Add(e);
            }
            // Single exit for both success and failure. After a failure the list holds the
            // invoices finished before the exception.
            return list;
        }

        /// <summary>
        /// Builds QBPayment objects, each carrying the list of invoices listed under its
        /// invoiceList key. Keys are matched exactly. An invoice entry is kept only if it ends up
        /// with a non-empty invoice number. Failures that escape the field guards are logged, and
        /// the payments completed so far are returned.
        /// </summary>
        public static List<QBPayment> ConvertQBPaymentJson(string json)
        {
            // Declared before the try so partial results survive a failure and are returned.
            List<QBPayment> lstPayments = new List<QBPayment>();
            try
            {
                JObject jobject = JObject.Parse(json);
                var t = jobject.First;
                var ts = ((JProperty)t).Value;

                // Steps from the array to its first payment. An empty array yields an empty list.
                ts = ts.First;

                while (ts != null)
                {
                    QBPayment payment = new QBPayment();
                    var tstr = ts.First;
                    while (tstr != null)
                    {
                        string fullkey = ((JProperty)tstr).Name;
                        string fullValue = ((JProperty)tstr).Value.ToString();
                        try
                        {
                            // Case-sensitive match, so the JSON keys must use exactly this casing.
                            switch (fullkey)
                            {
                                case "id":
                                    try
                                    {
                                        payment.id = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "RefNumber":
                                    try
                                    {
                                        payment.RefNumber = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // The payment date is parsed with the current culture. Unreadable
                                // text leaves Date unchanged.
                                case "Date":
                                    try
                                    {
                                        payment.Date = DateTime.Parse(fullValue);
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "PaymentMethod":
                                    try
                                    {
                                        payment.PaymentMethod = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                case "Memo":
                                    try
                                    {
                                        payment.Memo = fullValue;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                // The customer name is trimmed here, unlike in the invoice
                                // converter, where it is stored as given.
                                case "CustomerName":
                                    try
                                    {
                                        payment.CustomerName = fullValue.Trim();
                                    }
                                    catch
                                    {

                                    }
                                    break;
                                // The extra braces only scope the block. Parsing follows the same
                                // rule as the other numeric cases.
                                case "TotalAmount":
                                    {
                                        try
                                        {
                                            payment.TotalAmount = Double.Parse(fullValue);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;
                                // Each element of invoiceList becomes a QBInvoice that holds only
                                // InvoiceNo and TotalAmount. The entry's Amount is stored in
                                // TotalAmount.
                                case "invoiceList":
                                    {
                                        // Two steps down: from the property to its array, then to
                                        // the array's first entry.
                                        var tsx = tstr.First;
                                        tsx = tsx.First;
                                        // A new list for each invoiceList key. It replaces
                                        // payment.lstInvoice once the walk finishes.
                                        List<QBInvoice> lstInvoice = new List<QBInvoice>();
                                        while (tsx != null)
                                        {
                                            var tsxc = tsx;
                                            if (tsxc != null)
                                            {
                                                QBInvoice invoice = new QBInvoice();
                                                // item walks the properties of one invoice entry in
                                                // document order.
                                                var item = tsxc.First;
                                                while (item != null)
                                                {
                                                    string keyitem = ((JProperty)item).Name;
                                                    // Values are kept with any quotes, as in the
                                                    // invoice-line loop.
                                                    string valueitem = ((JProperty)item).Value.ToString();
                                                    try
                                                    {
                                                        // Only InvoiceNumber and Amount are recognised, and
                                                        // both are matched exactly. Other keys in the entry
                                                        // are ignored.
                                                        switch (keyitem)
                                                        {
                                                            case "InvoiceNumber":
                                                                try
                                                                {
                                                                    invoice.InvoiceNo = valueitem;
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                break;
                                                            case "Amount":
                                                                try
                                                                {
                                                                    // The entry amount is parsed as a double. Unreadable
                                                                    // text leaves TotalAmount unchanged, and the entry
                                                                    // can still be kept if it has a number.
                                                                    invoice.TotalAmount = Double.Parse(valueitem);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                break;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    item = item.Next;
                                                }
                                                // An entry is kept only if InvoiceNo differs from
                                                // the empty string after the walk. For
                                                // {"InvoiceNumber":"","Amount":25} nothing is added,
                                                // and the amount is discarded with it.
                                                if (invoice.InvoiceNo != "")
                                                {
                                                    lstInvoice.Add(invoice);
                                                }
                                            }
                                            // Moves to the next entry in invoiceList whether or
                                            // not this one was kept.
                                            tsx = tsx.Next;
                                        }
                                        // Assigned after the loop. An exception escaping the walk
                                        // skips this and leaves lstInvoice as it was.
                                        payment.lstInvoice = lstInvoice;
                                    }
                                    break;
                            }
                        }
                        catch
                        {
                        }
                        tstr = tstr.Next;
                    }
                    // One payment per array element, appended in input order.
                    lstPayments.Add(payment);
                    ts = ts.Next;
                }

            }
            catch (Exception e)
            {
                Log.Add(e);
            }
            return lstPayments;
        }

        /// <summary>
        /// Looks for a "Text" field in the object held by the first top-level property and returns
        /// it. If no non-empty Text is found, the whole input string is returned unchanged. There
        /// is no try around the parsing, so input that is not a JSON object throws to the caller.
        /// For {"err":{"Code":"5","Text":"Bad value"}} the loop reads Code, then Text, and returns
        /// "Bad value".
        /// </summary>
        public static string GetMessageError(string result)
        {
            string messageerror = "";
            // Unlike the converters, a parse failure here is not caught or logged.
            JObject jobject = JObject.Parse(result);
            var t = jobject.First;
            var ts = ((JProperty)t).Value;

            // ts starts at the first property of the inner object. If that value were an array,
            // the cast below would throw, because array elements are not properties.
            ts = ts.First;

            while (ts != null)
            {
                // Each child is treated directly as a property, so the walk stays at one level and
                // does not search deeper objects.
                var tstr = (JProperty)ts;
                string fullkey = tstr.Name;
                string fullValue = tstr.Value.ToString();
                try
                {
                    // Exact, case-sensitive match, so a key spelled "text" is not found.
                    switch (fullkey)
                    {
                        case "Text":
                            try
                            {
                                messageerror = fullValue;
                            }
                            catch
                            {
                            }
                            break;
                    }
                }
                catch
                {
                }
                // The scan stops at the first non-empty Text. An empty Text is passed over and
                // scanning continues with later properties.
                if (String.IsNullOrEmpty(messageerror))
                    ts = ts.Next;
                else
                    break;
            }

            // Falling back to the raw response means the caller always gets some text back: either
            // the extracted message or the full JSON it was given.
            if (!String.IsNullOrEmpty(messageerror))
                return messageerror;
            else
                return result;

        }
    }
}
