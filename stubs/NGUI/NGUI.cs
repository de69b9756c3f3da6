// Stand-in for the NGUI user-interface library. The renderer is not rebuilt: widgets hold the
// values the game gives them, and the host prints them with its `show` command.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public int width = 100, height = 100;
	public float alpha = 1f;
	public Color color = Color.white;

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>Without atlas images the sprite keeps its size.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	/// <summary>The button being clicked; the host sets it around the click.</summary>
	public static UIButton current;
	public bool isEnabled = true;
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
}

/// <summary>Lays its active children in a row, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 100f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * i++, 0);
	}
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class TweenAlpha : MonoBehaviour { }
public class TweenRotation : MonoBehaviour { }
public class TweenPosition : MonoBehaviour { }

public static class NGUITools
{
	public static float soundVolume = 1f;
}
