// Stand-in for Unity's UI (uGUI 4.6): components keep state and raise events; nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();

		/// <summary>A copy with the same listeners, for an instantiated component.</summary>
		internal UnityEventBase Copy()
		{
			UnityEventBase e = (UnityEventBase)MemberwiseClone();
			e.calls = new List<Delegate>(calls);
			return e;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }

		public void Invoke()
		{
			foreach (Delegate call in calls.ToArray()) ((UnityAction)call)();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in calls.ToArray()) ((UnityAction<T0>)call)(arg0);
		}
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color color;

		public static readonly UIVertex simpleVert = new UIVertex { normal = Vector3.back, color = Color.white };
	}

	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		List<UIVertex> m_Vertices;

		public Color color
		{
			get { return m_Color; }
			set {
				bool changed = !m_Color.Equals(value);
				m_Color = value;
				if (changed) SetVerticesDirty();
			}
		}

		/// <summary>The vertices of the last rebuild, after the vertex effects.</summary>
		public List<UIVertex> vertices
		{
			get {
				if (m_Vertices == null) SetVerticesDirty();
				return m_Vertices;
			}
		}

		/// <summary>Rebuilds the vertices at once and runs every enabled vertex effect on this object over them.</summary>
		public virtual void SetVerticesDirty()
		{
			List<UIVertex> verts = new List<UIVertex>();
			FillVertices(verts);
			if (gameObject != null)
				foreach (BaseVertexEffect effect in GetComponents<BaseVertexEffect>())
					if (effect.enabled) effect.ModifyVertices(verts);
			m_Vertices = verts;
		}

		/// <summary>One quad over the RectTransform's size.</summary>
		protected virtual void FillVertices(List<UIVertex> verts)
		{
			RectTransform rect = gameObject != null ? transform as RectTransform : null;
			Vector2 size = rect != null ? rect.sizeDelta : new Vector2(0f, 0f);
			AddQuad(verts, 0f, 0f, size.x, size.y);
		}

		/// <summary>Adds a quad with its lower left corner at (x, y): top left, top right, bottom right, bottom left.</summary>
		protected void AddQuad(List<UIVertex> verts, float x, float y, float width, float height)
		{
			UIVertex v = UIVertex.simpleVert;
			v.color = m_Color;
			v.position = new Vector3(x, y + height, 0f); verts.Add(v);
			v.position = new Vector3(x + width, y + height, 0f); verts.Add(v);
			v.position = new Vector3(x + width, y, 0f); verts.Add(v);
			v.position = new Vector3(x, y, 0f); verts.Add(v);
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string m_Text = string.Empty;
		int m_FontSize = 14;
		TextAnchor m_Alignment = TextAnchor.UpperLeft;

		public virtual string text
		{
			get { return m_Text; }
			set {
				if (value == null) value = string.Empty;
				if (m_Text == value) return;
				m_Text = value;
				SetVerticesDirty();
			}
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { if (m_FontSize != value) { m_FontSize = value; SetVerticesDirty(); } }
		}

		public TextAnchor alignment
		{
			get { return m_Alignment; }
			set { if (m_Alignment != value) { m_Alignment = value; SetVerticesDirty(); } }
		}

		/// <summary>One quad per character, newlines included (as empty quads): fontSize wide and high,
		/// left to right, lines downwards.</summary>
		protected override void FillVertices(List<UIVertex> verts)
		{
			int column = 0, line = 0;
			foreach (char c in m_Text) {
				bool newline = c == '\n';
				AddQuad(verts, column * m_FontSize, -(line + 1) * m_FontSize, newline ? 0 : m_FontSize, m_FontSize);
				if (newline) { column = 0; line++; }
				else column++;
			}
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public abstract class BaseVertexEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }

		public abstract void ModifyVertices(List<UIVertex> verts);
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		/// <summary>The Image on the same GameObject.</summary>
		public Image image { get { return GetComponent<Image>(); } }

		/// <summary>interactable, and no CanvasGroup above forbids interaction.</summary>
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
					if (!g.interactable) return false;
			return true;
		}

		/// <summary>Whether a tap can reach this object: no disabled Canvas and no CanvasGroup that lets
		/// rays through above it.</summary>
		internal bool Reachable()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				foreach (Canvas c in t.GetComponents<Canvas>())
					if (!c.enabled) return false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
					if (!g.blocksRaycasts) return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>For the host: a tap on the button. Invokes onClick only when the button is active and
		/// enabled, interactable, and reachable (see Reachable).</summary>
		public bool Press()
		{
			if (!IsActive() || !IsInteractable() || !Reachable()) return false;
			onClick.Invoke();
			return true;
		}

		internal override void Copied() { onClick = (ButtonClickedEvent)onClick.Copy(); }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		float m_Value;

		/// <summary>Clamped to 0..1, the default range; a change invokes onValueChanged.</summary>
		public float value
		{
			get { return m_Value; }
			set {
				float v = Mathf.Clamp01(value);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}

		internal override void Copied() { onValueChanged = (SliderEvent)onValueChanged.Copy(); }
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;

		/// <summary>A change invokes onValueChanged.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		internal override void Copied() { onValueChanged = (ToggleEvent)onValueChanged.Copy(); }
	}
}
