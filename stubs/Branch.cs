// Stand-in for the Branch deep-link SDK: a plain replacement that calls back at once with the referring link
// object or error the platform would hand over, which the host may set (none by default).
using System.Collections.Generic;

public class BranchUniversalObject
{
	public Dictionary<string, string> metadata = new Dictionary<string, string>();
}

public class BranchLinkProperties
{
}

public class Branch
{
	public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);

	/// <summary>The object of the link the app was opened with; set by the host.</summary>
	public static BranchUniversalObject LatestReferringObject;

	/// <summary>The error the session reports; set by the host.</summary>
	public static string SessionError;

	public static void initSession(BranchCallbackWithBranchUniversalObject callback)
	{
		callback(LatestReferringObject, new BranchLinkProperties(), SessionError);
	}

	public static BranchUniversalObject getLatestReferringBranchUniversalObject()
	{
		return LatestReferringObject;
	}
}
