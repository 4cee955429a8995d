using UnityEngine;

/// <summary>
/// Placement of a rect on the screen, for RectTamanhoCorreto.
/// </summary>
public enum PosicoesRect
{
	centralizadoVertical
}

/// <summary>
/// Lives on the Loader: holds the game's GUISkin and turns sizes given for a 1280 x 720 screen into
/// sizes for the current one.
/// </summary>
public class Utils : MonoBehaviour
{
	public GUISkin skin;
	public static GUISkin skinEspecial;
	
	void Awake()
	{
		skinEspecial = skin;
	}
	
	public static float W(float x)
	{
		return x * Screen.width / 1280f;
	}
	
	public static float H(float y)
	{
		return y * Screen.height / 720f;
	}
	
	/// <summary>
	/// Fills the screen keeping the texture's proportions, centred; what overflows is cut off.
	/// </summary>
	public static Rect RectTelaInteiraProporcionalCortando(Texture textura)
	{
		float escala = Mathf.Max(Screen.width / (float)textura.width, Screen.height / (float)textura.height);
		float largura = textura.width * escala;
		float altura = textura.height * escala;
		return new Rect((Screen.width - largura) / 2, (Screen.height - altura) / 2, largura, altura);
	}
	
	/// <summary>
	/// Completes the side left at 0 from the texture's proportions (true: the height from the width;
	/// false: the width from the height) and places the rect as posicao says.
	/// </summary>
	public static Rect RectTamanhoCorreto(Rect rect, Texture textura, bool alturaPelaLargura, PosicoesRect posicao)
	{
		if(alturaPelaLargura)
		{
			rect.height = rect.width * textura.height / textura.width;
		}
		else
		{
			rect.width = rect.height * textura.width / textura.height;
		}
		if(posicao == PosicoesRect.centralizadoVertical)
		{
			rect.y = (Screen.height - rect.height) / 2;
		}
		return rect;
	}
}
