using System.Collections.Generic;
using System.Linq;

namespace Engine
{
	public static class ResourceListExtensions
	{
		/// <summary>
		/// Returns a new list holding a copy of every resource.
		/// </summary>
		public static List<Resource> DeepCopy(this List<Resource> resources)
		{
			return resources.Select(r => new Resource { Name = r.Name, Count = r.Count }).ToList();
		}
	}
}
