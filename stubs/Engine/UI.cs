// Stand-in for Unity's engine (UnityEngine.UI widgets, UnityEngine.Events, UnityEngine.EventSystems; nothing is drawn), not the real one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { if (call != null) m_calls.Add(call); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_calls.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { if (call != null) m_calls.Add(call); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_current;

		/// <summary>Never null.</summary>
		public static EventSystem current
		{
			// Unity's EventSystem.current is null while no EventSystem is enabled; this stub
			// creates one on first read.
			get { return s_current ?? (s_current = new EventSystem()); }
		}

		/// <summary>What IsPointerOverGameObject returns (set by the host).</summary>
		public static bool pointerOverGameObject;

		public bool IsPointerOverGameObject() => pointerOverGameObject;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : MaskableGraphic { }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary>Setting a different value fires onValueChanged.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[SerializeField] string m_Text = "";
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
	}
}
