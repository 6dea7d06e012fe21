namespace Engine
{
	/// <summary>
	/// A cell: x is the reel, y the row.
	/// </summary>
	public struct Point2
	{
		public Point2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public int x;
		public int y;
	}
}
