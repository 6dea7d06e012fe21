/*
 * Holds a machine name paired with an integer unlock tier.
 */
namespace Engine
{
	public class VIPLoungeConfig
	{
		public VIPLoungeConfig()
		{
		}

		public string MachineName { get; set; }
		public int UnlockTier { get; set; }
	}
}
