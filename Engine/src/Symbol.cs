namespace Engine
{
	/// <summary>
	/// A reel symbol. Symbols are equal when their names are.
	/// </summary>
	public class Symbol
	{
		public Symbol()
		{
			Multiplier = 1;
		}

		public string Name { get; set; }

		/// <summary>
		/// What a wild multiplies a line's win by.
		/// </summary>
		public double Multiplier { get; set; }
		public bool Wild { get; set; }

		/// <summary>
		/// A mystery symbol is a wild that turns into one of its configured substitutes.
		/// </summary>
		public bool Mystery { get; set; }

		public bool IsWild()
		{
			return Wild || Mystery;
		}

		public bool IsMysteryWild()
		{
			return Mystery;
		}

		public override bool Equals(object obj)
		{
			Symbol other = obj as Symbol;
			return other != null && other.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name == null ? 0 : Name.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
