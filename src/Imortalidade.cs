/*
 * Marks this GameObject DontDestroyOnLoad so it survives scene loads.
 */
using UnityEngine;

public class Imortalidade : MonoBehaviour
{
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
