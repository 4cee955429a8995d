/*
 * Holds the spawn transforms of one stadium for the single-player, enemy and multiplayer modes.
 */
using UnityEngine;

public class Estadio : MonoBehaviour 
{
	public Transform posJogador;
	public Transform[] posInimigos;
	public Transform[] posMultiplayers;
}
