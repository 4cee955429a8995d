using UnityEngine;

/// <summary>
/// Lives on the Loader and plays the game's sounds.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioClip somBotao;
	private static SoundManager instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public static void Botao()
	{
		Som(instance.somBotao, Vector3.zero);
	}
	
	public static void Som(AudioClip clip, Vector3 posicao)
	{
		AudioSource.PlayClipAtPoint(clip, posicao);
	}
}
