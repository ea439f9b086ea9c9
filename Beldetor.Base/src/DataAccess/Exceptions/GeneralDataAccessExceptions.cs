/*
 * Declares data-access exceptions: a general one carrying a message and optional inner cause, and
 * one for a missing parent record that derives from ForeignKeyException.
 */
using System;

namespace Beldetor.Base.DataAccess.Exceptions
{
	public class DataAccessException : ApplicationException
	{
		public DataAccessException()
		{
		}

		public DataAccessException(string s)
			: base(s)
		{
		}

		public DataAccessException(string s, Exception e)
			: base(s, e)
		{
		}
	}

	public class ParentNotFoundException : ForeignKeyException
	{
		public ParentNotFoundException(string relation, string message)
			: base(relation, message)
		{
		}

		/// <summary>
		/// Passes a fixed foreign-key violation message when only the relation name is supplied.
		/// </summary>
		public ParentNotFoundException(string relation)
			: this(relation, "Foreign key violated: The Parent record could not be found!")
		{
		}
	}
}
