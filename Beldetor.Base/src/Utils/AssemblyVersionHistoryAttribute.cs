/*
 * Assembly-level attribute holding one history string, passed to the constructor and read back
 * unchanged through Value.
 */
using System;

namespace Beldetor.Base.Utils {
	[AttributeUsage(AttributeTargets.Assembly)]
	public class AssemblyVersionHistoryAttribute : Attribute {
		#region members
		private string _Value;
		#endregion

		#region creation & disposal
		public AssemblyVersionHistoryAttribute(string history) {
			_Value = history;
		}
		#endregion

		#region properties
		public string Value {
			get { return _Value; }
		}
		#endregion
	}
}
