using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Logs;

namespace QuickBooksSync
{
    /// <summary>
    /// The web-service client: reads the web records not yet in QuickBooks and reports QuickBooks
    /// ids and uploads back, as fixed in service-protocol.md. No member throws; a failure leaves a
    /// readable message in the ref string.
    /// </summary>
    public class ServiceSync
    {
        public static List<QBCustomer> GetListCustomers(ref string err, string url, string key, string token)
        {
            string reply = GetList(ref err, url, "customers", key, token);
            return reply != null ? ReadJson.ConvertJsontoListCustomers(reply) : null;
        }

        public static List<QBItem> GetListItems(ref string err, string url, string key, string token)
        {
            string reply = GetList(ref err, url, "items", key, token);
            return reply != null ? ReadJson.ConvertJsontoListItems(reply) : null;
        }

        public static List<QBInvoice> GetInvoices(ref string err, string url, string key, string token)
        {
            string reply = GetList(ref err, url, "invoices", key, token);
            return reply != null ? ReadJson.ConvertInvoiceJson(reply) : null;
        }

        public static List<QBPayment> GetPayments(ref string err, string url, string key, string token)
        {
            string reply = GetList(ref err, url, "payments", key, token);
            return reply != null ? ReadJson.ConvertQBPaymentJson(reply) : null;
        }

        /// <summary>
        /// Links the web customer webId to the QuickBooks customer listId. Returns "Success", or
        /// the failure message that is also put in err.
        /// </summary>
        public static string UpdateCustomerQBID(ref string err, string listId, string webId, string url, string key, string token, bool isJob)
        {
            JObject body = new JObject { ["QBDKEY"] = key, ["QBDToken"] = token, ["Id"] = webId, ["QBDId"] = listId, ["IsJob"] = isJob ? "true" : "false" };
            return Post(ref err, url, "customers/qbid", body.ToString(Formatting.None)) ? "Success" : err;
        }

        /// <summary>
        /// Links the web item webId to the QuickBooks item listId. Returns "Success", or the
        /// failure message that is also put in err.
        /// </summary>
        public static string UpdateItemQBID(ref string err, string listId, string webId, string url, string key, string token, bool isInventory)
        {
            JObject body = new JObject { ["QBDKEY"] = key, ["QBDToken"] = token, ["Id"] = webId, ["QBDId"] = listId, ["IsInventory"] = isInventory ? "true" : "false" };
            return Post(ref err, url, "items/qbid", body.ToString(Formatting.None)) ? "Success" : err;
        }

        /// <summary>
        /// Links the web invoice webId to the QuickBooks transaction txnId; msg is set only on
        /// failure.
        /// </summary>
        public static void UpdateInvoiceQBID(ref string msg, string txnId, string webId, string invoiceNo, string url, string key, string token)
        {
            JObject body = new JObject { ["QBDKEY"] = key, ["QBDToken"] = token, ["Id"] = webId, ["InvoiceNumber"] = invoiceNo, ["QBDId"] = txnId };
            Post(ref msg, url, "invoices/qbid", body.ToString(Formatting.None));
        }

        /// <summary>
        /// Links the web payment webId to the QuickBooks transaction txnId; msg is set only on
        /// failure.
        /// </summary>
        public static void UpdatePaymentQBID(ref string msg, string txnId, string webId, string refNumber, string url, string key, string token)
        {
            JObject body = new JObject { ["QBDKEY"] = key, ["QBDToken"] = token, ["Id"] = webId, ["RefNumber"] = refNumber, ["QBDId"] = txnId };
            Post(ref msg, url, "payments/qbid", body.ToString(Formatting.None));
        }

        /// <summary>
        /// Uploads a WriteJson customer document as it is; resp is set only on failure.
        /// </summary>
        public static bool CreateCustomer(ref string resp, string url, string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                resp = "The customer could not be written as JSON, so nothing was sent.";
                return false;
            }

            return Post(ref resp, url, "customers", json);
        }

        /// <summary>
        /// Uploads a WriteJson item document as it is; resp is set only on failure.
        /// </summary>
        public static bool CreateItem(ref string resp, string url, string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                resp = "The item could not be written as JSON, so nothing was sent.";
                return false;
            }

            return Post(ref resp, url, "items", json);
        }

        /// <summary>
        /// Uploads the note whole; the caller has put the Key and Token in it. Returns "Success",
        /// or the failure message that is also put in resp.
        /// </summary>
        public static string UploadCustomerNote(ref string resp, string url, CustomerNote note)
        {
            return Post(ref resp, url, "customernotes", JsonConvert.SerializeObject(note)) ? "Success" : resp;
        }

        /// <summary>
        /// Returns the list reply, or null with err set.
        /// </summary>
        private static string GetList(ref string err, string url, string path, string key, string token)
        {
            string query = "?QBDKEY=" + Uri.EscapeDataString(key ?? "") + "&QBDToken=" + Uri.EscapeDataString(token ?? "");
            return Send(ref err, url, path, query, null);
        }

        /// <summary>
        /// Posts json and returns true when the service answers "Success"; otherwise err gets the
        /// service's message.
        /// </summary>
        private static bool Post(ref string err, string url, string path, string json)
        {
            string reply = Send(ref err, url, path, null, json);
            if (reply == null)
                return false;

            string message = ReadMessage(reply, "The service sent an unreadable reply.");
            if (message == "Success")
                return true;

            err = message;
            return false;
        }

        /// <summary>
        /// GETs (json null) or POSTs to url/path and returns the reply body. On a network error or
        /// a non-2xx status it returns null, with the service's message, or the error, in err.
        /// </summary>
        private static string Send(ref string err, string url, string path, string query, string json)
        {
            string address = url.TrimEnd('/') + "/" + path;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    if (json == null)
                        return client.DownloadString(address + query);

                    client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                    return client.UploadString(address, json);
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
                err = "The service at " + address + " failed: " + ex.Message;
                try
                {
                    WebResponse response = (ex as WebException)?.Response;
                    if (response != null)
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            err = ReadMessage(reader.ReadToEnd(), err);
                        }
                    }
                }
                catch (Exception ex1)
                {
                    Log.Add(ex1);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the Text of the reply's first property, or fallback when there is none.
        /// </summary>
        private static string ReadMessage(string reply, string fallback)
        {
            try
            {
                string message = ReadJson.GetMessageError(reply);
                if (!string.IsNullOrEmpty(message))
                    return message;
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }

            return fallback;
        }
    }
}
