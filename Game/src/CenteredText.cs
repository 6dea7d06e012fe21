using UnityEngine;

/// <summary>
/// Keeps a left-anchored text centred on this object by shifting it left by half its width.
/// </summary>
public class CenteredText : MonoBehaviour
{
    public tk2dTextMesh TextMesh;

    /// <summary>
    /// Estimated width of one character, in local units.
    /// </summary>
    public float CharWidth = 1f;

    public void Recenter()
    {
        string text = TextMesh.text ?? string.Empty;
        float width = text.Length * CharWidth;
        Vector3 position = TextMesh.transform.localPosition;
        TextMesh.transform.localPosition = new Vector3(-width / 2f, position.y, position.z);
    }
}
