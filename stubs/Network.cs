// Unity engine stand-in: the legacy networking (connections, RPCs, Network.Instantiate and state
// synchronization) over TCP on this machine's loopback between runs of the example, and a plain
// master server whose registered hosts are files in a folder that every run reads (the setting
// MASTERSERVER_DIR, else "masterserver" in the temp folder). A game server is not rebuilt here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	public enum RPCMode { All }
	public enum ConnectionTesterStatus { Undetermined, PublicIPIsConnectable, PublicIPPortBlocked }
	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure }
	public struct NetworkMessageInfo { }

	public struct NetworkPlayer
	{
		internal int id;
		/// <summary>
		/// Always the loopback address, unlike Unity, which gives the address each player actually
		/// connected from.
		/// </summary>
		public string ipAddress { get { return IPAddress.Loopback.ToString(); } }
	}

	public class HostData
	{
		public string gameName, comment;
		public int connectedPlayers, port;
		public string[] ip;
	}

	public class NetworkView : Behaviour
	{
		// Scene views match by object name; an instantiated one by its instantiation.
		internal string id, pose;
		internal int dono, grupo;
		internal string Id { get { return id ?? gameObject.name; } }
		public bool isMine { get { return dono == Network.meuId; } }

		public void RPC(string name, RPCMode mode, params object[] args) { Network.Rpc(this, "all", name, args); }
		public void RPC(string name, NetworkPlayer target, params object[] args) { Network.Rpc(this, target.id.ToString(), name, args); }
	}

	public static class Network
	{
		class Conexao
		{
			public TcpClient tcp;
			public StreamReader leitura;
			public StreamWriter escrita;
			public int id;
			public volatile bool fechada;
			public Conexao(TcpClient t) { tcp = t; leitura = new StreamReader(t.GetStream()); escrita = new StreamWriter(t.GetStream()) { AutoFlush = true }; }
			public void Escrever(string linha) { try { escrita.WriteLine(linha); } catch (Exception) { } }
			public void Fechar() { fechada = true; tcp.Close(); }
		}

		static TcpListener ouvinte;
		static Conexao servidor;
		static List<Conexao> clientes = new List<Conexao>();
		static List<KeyValuePair<int, string>> buffer = new List<KeyValuePair<int, string>>();
		static ConcurrentQueue<Action> fila = new ConcurrentQueue<Action>();
		static HashSet<int> semEnvio = new HashSet<int>();
		static int maximo, proximoId, instancias, prefixo;
		internal static int porta, meuId;
		public static bool isMessageQueueRunning = true;

		public static NetworkPlayer[] connections
		{
			get
			{
				return ouvinte != null ? clientes.Select(c => new NetworkPlayer { id = c.id }).ToArray()
					: servidor != null && meuId > 0 ? new[] { new NetworkPlayer() } : new NetworkPlayer[0];
			}
		}
		public static NetworkPlayer player { get { return new NetworkPlayer { id = meuId }; } }
		/// <summary>
		/// Always false here, while Unity checks whether this machine has a public address.
		/// </summary>
		public static bool HavePublicAddress() { return false; }
		/// <summary>
		/// The prefix is stored but stamped on no message, so messages sent under an earlier level
		/// are not dropped as Unity drops them.
		/// </summary>
		public static void SetLevelPrefix(int prefix) { prefixo = prefix; }
		public static void SetSendingEnabled(int group, bool enabled) { if (enabled) semEnvio.Remove(group); else semEnvio.Add(group); }

		/// <summary>
		/// useNat is ignored here, while Unity would use NAT punchthrough when it is true.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) { return InitializeServer(connections, listenPort); }
		public static NetworkConnectionError InitializeServer(int connections, int listenPort)
		{
			Disconnect();
			porta = listenPort;
			TcpListener l = new TcpListener(IPAddress.Loopback, listenPort);
			try { l.Start(); }
			catch (SocketException e) { Engine.Imprimir("network: " + e.Message); return NetworkConnectionError.CreateSocketOrThreadFailure; }
			ouvinte = l; maximo = connections; meuId = 0; proximoId = 1;
			new Thread(() => Aceitar(l)) { IsBackground = true }.Start();
			fila.Enqueue(() => Engine.Todos("OnServerInitialized"));
			return NetworkConnectionError.NoError;
		}

		static void Aceitar(TcpListener l)
		{
			while (true)
			{
				Conexao c;
				try { c = new Conexao(l.AcceptTcpClient()); }
				catch (Exception) { return; }
				string ola = null;
				try { ola = c.leitura.ReadLine(); } catch (IOException) { }
				if (ola == "ola") fila.Enqueue(() => Registrar(l, c)); else c.Fechar();
			}
		}

		/// <summary>A new client, taken in the server's frame: its id and what is buffered.</summary>
		static void Registrar(TcpListener l, Conexao c)
		{
			if (l != ouvinte || clientes.Count >= maximo) { c.Fechar(); return; }
			c.id = proximoId++;
			clientes.Add(c);
			c.Escrever("id\t" + c.id);
			foreach (var b in buffer) c.Escrever(b.Value);
			MasterServer.Atualizar();
			new Thread(() => Ler(c)) { IsBackground = true }.Start();
		}

		/// <summary>The answer comes from trying to reach the server's own port.</summary>
		public static ConnectionTesterStatus TestConnection()
		{
			// Answers at once and never gives Undetermined, unlike Unity, whose test runs in the
			// background and reports Undetermined until done; a peer that is not a server always
			// gets PublicIPPortBlocked here.
			if (ouvinte == null) return ConnectionTesterStatus.PublicIPPortBlocked;
			try
			{
				using (TcpClient t = new TcpClient())
				{
					t.Connect(IPAddress.Loopback, porta);
					new StreamWriter(t.GetStream()) { AutoFlush = true }.WriteLine("probe");
				}
				return ConnectionTesterStatus.PublicIPIsConnectable;
			}
			catch (SocketException) { return ConnectionTesterStatus.PublicIPPortBlocked; }
		}

		public static void Connect(HostData hostData) { Connect(hostData.ip[0], hostData.port); }
		/// <summary>
		/// Returns nothing, and a failed connection is only printed, unlike Unity, whose Connect
		/// returns a NetworkConnectionError and sends OnFailedToConnect on failure.
		/// </summary>
		public static void Connect(string IP, int remotePort)
		{
			Disconnect();
			try
			{
				TcpClient t = new TcpClient();
				t.Connect(IP, remotePort);
				Conexao c = servidor = new Conexao(t);
				c.Escrever("ola");
				new Thread(() => Ler(c)) { IsBackground = true }.Start();
			}
			catch (Exception e) { Engine.Imprimir("network: " + e.Message); }
		}

		/// <summary>Closes what is open; the other side learns of it when its connection drops.</summary>
		public static void Disconnect()
		{
			// This peer's own scripts get no OnDisconnectedFromServer here, since Fechar sets
			// fechada and the queue is emptied, while Unity sends that message on the side that
			// disconnects as well.
			if (ouvinte != null)
			{
				MasterServer.UnregisterHost();
				ouvinte.Stop();
				ouvinte = null;
				foreach (Conexao c in clientes) c.Fechar();
				clientes.Clear();
				buffer.Clear();
			}
			if (servidor != null) { servidor.Fechar(); servidor = null; }
			meuId = 0;
			Action a;
			while (fila.TryDequeue(out a)) { }
		}

		static void Ler(Conexao c)
		{
			try
			{
				for (string linha; (linha = c.leitura.ReadLine()) != null; )
				{
					string l = linha;
					fila.Enqueue(() => Tratar(c, l));
				}
			}
			catch (Exception) { }
			if (!c.fechada) fila.Enqueue(() => Caiu(c));
		}

		static void Caiu(Conexao c)
		{
			if (c == servidor) { servidor = null; meuId = 0; Engine.Todos("OnDisconnectedFromServer"); return; }
			if (!clientes.Remove(c)) return;
			MasterServer.Atualizar();
			Engine.Todos("OnPlayerDisconnected", new NetworkPlayer { id = c.id });
		}

		/// <summary>Read on the main thread at the start of each frame; the server relays to the other clients.</summary>
		static void Tratar(Conexao de, string linha)
		{
			string[] p = linha.Split('\t');
			if (p[0] == "id") { meuId = int.Parse(p[1]); Engine.Todos("OnConnectedToServer"); return; }
			if (ouvinte != null)
			{
				if (p[0] == "inst") buffer.Add(new KeyValuePair<int, string>(de.id, linha));
				foreach (Conexao c in clientes) if (c != de && (p[0] != "rpc" || p[1] == "all" || p[1] == c.id.ToString())) c.Escrever(linha);
			}
			NetworkView v;
			switch (p[0])
			{
				case "rpc":
					if ((p[1] == "all" || p[1] == meuId.ToString()) && (v = View(p[2])) != null)
						Engine.Mensagem(v.gameObject, p[3], p.Skip(4).Select(Decodificar).ToArray());
					break;
				case "inst":
					GameObject prefab;
					if (Engine.prefabs.TryGetValue(p[4], out prefab)) Criar(prefab, int.Parse(p[1]), p[2], int.Parse(p[3]), Posicao(p, 5), Rotacao(p, 5));
					else Engine.Imprimir("network: no prefab " + p[4]);
					break;
				case "sync":
					if ((v = View(p[1])) != null) { v.transform.position = Posicao(p, 2); v.transform.rotation = Rotacao(p, 2); }
					break;
				case "fim": Destruir(int.Parse(p[1])); break;
			}
		}

		static NetworkView View(string id) { return Views().FirstOrDefault(v => v.Id == id); }
		static IEnumerable<NetworkView> Views() { return Engine.objetos.SelectMany(o => o.GetComponents<NetworkView>()).ToList(); }

		static string Texto(float f) { return f.ToString("R", CultureInfo.InvariantCulture); }
		static string Pose(Vector3 p, Quaternion r) { return string.Join("\t", new[] { p.x, p.y, p.z, r.x, r.y, r.z, r.w }.Select(Texto)); }
		static Vector3 Posicao(string[] p, int i) { float[] f = Numeros(p, i); return new Vector3(f[0], f[1], f[2]); }
		static Quaternion Rotacao(string[] p, int i) { float[] f = Numeros(p, i + 3); return new Quaternion(f[0], f[1], f[2], f[3]); }
		static float[] Numeros(string[] p, int i) { return p.Skip(i).Take(4).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray(); }

		static string Codificar(object o) { return o is int ? "i" + o : o is float ? "f" + Texto((float)o) : "s" + o; }
		static object Decodificar(string s)
		{
			string v = s.Substring(1);
			return s[0] == 'i' ? int.Parse(v) : s[0] == 'f' ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
		}

		static void Enviar(int grupo, string linha, string alvo = "all")
		{
			if (semEnvio.Contains(grupo)) return;
			if (ouvinte != null) { foreach (Conexao c in clientes) if (alvo == "all" || alvo == c.id.ToString()) c.Escrever(linha); }
			else if (servidor != null) servidor.Escrever(linha);
		}

		internal static void Rpc(NetworkView v, string alvo, string nome, object[] args)
		{
			if (alvo == "all" || alvo == meuId.ToString()) Engine.Mensagem(v.gameObject, nome, args);
			if (alvo != meuId.ToString()) Enviar(v.grupo, string.Join("\t", new[] { "rpc", alvo, v.Id, nome }.Concat(args.Select(Codificar))), alvo);
		}

		/// <summary>Creates the prefab on every peer, owned by the caller.</summary>
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			string inst = meuId + "." + ++instancias;
			string linha = string.Join("\t", "inst", meuId, inst, group, Engine.ObjetoDe(prefab).name, Pose(position, rotation));
			if (ouvinte != null) buffer.Add(new KeyValuePair<int, string>(meuId, linha));
			Enviar(group, linha);
			return Criar(prefab, meuId, inst, group, position, rotation);
		}

		static Object Criar(Object prefab, int dono, string inst, int grupo, Vector3 position, Quaternion rotation)
		{
			Object copia = Object.Instantiate(prefab, position, rotation);
			GameObject go = Engine.ObjetoDe(copia);
			int k = 0;
			foreach (NetworkView v in Engine.Arvore(go).SelectMany(o => o.GetComponents<NetworkView>()))
			{
				v.id = inst + "." + k++; v.dono = dono; v.grupo = grupo;
			}
			Engine.Mensagem(go, "OnNetworkInstantiate", new NetworkMessageInfo());
			return copia;
		}

		/// <summary>Each view of this peer's instantiations keeps its transform in step on the others.</summary>
		internal static void Receber()
		{
			Action a;
			while (isMessageQueueRunning && fila.TryDequeue(out a)) a();
			if (ouvinte == null && servidor == null) return;
			foreach (NetworkView v in Views().Where(v => v.id != null && v.dono == meuId))
			{
				string pose = Pose(v.transform.position, v.transform.rotation);
				if (pose != v.pose) { v.pose = pose; Enviar(v.grupo, "sync\t" + v.id + "\t" + pose); }
			}
		}

		public static void RemoveRPCs(NetworkPlayer player) { buffer.RemoveAll(b => b.Key == player.id); }

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			Destruir(player.id);
			Enviar(0, "fim\t" + player.id);
		}

		static void Destruir(int dono)
		{
			foreach (NetworkView v in Views().Where(v => v.id != null && v.dono == dono)) Object.Destroy(Engine.Raiz(v.gameObject));
		}
	}

	public static class MasterServer
	{
		static string tipo, nome, comentario;
		static HostData[] lista = new HostData[0];
		static string Pasta { get { return Environment.GetEnvironmentVariable("MASTERSERVER_DIR") ?? Path.Combine(Path.GetTempPath(), "masterserver"); } }

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			UnregisterHost();
			tipo = gameTypeName; nome = gameName; comentario = comment;
			Atualizar();
		}

		/// <summary>Writes this host's entry: name, comment, address, port and players.</summary>
		internal static void Atualizar()
		{
			if (tipo == null) return;
			Directory.CreateDirectory(Pasta);
			string arquivo = Path.Combine(Pasta, tipo + "-" + Network.porta);
			File.WriteAllLines(arquivo + ".tmp", new[] { nome, comentario, Network.player.ipAddress, Network.porta.ToString(), (Network.connections.Length + 1).ToString() });
			File.Move(arquivo + ".tmp", arquivo, true);
		}

		public static void UnregisterHost()
		{
			if (tipo != null) File.Delete(Path.Combine(Pasta, tipo + "-" + Network.porta));
			tipo = null;
		}

		public static void RequestHostList(string gameTypeName)
		{
			// The folder is read during the call, so the list is ready when it returns; Unity's
			// request is answered later and announced through OnMasterServerEvent, which this stub
			// never sends.
			if (!Directory.Exists(Pasta)) return;
			lista = Directory.GetFiles(Pasta, gameTypeName + "-*").Where(f => !f.EndsWith(".tmp")).Select(f =>
			{
				string[] l = File.ReadAllLines(f);
				return new HostData { gameName = l[0], comment = l[1], ip = new[] { l[2] }, port = int.Parse(l[3]), connectedPlayers = int.Parse(l[4]) };
			}).ToArray();
		}

		public static HostData[] PollHostList() { return lista; }
		public static void ClearHostList() { lista = new HostData[0]; }
	}
}
