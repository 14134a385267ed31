// Stand-in for the Unity engine (not its code): events, UI and scene loading.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		Action calls;
		public void AddListener(Action call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		Action<T0> calls;
		public void AddListener(Action<T0> call) => calls += call;
		public void Invoke(T0 arg) => calls?.Invoke(arg);
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public UnityEvent onClick = new();
		/// <summary>
		/// This stub invokes onClick for any event data, whereas Unity's Button responds only to a
		/// left click, and only when it is active and interactable.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
	}

	public class Toggle : MonoBehaviour, IPointerClickHandler
	{
		bool on = true;
		public UnityEvent<bool> onValueChanged = new();
		public bool isOn { get => on; set { if (on != value) onValueChanged.Invoke(on = value); } }
		public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static (string name, Action build)[] buildList = { };
		public static string activeScene { get; private set; }
		public static void LoadScene(int buildIndex) => Engine.pending = buildIndex;

		public static void LoadScene(string name)
		{
			int i = Array.FindIndex(buildList, s => s.name == name);
			if (i < 0) Debug.Log($"Scene '{name}' is not in the build's scene list");
			else LoadScene(i);
		}

		internal static void Load(int i)
		{
			Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Engine.Kill);
			activeScene = buildList[i].name;
			Engine.building++;
			buildList[i].build();
			Engine.building--;
			Engine.Awaken();
			foreach (var b in Engine.Behaviours().Where(b => b.gameObject.activeInHierarchy)) Engine.Send(b, "OnLevelWasLoaded", i);
		}
	}
}
