/*
 * Extension helpers that read and write values in XML element trees using slash-separated paths of
 * child names. GetFirstChildElement does the per-step, case-insensitive child lookup that the path
 * readers and SetElementValue share. The readers fall back to an attribute of the last element
 * reached and then to a default, while the writers create missing elements along the path.
 */
using System;
using System.Xml;

namespace QbXml {
	public static class XmlUtils {

		/// <summary>
		/// Search for first child element with specified name
		/// </summary>
		/// <param name="name">It can be namespace:element name</param>
		public static XmlElement GetFirstElement(this XmlElement parent, string name) {
			// Searches all descendants rather than only direct children, and matches the name
			// exactly.
			XmlNodeList nodeList = parent.GetElementsByTagName(name);
			return (nodeList != null && nodeList.Count > 0) ? (XmlElement)nodeList[0] : null;
		}
		/// <summary>
		/// Search for direct child element with specified name
		/// </summary>
		/// <param name="name">It can be namespace:element name</param>
		public static XmlElement GetFirstChildElement(this XmlElement parent, string name) {
			foreach (var node in parent.ChildNodes) {
				XmlElement elem = node as XmlElement;
				if (elem != null) {
					// The name comparison ignores case, unlike GetFirstElement.
					if (elem.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
						return elem;
				}
			}
			return null;
		}

		public static T GetElementValue<T>(this XmlElement parent, string path, T defaultValue = default)
			where T : struct, IConvertible {

			XmlElement el = parent;
			XmlElement prev_el = null;
			string[] path_parts = path.Split('/');

			int ind = 0;

			// Empty or whitespace segments are skipped, so leading, trailing or doubled slashes
			// are tolerated.
			for (; ind < path_parts.Length; ind++) {
				if (!string.IsNullOrWhiteSpace(path_parts[ind])) {
					prev_el = el;
					el = el.GetFirstChildElement(path_parts[ind].Trim());
					if (el == null) {
						break;
					}
				}
			}
			if (el != null) {
				// Conversion errors other than InvalidCastException, such as FormatException,
				// reach the caller.
				return ObjUtils.Cast<T>(el.InnerText);
			} else {
				// If only the final segment missed, it is read as an attribute of the element
				// before it; for example, path "Ref/ListID" with no ListID child returns the
				// ListID attribute of Ref.
				if ((ind == path_parts.Length - 1) && prev_el != null && prev_el.HasAttribute(path_parts[path_parts.Length - 1])) {
					return ObjUtils.Cast<T>(prev_el.GetAttribute(path_parts[path_parts.Length - 1]));
				} else
					return defaultValue;
			}
		}
		public static string GetElementValue(this XmlElement parent, string path, string defaultValue = "") {

			XmlElement el = parent;
			XmlElement prev_el = null;
			string[] path_parts = path.Split('/');

			int ind = 0;

			for (; ind < path_parts.Length; ind++) {
				if (!string.IsNullOrWhiteSpace(path_parts[ind])) {
					prev_el = el;
					el = el.GetFirstChildElement(path_parts[ind].Trim());
					if (el == null) { break; }
				}
			}
			if (el != null) {
				return el.InnerText;
			} else {
				if ((ind == path_parts.Length - 1) && prev_el != null && prev_el.HasAttribute(path_parts[path_parts.Length - 1])) {
					return prev_el.GetAttribute(path_parts[path_parts.Length - 1]);
				} else
					return defaultValue;
			}
		}

		/// <summary>
		/// A null or empty value creates nothing unless createEmptyValue is set, in which case the
		/// path is built with no text; the method returns the deepest element, or parent when
		/// nothing is built.
		/// </summary>
		public static XmlElement SetElementValue(this XmlElement parent, string path, string value, bool createEmptyValue = false) {
			XmlElement el = parent;
			if ((createEmptyValue) || (!string.IsNullOrEmpty(value))) {
				XmlDocument doc = parent.OwnerDocument;

				string[] path_parts = path.Split('/');

				foreach (string p in path_parts) {
					XmlElement child_el = el.GetFirstChildElement(p.Trim());
					if (child_el == null) {
						child_el = (XmlElement)el.AppendChild(doc.CreateElement(p.Trim()));
					}
					el = child_el;
				}
				if (!string.IsNullOrEmpty(value)) {
					// Text is appended rather than replaced, so an element that already has text
					// gains a second text node.
					el.AppendChild(doc.CreateTextNode(value));
				}
			}
			return el;
		}

		public static XmlElement AddElementValue(this XmlElement parent, string name, string value) {
			XmlElement el = null;
			// Always appends a new element, even when one with that name exists; a null value adds
			// nothing and returns null, while an empty string adds an element with empty text.
			if (value != null) {
				XmlDocument doc = parent.OwnerDocument;
				el = (XmlElement)parent.AppendChild(doc.CreateElement(name));
				el.AppendChild(doc.CreateTextNode(value));
			}
			return el;
		}
	}
}
