// Stand-in for Unity's UI (UnityEngine.UI): the components that the game's scripts and the player
// use. Nothing is drawn; the player shows texts and buttons as lines of text.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public struct ColorBlock
	{
		public Color normalColor;
	}

	public class Button : Component, IPointerClickHandler
	{
		public UnityEvent onClick = new UnityEvent();
		public ColorBlock colors;
		public bool interactable = true;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable) {
				onClick.Invoke();
			}
		}

		internal override Component CopyTo(GameObject owner)
		{
			var copy = (Button)base.CopyTo(owner);
			copy.onClick = onClick.Copy();
			return copy;
		}
	}

	public class GridLayoutGroup : Component
	{
		public Vector2 spacing;
		public Vector2 cellSize;
	}

	public class CanvasScaler : Component { }

	public class GraphicRaycaster : Component { }
}
