using System;
using System.Collections.Generic;

namespace Engine
{
	/// <summary>
	/// A reward that can be collected between TargetTime and ExpireTime (UTC).
	/// </summary>
	public class Incentive
	{
		public Incentive()
		{
		}

		public bool Collected { get; set; }
		public List<Resource> Reward { get; set; }
		public DateTime CreationTime { get; set; }
		public DateTime TargetTime { get; set; }
		public DateTime ExpireTime { get; set; }

		/// <summary>
		/// Re-schedules the incentive; one that has expired is marked collected so it is dropped.
		/// </summary>
		public virtual void Refresh()
		{
			if (ExpireTime < DateTime.UtcNow) Collected = true;
		}

		/// <summary>
		/// Cancels what the incentive has scheduled. A plain incentive schedules nothing, so it
		/// stays as it is and may be added again; subclasses cancel their notification.
		/// </summary>
		public virtual void Clear()
		{
		}

		public virtual Incentive DeepCopy()
		{
			return new Incentive
			{
				Collected = Collected,
				Reward = Reward != null ? Reward.DeepCopy() : null,
				CreationTime = CreationTime,
				TargetTime = TargetTime,
				ExpireTime = ExpireTime,
			};
		}
	}
}
