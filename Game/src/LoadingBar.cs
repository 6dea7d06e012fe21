using System;
using UnityEngine;

/// <summary>
/// A progress bar with a label: Fill is stretched on x by the value (0 to 1).
/// </summary>
public class LoadingBar : MonoBehaviour
{
    public tk2dTextMesh Label;
    public Transform Fill;

    public string Text
    {
        set { Label.text = value; }
    }

    public float Value
    {
        set
        {
            Vector3 scale = Fill.localScale;
            Fill.localScale = new Vector3(Math.Clamp(value, 0f, 1f), scale.y, scale.z);
        }
    }
}
