// Replacement for 2D Toolkit (tk2d), written from the game's calls; not the tk2d library.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public void Commit()
	{
		// tk2d pushes pending text and colour to the mesh here; nothing is drawn in this stand-in, so nothing to do.
	}
}

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;

	/// <summary>A tap from the host: raises OnClick only when the object is active and this item enabled.</summary>
	public bool Click()
	{
		if (!gameObject.activeInHierarchy || !enabled)
			return false;
		if (OnClick != null)
			OnClick();
		return true;
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength;
}
