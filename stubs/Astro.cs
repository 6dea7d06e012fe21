// Stand-in for the Astro.Api client library: only its config class, holding the four constructor values.
namespace Astro.Api
{
	public class AstroConfig
	{
		public AstroConfig(string baseUrl, string appId, float timeoutSeconds, int maxRetries)
		{
			BaseUrl = baseUrl;
			AppId = appId;
			TimeoutSeconds = timeoutSeconds;
			MaxRetries = maxRetries;
		}

		public string BaseUrl { get; }
		public string AppId { get; }
		public float TimeoutSeconds { get; }
		public int MaxRetries { get; }
	}
}
