// Stand-in for Unity (UnityEngine, UnityEngine.Events, UnityEngine.UI, TMPro): a plain object tree with
// components, no engine, renderer or frame loop. AddComponent runs Awake then Start, and that is all the lifecycle.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();

		public string name;

		/// <summary>
		/// Inactive objects are searched too, unlike Unity, whose FindObjectOfType skips objects
		/// that are not active.
		/// </summary>
		public static T FindObjectOfType<T>()
		{
			return live.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		public static GameObject Instantiate(GameObject original)
		{
			return original.Copy(original.name + "(Clone)");
		}

		/// <summary>
		/// The object is removed at once, unlike Unity, which defers Destroy to the end of the
		/// frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is Component component)
				component.gameObject.components.Remove(component);
			else if (obj is GameObject go)
			{
				go.transform.SetParent(null);
				live.Remove(go);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, unlike Unity, where new GameObject gets a
			// plain Transform.
			components.Add(new RectTransform { gameObject = this });
			live.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// This stub only sets the flag, unlike Unity, which also runs OnEnable or OnDisable and
		/// changes the children's active state.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			foreach (string step in new[] { "Awake", "Start" })
				typeof(T).GetMethod(step, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		internal GameObject Copy(string copyName)
		{
			GameObject copy = new GameObject(copyName);
			copy.components.Clear();
			foreach (Component component in components)
				copy.components.Add(component.CopyTo(copy));
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject go)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = go;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component, IEnumerable
	{
		private List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string childName in path.Split('/'))
				t = t?.children.Find(c => c.gameObject.name == childName);
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		internal override Component CopyTo(GameObject go)
		{
			Transform copy = (Transform)base.CopyTo(go);
			copy.parent = null;
			copy.children = new List<Transform>();
			foreach (Transform child in children)
				child.gameObject.Copy(child.gameObject.name).transform.SetParent(copy);
			return copy;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, pivot, sizeDelta, anchoredPosition, offsetMin;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 up => new Vector2(0, 1);
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public static Vector4 one => new Vector4 { x = 1, y = 1, z = 1, w = 1 };
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color white => new Color(1, 1, 1, 1);

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public enum TextureWrapMode { Clamp }

	public enum SpriteMeshType { FullRect }

	public class Texture2D : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// A PNG's size stands in its IHDR chunk; the pixels are the renderer's part.
		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24)
				return false;
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			return new Sprite();
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners)
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public enum Type { Simple, Sliced }

		public Sprite sprite;
		public Type type;
		public Color color;
	}

	public class Toggle : MonoBehaviour
	{
		/// <summary>
		/// A plain field here, unlike Unity's Toggle, whose isOn setter raises onValueChanged.
		/// </summary>
		public bool isOn;
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace TMPro
{
	public enum TextAlignmentOptions { Center }

	public class TextMeshProUGUI : UnityEngine.MonoBehaviour
	{
		public string text;
		public TextAlignmentOptions alignment;
	}
}
