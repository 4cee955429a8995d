/*
 * Starts copies of the example as separate dotnet processes, each scripted through its standard
 * input and read through its output, to test LAN and online multiplayer: joining, room lists,
 * spawning, movement ownership, scoring, port conflicts and disconnects. The runs share a
 * temporary directory passed in MASTERSERVER_DIR, where the online test finds the room files.
 * Every process is recorded so that Ate can step the other runs while it polls one, and so that
 * Dispose can kill whatever is left and delete the directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>Runs of the example as separate processes, driven through standard input.</summary>
public class RedeTests : IDisposable
{
	/// <summary>
	/// A new temporary directory for each test instance; created online rooms appear as files in
	/// it.
	/// </summary>
	readonly string pasta = Directory.CreateTempSubdirectory("masterserver").FullName;
	readonly List<Process> processos = new List<Process>();

	Process Novo()
	{
		// Starts Example.dll, found next to the test assembly, with both standard streams
		// redirected.
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{ RedirectStandardInput = true, RedirectStandardOutput = true };
		info.Environment["MASTERSERVER_DIR"] = pasta;
		Process p = Process.Start(info);
		processos.Add(p);
		// Each run is brought to the mode screen: fire skips the splash, 3 s covers the load, then
		// Start and a one-second fade.
		Cmd(p, "fire", "wait 3", "click Start", "wait 1");
		return p;
	}

	/// <summary>Runs the commands, then show; returns what was printed.</summary>
	static string Cmd(Process p, params string[] comandos)
	{
		foreach (string c in comandos) p.StandardInput.WriteLine(c);
		p.StandardInput.WriteLine("show");
		StringBuilder s = new StringBuilder();
		// Reading stops at the first line starting with "cursor ", so the result runs up to the
		// cursor state printed by show; if the output ends first, whatever was read is returned.
		for (string l; (l = p.StandardOutput.ReadLine()) != null; )
		{
			s.AppendLine(l);
			if (l.StartsWith("cursor ")) break;
		}
		return s.ToString();
	}

	/// <summary>Runs frames, and the given object queries again, until the text shows; the other runs take frames meanwhile.</summary>
	string Ate(Process p, string texto, params string[] comandos)
	{
		string s = Cmd(p, comandos);
		// Up to 100 rounds with 20 ms sleeps. Each round advances every other live run by 0.1 s,
		// then this run by 0.1 s, repeating only its object queries and no clicks. All output is
		// kept, so the text may match any round, and the test fails if it never appears.
		for (int i = 0; i < 100 && !s.Contains(texto); i++)
		{
			Thread.Sleep(20);
			foreach (Process outro in processos) if (outro != p && !outro.HasExited) Cmd(outro, "wait 0.1");
			s += Cmd(p, new[] { "wait 0.1" }.Concat(comandos.Where(c => c.StartsWith("object"))).ToArray());
		}
		Assert.Contains(texto, s);
		return s;
	}

	static void Sair(Process p)
	{
		p.StandardInput.WriteLine("quit");
		// Waits at most 10 seconds for the run to exit.
		p.WaitForExit(10000);
	}

	public void Dispose()
	{
		// Each process is killed if still running and waited on before the shared directory is
		// deleted.
		foreach (Process p in processos) { if (!p.HasExited) p.Kill(); p.WaitForExit(); }
		Directory.Delete(pasta, true);
	}

	void Lan(out Process servidor, out Process cliente)
	{
		servidor = Novo();
		cliente = Novo();
		// The stadium is picked on the single-player screen; the server screen shows and keeps it.
		Cmd(servidor, "click Singleplayer", "wait 1", "click Stadium: 0", "click Back", "wait 1");
		Assert.Contains("\"Stadium: 1\"", Cmd(servidor, "click Multiplayer Local", "wait 1", "click Server"));
		string s = Cmd(servidor, "click Create");
		Assert.Contains("\"Waiting players...\"", s);
		Assert.Contains("\"Server IP: 127.0.0.1\"", s);
		// The client joins by the loopback address while the server waits.
		Assert.Contains("\"Connecting...\"", Cmd(cliente, "click Multiplayer Local", "wait 1", "click Client", "type 127.0.0.1", "click Connect!"));
		Ate(cliente, "Waiting Server Action...");
		// The server starts the match; both sides must load the scene and show the other player's
		// score label.
		Ate(servidor, "scene Multiplayer", "click START", "wait 2");
		Ate(cliente, "scene Multiplayer");
		Ate(servidor, "Player 2 - Kills: 0", "wait 0.5");
		Ate(cliente, "Player 1 - Kills: 0", "wait 0.5");
	}

	[Fact]
	public void LAN_client_joins_by_IP_and_the_host_starts_the_match_in_its_arena()
	{
		Process servidor, cliente;
		Lan(out servidor, out cliente);
		foreach (Process p in new[] { servidor, cliente })
			Assert.Contains("Estadio1 at (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) active", Cmd(p, "object Estadio1"));
	}

	[Fact]
	public void Online_room_is_listed_joined_started_and_then_shown_full()
	{
		Process servidor = Novo(), cliente = Novo(), outro = Novo();
		Assert.Contains("\"Creating Server...\"", Cmd(servidor, "click Multiplayer Online", "wait 1", "click Server", "click Create"));
		string s = Ate(servidor, "Waiting Players...");
		Assert.Contains("\"Server Name: Default\"", s);
		Assert.Contains("\"Players Connected: 0\"", s);
		// Exactly one room file exists for the single server; a copy is written with 25100 in its
		// name in place of 25000, so the client should list two rooms.
		string sala = Directory.GetFiles(pasta).Single();
		File.WriteAllLines(sala.Replace("-25000", "-25100"), new[] { "Outra", "Full", "127.0.0.1", "25100", "2" });
		s = Cmd(cliente, "click Multiplayer Online", "wait 1", "click Client", "wait 0.1");
		Assert.Contains("\"Rooms Found: 2\"", s);
		// Reads the y coordinate of each room's label; the two rows are 40 pixels apart.
		int[] linhas = new[] { "Default", "Outra" }.Select(n => int.Parse(Regex.Match(s, "label \"" + n + "\" \\(8, (\\d+),").Groups[1].Value)).ToArray();
		Assert.Equal(40, Math.Abs(linhas[0] - linhas[1]));
		Ate(cliente, "Waiting Server Action...", "click Join!");
		Ate(servidor, "Players Connected: 1");
		Ate(servidor, "scene Multiplayer", "click START", "wait 2");
		Ate(cliente, "scene Multiplayer");
		// Once the match has started, a third run lists a room as Full.
		Assert.Contains("label \"Full\"", Cmd(outro, "click Multiplayer Online", "wait 1", "click Client", "wait 0.1"));
	}

	[Fact]
	public void Match_spawns_each_bike_moves_it_by_its_owner_only_and_scores_on_both_peers()
	{
		Process servidor, cliente;
		Lan(out servidor, out cliente);
		// Bike 1 spawns at (−30, 0, 40) and bike 2 at (−10, 0, 40); the client camera sits 3 up
		// and 6 behind at z 46. One second of throttle takes bike 2 from z 40 to 30, so it drives
		// toward −z at 10 a second.
		Assert.Contains("Multiplayer1(Clone) at (-30.00, 0.00, 40.00)", Cmd(servidor, "object Multiplayer1(Clone)"));
		Assert.Contains("Multiplayer2(Clone) at (-10.00, 0.00, 40.00)", Cmd(cliente, "object Multiplayer2(Clone)"));
		Assert.Contains("Main Camera at (-10.00, 3.00, 46.00)", Cmd(cliente, "object Main Camera"));
		Assert.Contains("Multiplayer2(Clone) at (-10.00, 0.00, 30.00)", Cmd(cliente, "axis Vertical 1", "wait 1", "axis Vertical 0", "object Multiplayer2(Clone)"));
		// Client input moves only its own bike, and the server later sees bike 2 at z 30 as well.
		Assert.Contains("Multiplayer1(Clone) at (-30.00, 0.00, 40.00)", Cmd(cliente, "object Multiplayer1(Clone)"));
		Ate(servidor, "Multiplayer2(Clone) at (-10.00, 0.00, 30.", "object Multiplayer2(Clone)");
		// On the client, the hit sends bike 2 to its spawn at (−10, 0, −20) and counts a death;
		// the server later shows the kill for player 1.
		string s = Cmd(cliente, "hit Multiplayer1(Clone)/Rastro Multiplayer2(Clone)", "object Multiplayer2(Clone)");
		Assert.Contains("Multiplayer2(Clone) at (-10.00, 0.00, -20.00)", s);
		Assert.Contains("\"Player 2 - Kills: 0 Deaths: 1\"", s);
		Ate(servidor, "\"Player 1 - Kills: 1 Deaths: 0\"");
		// The server sees the same crash; only the victim's owner scores it.
		Assert.Contains("\"Player 1 - Kills: 1 Deaths: 0\"", Cmd(servidor, "hit Multiplayer1(Clone)/Rastro Multiplayer2(Clone)"));
	}

	[Fact]
	public void Create_on_a_port_in_use_returns_to_the_create_screen()
	{
		Process servidor = Novo(), outro = Novo();
		Ate(servidor, "Waiting Players...", "click Multiplayer Online", "wait 1", "click Server", "click Create");
		// With the first server running, the second run's online Create and its LAN Create both
		// show the Create button again, without the waiting text.
		string s = Cmd(outro, "click Multiplayer Online", "wait 1", "click Server", "click Create", "wait 0.1");
		Assert.Contains("button \"Create\"", s);
		Assert.DoesNotContain("Creating Server...", s);
		s = Cmd(outro, "click Back", "wait 1", "click Multiplayer Local", "wait 1", "click Server", "click Create", "wait 0.1");
		Assert.Contains("button \"Create\"", s);
		Assert.DoesNotContain("Waiting players...", s);
	}

	[Fact]
	public void Disconnects_show_their_messages_remove_the_client_and_send_the_client_to_the_menu()
	{
		Process servidor, cliente;
		Lan(out servidor, out cliente);
		// When the client quits, the server shows a message that is gone after 3.1 s, and bike 2
		// and its score label are removed.
		Sair(cliente);
		Ate(servidor, "A player disconnected.");
		string s = Cmd(servidor, "wait 3.1", "object Multiplayer2(Clone)");
		Assert.DoesNotContain("A player disconnected.", s);
		Assert.DoesNotContain("Player 2", s);
		Assert.Contains("no object Multiplayer2(Clone)", s);
		Sair(servidor);

		// A fresh pair: when the server quits, the client shows a message and reaches the menu
		// only after more than 2 s.
		Lan(out servidor, out cliente);
		Sair(servidor);
		Ate(cliente, "Server ended. Calling Menu.");
		Assert.DoesNotContain("scene Menu", Cmd(cliente, "wait 2"));
		Ate(cliente, "scene Menu");
	}

	[Fact]
	public void Back_on_a_multiplayer_screen_disconnects_and_returns_to_the_mode_screen()
	{
		Process servidor = Novo(), cliente = Novo();
		Ate(servidor, "Waiting Players...", "click Multiplayer Online", "wait 1", "click Server", "click Create");
		// Back takes the server to the mode screen and closes its room: the client lists 0 rooms,
		// and a LAN connect to the loopback address is refused.
		Assert.Contains("\"Singleplayer\"", Cmd(servidor, "click Back", "wait 1"));
		Assert.Contains("\"Rooms Found: 0\"", Cmd(cliente, "click Multiplayer Online", "wait 1", "click Client", "wait 0.1"));
		Assert.Contains("network: Connection refused", Cmd(cliente, "click Back", "wait 1", "click Multiplayer Local", "wait 1", "click Client", "type 127.0.0.1", "click Connect!"));
	}
}
