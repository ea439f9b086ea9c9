using System.Text;

namespace Beldetor.Base.Utils {
	public static class StringHelper {
		#region methods
		/// <summary>
		/// Try to replace all occurences of a substring
		/// </summary>
		public static string TryReplace(string text, string toReplace, string replacement) {
			// Null or empty text is returned as is, so null stays null.
			if (string.IsNullOrEmpty(text)) {
				return text;
			}

			// An empty search string would match everywhere, so the text is returned unchanged.
			if (string.IsNullOrEmpty(toReplace)) {
				return text;
			}

			// A null replacement removes the matches.
			if (replacement == null) {
				replacement = string.Empty;
			}

			return text.Replace(toReplace, replacement);
		}

		/// <summary>
		/// Try to replace all case insensitive occurences of a substring
		/// </summary>
		public static string CaseInsensitiveReplace(string text, string toReplace, string replacement) {
			if (string.IsNullOrEmpty(text)) {
				return text;
			}

			if (string.IsNullOrEmpty(toReplace)) {
				return text;
			}

			if (replacement == null) {
				replacement = string.Empty;
			}

			// Both strings are upper-cased so the match is case-insensitive, but the text is
			// always copied from the original, so casing outside the matches is kept. This assumes
			// ToUpper keeps the length, so positions in a line up with text.
			string a = text.ToUpper(), b = toReplace.ToUpper();
			int i = a.IndexOf(b), p = 0;
			StringBuilder newText = new StringBuilder();
			
			while (i >= 0) {
				// copy intermediate text
				newText.Append(text.Substring(p, i - p));

				// copy replacement
				newText.Append(replacement);

				// skip replaced text
				p = i + b.Length;
				// Stops once the match reaches the end, because IndexOf with a start index past
				// the end would throw.
				if (p >= text.Length) {
					break;
				}

				i = a.IndexOf(b, p);
			}

			// copy remaining text
			if (p < text.Length) {
				newText.Append(text.Substring(p));
			}

			return newText.ToString();
		}

		/// <summary>
		/// Test if two strings are equal or both empty, i.e. contain the same
		/// substring or are both NULL or empty string.
		/// </summary>
		public static bool EqualsOrBothEmpty(string a, string b) {
			// Null and empty count as equal, so (null, "") gives true.
			return a == b || (string.IsNullOrEmpty(a) && string.IsNullOrEmpty(b));
		}
		#endregion
	}
}
