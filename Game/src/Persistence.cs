using System.IO;

/// <summary>
/// A place the saved user goes to.
/// </summary>
public interface IPersistence
{
    void Save(string json);
}

/// <summary>
/// Keeps the saved user in a file on this machine.
/// </summary>
public class LocalFilePersistence : IPersistence
{
    public LocalFilePersistence()
    {
        Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "user.json");
    }

    public string Path { get; set; }

    public void Save(string json)
    {
        File.WriteAllText(Path, json);
    }
}
