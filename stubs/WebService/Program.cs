// Stand-in for the company's web service. A small HTTP server on 127.0.0.1 that keeps each account's
// customers, items, invoices, payments and customer notes in one JSON data file, serves the records not yet
// linked to QuickBooks, stores the QuickBooks ids and uploads it is sent, and writes every change back to
// the file. Started as: mono WebService.exe <port> <data.json>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebService {
	public static class Program {
		/// <summary>Path segment to the account's collection and the key its records are found by.</summary>
		private static readonly Dictionary<string, (string List, string IdKey)> _collections = new() {
			["customers"] = ("Customers", "Id"),
			["items"] = ("Items", "Id"),
			["invoices"] = ("Invoices", "id"),
			["payments"] = ("Payments", "id"),
			["customernotes"] = ("CustomerNotes", null),
		};

		private static string _dataPath;
		private static JObject _data;

		public static void Main(string[] args) {
			_dataPath = args[1];
			_data = JObject.Parse(File.ReadAllText(_dataPath));
			HttpListener listener = new();
			listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
			listener.Start();
			Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
			while (true) {
				HttpListenerContext context = listener.GetContext();
				JObject reply;
				int status;
				try {
					status = Handle(context.Request, out reply);
				} catch (Exception e) {
					status = Error(400, "The request cannot be read: " + e.Message, out reply);
				}
				byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>Answers one request; the paths are matched on their last segments, under any prefix.</summary>
		private static int Handle(HttpListenerRequest request, out JObject reply) {
			string[] segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			bool isQbid = segments.Length > 1 && segments[segments.Length - 1] == "qbid";
			string name = segments.Length == 0 ? "" : segments[segments.Length - (isQbid ? 2 : 1)];
			bool isGet = request.HttpMethod == "GET";
			if (!_collections.TryGetValue(name, out var collection)
				|| (isGet ? isQbid || name == "customernotes" : request.HttpMethod != "POST")
				|| (isQbid && collection.IdKey == null))
				return Error(404, "Not found: " + request.HttpMethod + " " + request.Url.AbsolutePath, out reply);

			JObject body = null;
			if (!isGet) {
				using StreamReader reader = new(request.InputStream, Encoding.UTF8);
				body = JObject.Parse(reader.ReadToEnd());
			}
			string key = request.QueryString["QBDKEY"] ?? (string)body?["QBDKEY"];
			string token = request.QueryString["QBDToken"] ?? (string)body?["QBDToken"];
			JObject account = ((JArray)_data["Accounts"]).OfType<JObject>()
				.FirstOrDefault(a => (string)a["QBDKEY"] == key && (string)a["QBDToken"] == token);
			if (key == null || token == null || account == null)
				return Error(401, "Unknown QBDKEY and QBDToken.", out reply);
			if (!(account[collection.List] is JArray records))
				account[collection.List] = records = new JArray();

			if (isGet) {
				reply = new JObject { [collection.List] = new JArray(records.Where(r => r["QBDId"] == null)) };
				return 200;
			}
			if (isQbid) {
				JObject record = records.OfType<JObject>().FirstOrDefault(r => (string)r[collection.IdKey] == (string)body["Id"]);
				if (record == null)
					return Error(404, "No " + name.TrimEnd('s') + " with id " + body["Id"] + ".", out reply);
				record["QBDId"] = body["QBDId"];
				foreach (string flag in new[] { "IsJob", "IsInventory" })
					if (body[flag] != null)
						record[flag] = body[flag];
			} else if (collection.IdKey == null) {
				records.Add(body);
			} else {
				// An upload holds one record under "Customer" or "Item"; it replaces the one with its QBDId.
				if (!(body[name == "customers" ? "Customer" : "Item"] is JObject upload) || (string)upload["QBDId"] == null)
					return Error(400, "The body holds no " + name.TrimEnd('s') + " with a QBDId.", out reply);
				JObject old = records.OfType<JObject>().FirstOrDefault(r => (string)r["QBDId"] == (string)upload["QBDId"]);
				upload["Id"] = old != null ? old["Id"] : NextId(records);
				if (old != null)
					old.Replace(upload);
				else
					records.Add(upload);
			}
			File.WriteAllText(_dataPath, _data.ToString(Formatting.Indented));
			reply = new JObject { ["Result"] = new JObject { ["Code"] = "0", ["Text"] = "Success" } };
			return 200;
		}

		private static string NextId(JArray records) {
			return (records.Select(r => int.TryParse((string)r["Id"], out int id) ? id : 0).DefaultIfEmpty(0).Max() + 1).ToString();
		}

		private static int Error(int status, string text, out JObject reply) {
			reply = new JObject { ["Error"] = new JObject { ["Code"] = status.ToString(), ["Text"] = text } };
			return status;
		}
	}
}
