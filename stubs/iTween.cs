// Small replacement for the iTween tweening library: the calls these scripts make (ValueTo,
// FadeTo, MoveUpdate, LookUpdate, Stop), linear easing only. A tween runs frame by frame as a
// component of its target and sends onupdate and oncomplete as messages.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable args;
	bool fade, parado, comecou;
	float de, para, atraso, tempo, decorrido;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static float F(Hashtable h, string chave, float padrao) { return h.Contains(chave) ? System.Convert.ToSingle(h[chave]) : padrao; }

	static void Novo(GameObject alvo, Hashtable h, bool fade)
	{
		iTween t = alvo.AddComponent<iTween>();
		t.args = h; t.fade = fade;
		t.de = F(h, "from", 0); t.para = F(h, fade ? "a" : "to", 0);
		t.atraso = F(h, "delay", 0); t.tempo = F(h, "time", 1);
	}

	public static void ValueTo(GameObject target, Hashtable args) { Novo(target, args, false); }

	/// <summary>Fades the alpha of the object's GUITexture to "a".</summary>
	public static void FadeTo(GameObject target, Hashtable args) { Novo(target, args, true); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) { t.parado = true; Destroy(t); }
	}

	/// <summary>Each call eases the position by the fraction deltaTime / time of what is left.</summary>
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		Vector3 p = target.transform.position;
		target.transform.position = p + ((Vector3)args["position"] - p) * Mathf.Min(1, Time.deltaTime / F(args, "time", 1));
	}

	/// <summary>Each call eases the aim at looktarget by the fraction deltaTime / time of what is left.</summary>
	public static void LookUpdate(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Quaternion alvo = Quaternion.LookRotation((Vector3)args["looktarget"] - t.position, Vector3.up);
		t.rotation = Quaternion.Slerp(t.rotation, alvo, Mathf.Min(1, Time.deltaTime / F(args, "time", 1)));
	}

	void Update()
	{
		if (parado) return;
		float dt = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"] ? 0.02f : Time.deltaTime;
		if ((atraso -= dt) > 0) return;
		GUITexture gt = fade ? GetComponent<GUITexture>() : null;
		if (!comecou) { comecou = true; if (fade) de = gt.color.a; }
		decorrido += dt;
		float p = tempo <= 0 ? 1 : Mathf.Min(1, decorrido / tempo), v = de + (para - de) * p;
		if (fade) gt.color = new Color(gt.color.r, gt.color.g, gt.color.b, v);
		else if (args.Contains("onupdate")) Engine.Mensagem(gameObject, (string)args["onupdate"], v);
		if (p < 1) return;
		parado = true;
		Destroy(this);
		if (args.Contains("oncomplete"))
		{
			GameObject alvo = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			if (args.Contains("oncompleteparams")) Engine.Mensagem(alvo, (string)args["oncomplete"], args["oncompleteparams"]);
			else Engine.Mensagem(alvo, (string)args["oncomplete"]);
		}
	}
}
