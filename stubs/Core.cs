// Unity engine stand-in: objects, components, transforms, messages and the plain physics that the
// game's scripts call. It behaves as Unity does for these scripts; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }
	public class RPC : Attribute { }
	public enum SendMessageOptions { DontRequireReceiver }
	public enum ForceMode { Force, VelocityChange }

	public class Object
	{
		public string name;
		internal bool destruido;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clonar(original, position, rotation);
		}
		public static void Destroy(Object obj) { Engine.aDestruir.Add(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.ObjetoDe(obj).imortal = true; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destruido, bn = b is null || b.destruido;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool ativo = true, imortal, prefab;
		internal List<Component> comps = new List<Component>();

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Engine.objetos.Add(this);
		}

		public bool activeInHierarchy { get { return ativo && (transform.pai is null || transform.pai.gameObject.activeInHierarchy); } }
		public void SetActive(bool valor)
		{
			ativo = valor;
			if (activeInHierarchy && !Engine.construindo) Engine.Acordar(this);
		}

		public T AddComponent<T>() where T : Component
		{
			Type t = typeof(T);
			// A script with no parameterless constructor is created without one, as Unity does.
			T c = (T)(t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t));
			c.gameObject = this;
			// The name is copied once; in Unity a component's name is always its object's current
			// name.
			c.name = name;
			comps.Add(c);
			if (activeInHierarchy && !Engine.construindo && !prefab) Engine.Acordar(this);
			return c;
		}
		public T GetComponent<T>() where T : Component { return comps.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return comps.OfType<T>().ToArray(); }

		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Mensagem(this, methodName); }

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objetos.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool acordado, iniciado;

		public void Invoke(string methodName, float time) { Engine.invocacoes.Add(new Engine.Invocacao { dono = this, metodo = methodName, quando = Time.time + time }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invocacoes.Add(new Engine.Invocacao { dono = this, metodo = methodName, quando = Time.time + time, repetir = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.invocacoes.RemoveAll(i => i.dono == this && i.metodo == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { dono = this, rotina = routine };
			if (routine.MoveNext()) Engine.corrotinas.Add(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour dono;
		internal IEnumerator rotina;
	}

	public class Transform : Component
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform pai;
		internal List<Transform> filhos = new List<Transform>();

		public Transform parent
		{
			get { return pai; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (!(pai is null)) pai.filhos.Remove(this);
				pai = value;
				if (!(pai is null)) pai.filhos.Add(this);
				position = p; rotation = r;
			}
		}
		public Vector3 position
		{
			// A parent's scale is ignored here, unlike Unity, where it also scales the child's
			// offset.
			get { return pai is null ? lp : pai.position + pai.rotation * lp; }
			set { lp = pai is null ? value : Quaternion.Inverse(pai.rotation) * (value - pai.position); }
		}
		public Quaternion rotation
		{
			get { return pai is null ? lr : pai.rotation * lr; }
			set { lr = pai is null ? value : Quaternion.Inverse(pai.rotation) * value; }
		}
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public Quaternion rotation { get { return transform.rotation; } }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Force ? force / mass * Time.deltaTime : force; }
	}

	public static class Physics
	{
		// The ground is the plane y = 0.
		public static bool Linecast(Vector3 start, Vector3 end) { return Math.Min(start.y, end.y) <= 0 && Math.Max(start.y, end.y) >= 0; }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float melhor = float.MaxValue;
			// Any active object but a camera within 0.5 of the ray counts as hit, collider or not;
			// Unity hits colliders only.
			foreach (GameObject o in Engine.objetos.Where(o => o.activeInHierarchy && o.GetComponent<Camera>() == null))
			{
				Vector3 p = o.transform.position - ray.origin;
				float t = Vector3.Dot(p, ray.direction);
				if (t >= 0 && t < melhor && (p - ray.direction * t).magnitude <= 0.5f) { melhor = t; hitInfo.transform = o.transform; }
			}
			return !(hitInfo.transform is null);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.objetos.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float k = (float)Math.Tan(30 * Mathf.Deg2Rad) / (Screen.height / 2f);
			Vector3 d = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Material { public Texture mainTexture; }
	public class Renderer : Component { public Material material = new Material(); }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		// The speaker is a device: the sound is printed.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.Imprimir("sound " + clip.name); }
	}
}
