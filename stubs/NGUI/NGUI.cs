// Stand-in for NGUI (the UI library; it is the renderer, so nothing is drawn): its widgets only hold the
// values that the game's scripts set and read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void SetRect(float x, float y, float width, float height)
	{
		transform.localPosition = new Vector3(x + width / 2, y + height / 2);
		this.width = (int)width;
		this.height = (int)height;
	}
}

public class UISprite : UIWidget { public string spriteName = string.Empty; }

public class UILabel : UIWidget { public string text = string.Empty; }

public class UIPanel : MonoBehaviour
{
	/// <summary>The size of the panel's clipped view.</summary>
	public Vector2 viewSize = new Vector2(Screen.width, Screen.height);
	public float width { get { return viewSize.x; } }
	public Vector2 GetViewSize() { return viewSize; }
}

public class UISlider : MonoBehaviour { public float value = 1; }

/// <summary>Reposition lays the children out one under another, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100;

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight);
	}
}

public class SpringPanel : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
	public bool runOnlyOnce = true;
	public GameObject container;
}

public class UITooltip : MonoBehaviour
{
	/// <summary>The text last shown.</summary>
	public static string text;

	public static void ShowText(string tooltipText)
	{
		text = tooltipText;
		Debug.Log("tooltip: " + tooltipText);
	}
}

public static class NGUITools
{
	/// <summary>Clones the prefab under the parent, at local position zero and scale one.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Engine.Clone(prefab, parent.transform, string.Empty);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
