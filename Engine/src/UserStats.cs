/*
 * The player's last-played and install times and payer status, all null at first.
 */
using System;

namespace Engine
{
	public class UserStats
	{
		public UserStats()
		{
		}

		public DateTime? LastPlayed { get; set; }
		public DateTime? InstallDate { get; set; }
		public string PayerStatus { get; set; }
	}
}
