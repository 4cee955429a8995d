/*
 * Shows network notices during a match. Losing the server shows a message and returns to the menu
 * scene after three seconds. When a player leaves, AlguemDesconectou is sent to every peer so that
 * each shows a three-second notice, and a server also drops that player's buffered RPCs and
 * network objects. estadioSelecionado is static and carries the menu's stadium choice.
 */
using UnityEngine;

public class NetworkViewEvents : MonoBehaviour
{
	public string cenaMenu;
	public static int estadioSelecionado;
	
	private bool mostrarMsgPlayerDesconectou;
	private bool servidorDesconectou;
	
	void Start()
	{
		mostrarMsgPlayerDesconectou = false;
		servidorDesconectou = false;
	}
	
	void OnGUI()
	{
		// The server-ended notice takes priority over the notice about a player leaving.
		if(servidorDesconectou)
		{
			GUI.Label(new Rect (Screen.width/2-Utils.W(300), Utils.H(10), Utils.W(600), Utils.H(50)),"Server ended. Calling Menu.", Utils.skinEspecial.label);
		}
		else if(mostrarMsgPlayerDesconectou)
		{
			GUI.Label(new Rect (Screen.width/2-Utils.W(300), Utils.H(10), Utils.W(600), Utils.H(50)),"A player disconnected.", Utils.skinEspecial.label);
		}
	}
	
	void OnDisconnectedFromServer()
	{
		servidorDesconectou = true;
		Invoke("MudancaMenu", 3);
	}
	void MudancaMenu()
	{
		LoadingScreen.CarregarCenaDiferente(cenaMenu);
	}
	
	void OnPlayerDisconnected(NetworkPlayer player) 
	{
		networkView.RPC("AlguemDesconectou", RPCMode.All);
		if(MenuInicial.Instance.isServer)
		{
			Network.RemoveRPCs(player);
			Network.DestroyPlayerObjects(player);
		}
	}
	
	[RPC] void AlguemDesconectou()
	{
		mostrarMsgPlayerDesconectou = true;
		Invoke("DesligandoMensagem", 3);
	}
	
	void DesligandoMensagem()
	{
		mostrarMsgPlayerDesconectou = false;
	}
}
