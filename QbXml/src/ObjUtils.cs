/*
 * Converts values such as XML text to IConvertible types using '.' as the decimal separator,
 * returning default only on InvalidCastException.
 */
using System;
using System.Globalization;

namespace QbXml {
	public class ObjUtils {
		static readonly private NumberFormatInfo DecimalSeparatorFormat = new() {
			NumberDecimalSeparator = ".",
			NumberGroupSeparator = ","
		};
		public static T Cast<T>(object value) where T : IConvertible {
			try {
				return (T)Convert.ChangeType(value, typeof(T), DecimalSeparatorFormat);
			} catch (InvalidCastException) {
				return default(T);
			}
		}
	}
}
