// Stand-in for NGUI (2.x, global namespace): the widgets, buttons and panels the game's scripts
// touch. Every member is plain state, except that a click on a UIButtonMessage sends its
// functionName to its target. Nothing is drawn, laid out or animated.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot {
		Center,
		Top,
		Bottom,
		Left,
		Right,
	}

	public Color color = Color.white;
	public int depth;
	public Material material;
	public Pivot pivot = Pivot.Center;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	// Sizes the widget to its art; the stand-in has no art sizes, so the scale is left as it is.
	public void MakePixelPerfect()
	{
	}
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;

	public override string Describe()
	{
		return spriteName;
	}
}

public class UILabel : UIWidget {
	public string text = "";

	public override string Describe()
	{
		return text;
	}
}

public class UITexture : UIWidget {
}

public class UIAtlas : MonoBehaviour {
	public class Sprite {
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite>();
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

public class UIImageButton : MonoBehaviour {
	public bool isEnabled = true;
}

public class UIButtonSound : MonoBehaviour {
	public AudioClip audioClip;
}

public class UIButtonMessage : MonoBehaviour {
	public enum Trigger {
		OnClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	// Called for a click on this button (directly or through SendMessage("OnClick")). A disabled
	// button takes no clicks. The message goes to target, or to this button when target is
	// null, with this button's GameObject as argument.
	public void OnClick()
	{
		if (!enabled || trigger != Trigger.OnClick || string.IsNullOrEmpty(functionName)) {
			return;
		}
		foreach (UIButton button in gameObject.GetComponents<UIButton>()) {
			if (!button.isEnabled) {
				return;
			}
		}
		foreach (UIImageButton button in gameObject.GetComponents<UIImageButton>()) {
			if (!button.isEnabled) {
				return;
			}
		}
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIGrid : MonoBehaviour {
	public float cellWidth;

	// Lays the children out in cells; positions are drawing only, so nothing moves here.
	public void Reposition()
	{
	}
}

public class UIDraggablePanel : MonoBehaviour {
}

public class UIDragPanelContents : MonoBehaviour {
}

public class SpringPanel : MonoBehaviour {
	public Vector3 target;
}

public class TweenScale : MonoBehaviour {
}

public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix = "";
	public int framesPerSecond;
	public bool loop = true;
	public bool makePerfect = true;

	// Restarts the frame cycle; no frames advance in the stand-in.
	public void Reset()
	{
	}
}
