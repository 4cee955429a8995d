// Unity engine stand-in: the player loop, scene loading, time, input, screen and application,
// and Engine, the class that does the Unity player's part for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum KeyCode { Space }
	public enum TouchPhase { Began }
	public struct Touch { public TouchPhase phase; public Vector2 position; }

	public static class Time
	{
		public static float timeScale = 1;
		internal static double agora;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)agora; } }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool showCursor = true;
	}

	public static class PlayerPrefs
	{
		// No preference is ever set by these scripts, so there is nothing to write.
		public static void Save() { }
	}

	public class AsyncOperation
	{
		public float progress;
		public bool isDone;
		internal string cena;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool runInBackground;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.cenaPendente = name; }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.carregando = new AsyncOperation { cena = name }; }
		// The web player's streaming answers from the registered scenes.
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.cenas.ContainsKey(name); }
		public static float GetStreamProgressForLevel(string name) { return CanStreamedLevelBeLoaded(name) ? 1 : 0; }
	}

	public static class Input
	{
		/// <summary>
		/// The value comes back unchanged at once; Unity smooths keyboard axes toward it.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return Engine.eixos.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetKeyDown(KeyCode key) { return Engine.teclas.Contains(key.ToString()); }
		public static bool GetButtonDown(string buttonName) { return Engine.teclas.Contains(buttonName); }
		public static Vector3 mousePosition { get { return Engine.mouse; } }
		public static int touchCount { get { return Engine.toques.Count; } }
		public static Touch GetTouch(int index) { return Engine.toques[index]; }
	}

	/// <summary>
	/// The Unity player's part: registers scenes, runs frames, takes the host's input and shows
	/// what the last OnGUI drew.
	/// </summary>
	public static class Engine
	{
		internal class Invocacao { public MonoBehaviour dono; public string metodo; public double quando; public float repetir; }

		internal static List<GameObject> objetos = new List<GameObject>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<Object> aDestruir = new List<Object>();
		internal static List<Invocacao> invocacoes = new List<Invocacao>();
		internal static List<Coroutine> corrotinas = new List<Coroutine>();
		internal static Dictionary<string, Action> cenas = new Dictionary<string, Action>();
		internal static bool construindo;
		internal static string cenaPendente;
		internal static AsyncOperation carregando;
		internal static Dictionary<string, float> eixos = new Dictionary<string, float>();
		internal static HashSet<string> teclas = new HashSet<string>();
		internal static List<Touch> toques = new List<Touch>();
		internal static Vector3 mouse;
		internal static string clique, texto;
		internal static List<string> desenhando = new List<string>();
		static Dictionary<(Type, string, int), MethodInfo> metodos = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>What the last OnGUI pass drew, one line an item.</summary>
		public static List<string> Desenhos = new List<string>();

		public static void Cena(string nome, Action construir) { cenas[nome] = construir; }

		/// <summary>A new run of the player: every object, timer and input is gone.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objetos.ToList()) Remover(o);
			prefabs.Clear(); aDestruir.Clear(); invocacoes.Clear(); corrotinas.Clear(); eixos.Clear(); teclas.Clear(); toques.Clear(); Desenhos.Clear();
			cenaPendente = clique = texto = null; carregando = null; mouse = Vector3.zero;
			Time.timeScale = 1; Time.agora = 0;
			Screen.showCursor = true; Application.platform = RuntimePlatform.LinuxPlayer; Application.loadedLevelName = null;
			Network.Disconnect();
		}

		public static void Eixo(string nome, float valor) { eixos[nome] = valor; }
		public static void Tecla(string nome) { teclas.Add(nome); }
		public static void Toque(float x, float y) { toques.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) }); }
		public static void Mouse(float x, float y) { mouse = new Vector3(x, y, 0); }
		public static void Clicar(string textoBotao) { clique = textoBotao; }
		public static void Digitar(string textoCampo) { texto = textoCampo; }

		/// <summary>Makes the object an asset: out of the scene, not updated, found by name.</summary>
		public static void Prefab(GameObject go)
		{
			foreach (GameObject o in Arvore(go)) { o.prefab = true; objetos.Remove(o); }
			prefabs[go.name] = go;
		}

		/// <summary>Finds an object by name or path (A/B); NAME:2 is the second of that name.</summary>
		public static GameObject Achar(string nome)
		{
			int n = 1, i = nome.LastIndexOf(':');
			if (i > 0 && int.TryParse(nome.Substring(i + 1), out n)) nome = nome.Substring(0, i); else n = 1;
			string[] partes = nome.Split('/');
			return objetos.Where(o => Caminho(o.transform, partes, partes.Length - 1)).Skip(n - 1).FirstOrDefault();
		}
		static bool Caminho(Transform t, string[] p, int k)
		{
			return k < 0 || (!(t is null) && t.gameObject.name == p[k] && Caminho(t.pai, p, k - 1));
		}

		/// <summary>A trail particle of a touches b: both get OnParticleCollision, as in Unity.</summary>
		public static void Particula(GameObject a, GameObject b)
		{
			Mensagem(a, "OnParticleCollision", b);
			Mensagem(b, "OnParticleCollision", a);
		}

		public static IEnumerable<GameObject> Objetos { get { return objetos; } }

		public static void Esperar(float segundos)
		{
			for (int i = (int)Math.Round(segundos / 0.02f); i > 0; i--) Quadro();
		}

		/// <summary>One frame of 0.02 s, in Unity's order.</summary>
		public static void Quadro()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.agora += Time.deltaTime;
			Network.Receber();
			if (carregando != null)
			{
				carregando.progress += 0.1f;
				if (carregando.progress >= 0.9f) { AsyncOperation a = carregando; carregando = null; Carregar(a.cena); a.progress = 1; a.isDone = true; }
			}
			else if (cenaPendente != null) { string c = cenaPendente; cenaPendente = null; Carregar(c); }
			for (List<MonoBehaviour> novos; (novos = Scripts().Where(s => !s.iniciado).ToList()).Count > 0; )
				foreach (MonoBehaviour s in novos) { s.iniciado = true; Chamar(s, "Start"); }
			if (Time.deltaTime > 0)
			{
				// One FixedUpdate runs each frame; Unity runs it as many times as the fixed step
				// fits the elapsed time, which can be none.
				Todos("FixedUpdate");
				Fisica();
			}
			Todos("Update");
			foreach (Invocacao inv in invocacoes.ToList())
			{
				while (inv.quando <= Time.agora + 1e-6 && !inv.dono.destruido && invocacoes.Contains(inv))
				{
					if (inv.repetir > 0) inv.quando += inv.repetir; else invocacoes.Remove(inv);
					Chamar(inv.dono, inv.metodo);
				}
			}
			invocacoes.RemoveAll(inv => inv.dono.destruido);
			foreach (Coroutine c in corrotinas.ToList())
			{
				// Any yielded value but an unfinished AsyncOperation resumes next frame, so
				// WaitForSeconds waits one frame here, unlike Unity.
				AsyncOperation espera = c.rotina.Current as AsyncOperation;
				if (c.dono.destruido || espera == null || espera.isDone)
					if (c.dono.destruido || !c.rotina.MoveNext()) corrotinas.Remove(c);
			}
			desenhando = new List<string>();
			Todos("OnGUI");
			Desenhos = desenhando;
			foreach (Object o in aDestruir.ToList())
			{
				if (o is GameObject go) Remover(go);
				else if (!o.destruido) { o.destruido = true; ((Component)o).gameObject.comps.Remove((Component)o); }
			}
			aDestruir.Clear();
			teclas.Clear(); toques.Clear(); clique = null;
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<MonoBehaviour>()).Where(s => s.acordado && !s.destruido).ToList();
		}

		internal static void Todos(string mensagem, params object[] args)
		{
			foreach (MonoBehaviour s in Scripts())
				if (s.iniciado && !s.destruido && s.gameObject.activeInHierarchy)
				{
					// Each script's OnGUI starts with the default GUI colour.
					GUI.color = Color.white;
					Chamar(s, mensagem, args);
				}
		}

		static void Fisica()
		{
			foreach (Rigidbody rb in objetos.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
			{
				Vector3 p = rb.transform.position + rb.velocity * Time.deltaTime;
				if (p.y < 0) { p.y = 0; if (rb.velocity.y < 0) rb.velocity.y = 0; }
				rb.transform.position = p;
				// Only resting on the plane y = 0 sends OnCollisionStay, with no arguments, so a
				// handler that takes a Collision is never called; Unity sends it for touching
				// colliders.
				if (p.y <= 0.001f) Mensagem(rb.gameObject, "OnCollisionStay");
			}
		}

		static void Carregar(string nome)
		{
			foreach (GameObject o in objetos.ToList()) if (!Raiz(o).imortal) Remover(o);
			construindo = true;
			try { cenas[nome](); }
			finally { construindo = false; }
			Application.loadedLevelName = nome;
			Imprimir("scene " + nome);
			foreach (GameObject o in objetos.Where(o => o.transform.pai is null).ToList()) Acordar(o);
		}

		internal static GameObject Raiz(GameObject o) { return o.transform.pai is null ? o : Raiz(o.transform.pai.gameObject); }

		internal static IEnumerable<GameObject> Arvore(GameObject go)
		{
			return new[] { go }.Concat(go.transform.filhos.ToList().SelectMany(f => Arvore(f.gameObject)));
		}

		internal static void Remover(GameObject go)
		{
			if (!(go.transform.pai is null)) go.transform.pai.filhos.Remove(go.transform);
			foreach (GameObject o in Arvore(go))
			{
				o.destruido = true;
				foreach (Component c in o.comps) c.destruido = true;
				objetos.Remove(o);
			}
		}

		internal static void Acordar(GameObject go)
		{
			if (!go.activeInHierarchy || go.prefab) return;
			foreach (MonoBehaviour s in go.comps.OfType<MonoBehaviour>().ToList())
				if (!s.acordado) { s.acordado = true; Chamar(s, "Awake"); }
			foreach (Transform f in go.transform.filhos.ToList()) Acordar(f.gameObject);
		}

		internal static GameObject ObjetoDe(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		/// <summary>Clones the whole object; references into the cloned hierarchy point at the clones.</summary>
		internal static Object Clonar(Object original, Vector3 posicao, Quaternion rotacao)
		{
			GameObject go = ObjetoDe(original);
			var mapa = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			construindo = true;
			GameObject copia;
			try { copia = Copiar(go, null, mapa); }
			finally { construindo = false; }
			copia.name = go.name + "(Clone)";
			copia.transform.position = posicao;
			copia.transform.rotation = rotacao;
			foreach (Component c in mapa.Values.OfType<Component>())
				foreach (FieldInfo f in Campos(c.GetType()))
				{
					object v = f.GetValue(c), novo;
					if (v != null && mapa.TryGetValue(v, out novo)) f.SetValue(c, novo);
				}
			Acordar(copia);
			return (Object)mapa[original];
		}

		static GameObject Copiar(GameObject o, Transform pai, Dictionary<object, object> mapa)
		{
			GameObject c = new GameObject(o.name) { tag = o.tag, ativo = o.ativo };
			mapa[o] = c;
			mapa[o.transform] = c.transform;
			c.transform.pai = pai;
			if (!(pai is null)) pai.filhos.Add(c.transform);
			c.transform.lp = o.transform.lp; c.transform.lr = o.transform.lr; c.transform.localScale = o.transform.localScale;
			foreach (Component comp in o.comps.Skip(1))
			{
				Component n = (Component)RuntimeHelpers.GetUninitializedObject(comp.GetType());
				foreach (FieldInfo f in Campos(comp.GetType())) f.SetValue(n, f.GetValue(comp));
				n.gameObject = c; n.name = c.name;
				c.comps.Add(n);
				mapa[comp] = n;
			}
			foreach (Transform f in o.transform.filhos) Copiar(f.gameObject, c.transform, mapa);
			return c;
		}

		static IEnumerable<FieldInfo> Campos(Type t)
		{
			for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static void Mensagem(GameObject go, string mensagem, params object[] args)
		{
			foreach (MonoBehaviour s in go.comps.OfType<MonoBehaviour>().ToList()) Chamar(s, mensagem, args);
		}

		/// <summary>Runs the script's method of that name, whatever its visibility.</summary>
		internal static void Chamar(MonoBehaviour s, string nome, params object[] args)
		{
			var chave = (s.GetType(), nome, args.Length);
			MethodInfo m;
			if (!metodos.TryGetValue(chave, out m))
			{
				var todos = s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == nome).ToList();
				metodos[chave] = m = todos.FirstOrDefault(x => x.GetParameters().Length == args.Length) ?? todos.FirstOrDefault(x => x.GetParameters().Length == 0);
			}
			if (m == null) return;
			try { m.Invoke(s, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Imprimir("exception in " + s.GetType().Name + "." + nome + ": " + e.InnerException); }
		}

		internal static void Imprimir(string linha) { Console.WriteLine(linha); }
	}
}
