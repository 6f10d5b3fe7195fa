// Stand-in for 2D Toolkit's sprites, text meshes and UI items: they hold their values and draw
// nothing. tk2dUIManager's InputEnabled is read by the host, which delivers the clicks.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>
	/// The name of the sprite shown.
	/// </summary>
	public string spriteName { get; private set; }

	public void SetSprite (string name) {
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
	public Vector2 dimensions;
}

public class tk2dClippedSprite : tk2dBaseSprite {
	public Rect ClipRect = new Rect (0f, 0f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
	public Color color = Color.white;
}

public class tk2dUIToggleButton : MonoBehaviour {
	public bool IsOn;
}

public class tk2dUIItem : MonoBehaviour {
	/// <summary>
	/// tk2d finds the item's new parent item here, to pass clicks on; the host delivers clicks by
	/// name, so there is nothing to find.
	/// </summary>
	public void UpdateParent () {
	}
}

public class tk2dUIManager {
	public static readonly tk2dUIManager Instance = new tk2dUIManager ();

	public bool InputEnabled = true;
}
