using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example as a person would, through its commands.</summary>
public abstract class Ajuda
{
	protected Ajuda() { Programa.Iniciar(); }

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected static string Cmd(params string[] comandos)
	{
		StringWriter saida = new StringWriter();
		TextWriter antes = Console.Out;
		Console.SetOut(saida);
		try { foreach (string c in comandos) Programa.Executar(c); }
		finally { Console.SetOut(antes); }
		return saida.ToString();
	}

	protected static string Tela() { return Cmd("show"); }

	/// <summary>The last printed line that starts with the given text.</summary>
	protected static string Linha(string saida, string inicio)
	{
		return saida.Split('\n').LastOrDefault(l => l.StartsWith(inicio)) ?? "";
	}

	protected static Vector3 Pos(string nome) { return Engine.Achar(nome).transform.position; }

	/// <summary>The splash skipped, the menu loaded and its loading fade over.</summary>
	protected static void NoMenu() { Cmd("fire", "wait 3"); }

	protected static string Partida(int estadio, int inimigos)
	{
		NoMenu();
		Cmd("click Start", "wait 1", "click Singleplayer", "wait 1");
		for (int i = 0; i < estadio; i++) Cmd("click Stadium: " + i);
		for (int i = 1; i < inimigos; i++) Cmd("click Enemies: " + i);
		return Cmd("click START", "wait 1.1");
	}
}
