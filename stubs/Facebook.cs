// Stand-in for the Facebook SDK (Facebook.Unity) used as the sign-in service: a plain replacement that calls back
// at once with the app link, target URL and error the platform would hand over, which the host may set (none by default).
namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }
		string TargetUrl { get; }
	}

	public static class FB
	{
		/// <summary>The link the app was opened with; set by the host.</summary>
		public static string AppLinkUrl;

		/// <summary>The app link's target URL and the error the platform reports; set by the host.</summary>
		public static string AppLinkTargetUrl, AppLinkError;

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			callback(new AppLinkResult(AppLinkUrl, AppLinkTargetUrl, AppLinkError));
		}

		public static class Mobile
		{
			/// <summary>The deferred link (from an install); set by the host.</summary>
			public static string DeferredAppLinkUrl;

			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
			{
				callback(new AppLinkResult(DeferredAppLinkUrl, null, null));
			}
		}

		private class AppLinkResult : IAppLinkResult
		{
			public AppLinkResult(string url, string targetUrl, string error)
			{
				Url = url;
				TargetUrl = targetUrl;
				Error = error;
			}

			public string Url { get; private set; }
			public string TargetUrl { get; private set; }
			public string Error { get; private set; }
		}
	}
}
