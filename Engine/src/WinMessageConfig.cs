/*
 * Win messages tied to a minimum and maximum, set only in the constructor.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
	public class WinMessageConfig
	{
		public WinMessageConfig(double min, double max, IEnumerable<string> messages)
		{
			this.Minimum = min;
			this.Maximum = max;
			// Copies the input sequence; a null messages argument throws ArgumentNullException.
			this.Messages = new List<String>(messages);
		}


		public double Minimum { get; private set; }
		public double Maximum { get; private set; }
		public List<string> Messages { get; private set; }
	}
}
