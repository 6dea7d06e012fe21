namespace Engine
{
	/// <summary>
	/// An amount of one named resource, such as Credits or Exp.
	/// </summary>
	public class Resource
	{
		public Resource()
		{
		}

		public string Name { get; set; }
		public double Count { get; set; }
	}
}
