/*
 * Static hook given old and new version strings and the User.
 */
using Engine;

public class Migration 
{
    public static void Migrate(string oldVersion, string newVersion, User user)
    {
    }
}
