// The host's commands, one a line on standard input: they drive frames and input and print what
// the game shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Programa
{
	public static void Main()
	{
		Iniciar();
		string linha;
		// Stops at the end of input or on quit; the network is disconnected either way.
		while ((linha = Console.ReadLine()) != null && Executar(linha)) { }
		Network.Disconnect();
	}

	/// <summary>A new run of the game, at its first scene.</summary>
	public static void Iniciar()
	{
		Cenas.Registrar();
		Engine.Reset();
		Application.LoadLevel("Colaboradores");
		// LoadLevel only queues the scene; this frame builds it and runs Awake and Start.
		Engine.Quadro();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Executar(string linha)
	{
		// Splits at the first space only, so "type" keeps the spaces in its text.
		string[] p = linha.Trim().Split(new[] { ' ' }, 2);
		string resto = p.Length > 1 ? p[1] : "";
		string[] a = resto.Split(' ');
		switch (p[0])
		{
			// Frames are 0.02 s each: "wait 1" runs 50 frames, and each input command adds two
			// (0.04 s).
			case "wait": Engine.Esperar(F(resto)); break;
			// An input acts in the next frame; one frame more shows its result.
			case "click": Engine.Clicar(resto); Engine.Esperar(0.04f); break;
			case "type": Engine.Digitar(resto); Engine.Esperar(0.04f); break;
			// The axis value stays until it is set again.
			case "axis": Engine.Eixo(a[0], F(a[1])); break;
			case "key": Engine.Tecla(resto); Engine.Esperar(0.04f); break;
			case "fire": Engine.Tecla("Fire1"); Engine.Esperar(0.04f); break;
			case "touch": Engine.Toque(F(a[0]), F(a[1])); Engine.Esperar(0.04f); break;
			case "mouse": Engine.Mouse(F(a[0]), F(a[1])); Engine.Esperar(0.04f); break;
			case "hit": Engine.Particula(Engine.Achar(a[0]), Engine.Achar(a[1])); Engine.Esperar(0.04f); break;
			case "load": Application.LoadLevel(resto); Engine.Esperar(0.04f); break;
			// The name must match a RuntimePlatform member exactly; any other name throws.
			case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), resto); break;
			case "show": Mostrar(); break;
			case "object": Objeto(resto); break;
			case "quit": return false;
			case "": break;
			default: Console.WriteLine("unknown command: " + p[0]); break;
		}
		return true;
	}

	static void Mostrar()
	{
		foreach (string d in Engine.Desenhos) Console.WriteLine(d);
		foreach (GUITexture g in Engine.Objetos.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<GUITexture>()).Where(g => g != null))
			Console.WriteLine("guitexture \"{0}\" {1} alpha {2:0.##}", g.texture.name, g.pixelInset, g.color.a);
		Console.WriteLine(Screen.showCursor ? "cursor shown" : "cursor hidden");
	}

	static void Objeto(string nome)
	{
		GameObject o = Engine.Achar(nome);
		if (o == null) { Console.WriteLine("no object " + nome); return; }
		Renderer r = o.GetComponent<Renderer>();
		Console.WriteLine("{0} at {1} rotation {2} {3}{4}", nome, o.transform.position, o.transform.rotation.eulerAngles,
			o.activeInHierarchy ? "active" : "inactive", r != null && r.material.mainTexture != null ? " texture " + r.material.mainTexture.name : "");
	}
}
