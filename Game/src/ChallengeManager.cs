using System.Collections.Generic;
using System.Linq;
using Engine;

/// <summary>
/// A challenge definition: the player's progress toward Goal is kept in User.Challenges[Key].
/// </summary>
public class Challenge
{
    public Challenge(string key, double goal)
    {
        Key = key;
        Goal = goal;
    }

    public string Key { get; private set; }
    public double Goal { get; private set; }
}

public class ChallengeManager
{
    static ChallengeManager instance;
    public static ChallengeManager Instance
    {
        get { return instance ?? (instance = new ChallengeManager()); }
    }

    private ChallengeManager()
    {
        Challenges = new List<Challenge>();
    }

    public List<Challenge> Challenges { get; private set; }

    /// <summary>
    /// The challenge being played, or null when none is.
    /// </summary>
    public Challenge ActiveChallenge { get; set; }

    public IEnumerable<Challenge> GetChallenges()
    {
        return Challenges;
    }

    /// <summary>
    /// The finished (completed or failed) challenges, in the dictionary's order, so oldest first.
    /// </summary>
    public IEnumerable<KeyValuePair<string, ChallengeData>> GetBadges(Dictionary<string, ChallengeData> challenges)
    {
        return challenges.Where(p => p.Value.Completed || p.Value.Failed).ToList();
    }

    public double CalculateGoal(User user, Challenge challenge)
    {
        return challenge.Goal;
    }

    public void DisplayChallengeImage(string badge, tk2dSprite sprite)
    {
        sprite.SetSprite(badge);
    }
}
