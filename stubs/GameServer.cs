// Stand-in for the game's server (its cloud functions): "checkIncentive" answers from a table of links that the
// host fills; a link is valid only the first time it is checked.
using System;
using System.Collections.Generic;

public static class GameServer
{
	private static readonly Dictionary<string, Dictionary<string, object>> links = new Dictionary<string, Dictionary<string, object>>();
	private static readonly HashSet<string> checkedIds = new HashSet<string>();

	public static void AddRewardLink(string linkId, string rewardResource, double rewardAmount, string text)
	{
		links[linkId] = new Dictionary<string, object> { { "response", "success" }, { "text", text }, { "rewardResource", rewardResource }, { "rewardAmount", rewardAmount } };
	}

	/// <summary>Names and values are comma-separated lists.</summary>
	public static void AddExperimentLink(string linkId, string experimentNames, string experimentValues, string text)
	{
		links[linkId] = new Dictionary<string, object> { { "response", "success" }, { "text", text }, { "experimentNames", experimentNames }, { "experimentValues", experimentValues } };
	}

	public static Dictionary<string, object> Call(string function, Dictionary<string, object> parameters)
	{
		if (function != "checkIncentive")
		{
			throw new InvalidOperationException("Unknown cloud function: " + function);
		}
		object id;
		parameters.TryGetValue("linkId", out id);
		string linkId = id as string ?? "";
		if (!links.ContainsKey(linkId))
		{
			return new Dictionary<string, object> { { "response", "not_valid" }, { "text", "Sorry! This link is not valid." } };
		}
		if (!checkedIds.Add(linkId))
		{
			return new Dictionary<string, object> { { "response", "not_valid" }, { "text", "Sorry! This reward has already been claimed." } };
		}
		return new Dictionary<string, object>(links[linkId]);
	}
}
