/*
 * Carries document and progressive numbers, a file name, signalization, description and validity
 * date as settable properties, with no logic.
 */
using System;

namespace Beldetor.PGEO.Entities
{
	public class Scavalco
	{
		public int documentNumber { get; set; }

		public int progressiveNumber { get; set; }

		public string fileName { get; set; }

		public string signalization { get; set; }

		public string description { get; set; }

		public DateTime validityDate { get; set; }
	}
}
