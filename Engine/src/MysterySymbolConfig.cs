using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// The names a mystery symbol may turn out to be.
	/// </summary>
	public class MysterySymbolConfig
	{
		public MysterySymbolConfig()
		{
			Substitutes = new List<string>();
		}

		public string SymbolName { get; set; }
		public List<string> Substitutes { get; set; }
	}
}
