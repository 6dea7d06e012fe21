// Stand-in for 2D Toolkit (tk2d) sprites, text meshes and UI items: plain MonoBehaviours holding the values the
// renderer would draw, so the game's scripts run without the engine.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
}

public class tk2dSprite : tk2dBaseSprite
{
	public string spriteName { get; private set; }

	public bool SetSprite(string name)
	{
		spriteName = name;
		return true;
	}
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; }
	public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
}

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;

	/// <summary>The host's way to press the item: raises OnClick.</summary>
	public void Click()
	{
		if (OnClick != null)
		{
			OnClick();
		}
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }
}
