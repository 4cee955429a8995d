/*
 * Lets the player cycle through a list of stadiums with Previous and Next buttons. It keeps just
 * one stadium active and moves objPlayer to the world origin after each switch. The index starts
 * at 0 and wraps around at both ends.
 */
using UnityEngine;

public class StadiumSwitch : MonoBehaviour {

    public GameObject objPlayer;
    public GameObject[] estadios;
    private int estadioAt;
    void Start() {
        estadioAt = 0;
        for(int i = 0; i < estadios.Length; i++) {
            if (i == estadioAt) {
                estadios[i].SetActive(true);
            }
            else {
                estadios[i].SetActive(false);
            }
        }
    }
    void OnGUI() {
        if (GUI.Button(new Rect(10, 10, 120, 60), "Previous")) {
            estadioAt--;
            // Wraps from the first stadium to the last; for example, with 3 stadiums, 0 becomes -1
            // and then 2.
            if(estadioAt < 0) {
                estadioAt = estadios.Length - 1;
            }
            for (int i = 0; i < estadios.Length; i++) {
                if (i == estadioAt) {
                    estadios[i].SetActive(true);
                }
                else {
                    estadios[i].SetActive(false);
                }
            }
            objPlayer.transform.position = Vector3.zero;
        }
        if (GUI.Button(new Rect(140, 10, 120, 60), "Next")) {
            estadioAt++;
            // Wraps past the last stadium back to 0.
            if (estadioAt > estadios.Length - 1) {
                estadioAt = 0;
            }
            for (int i = 0; i < estadios.Length; i++) {
                if (i == estadioAt) {
                    estadios[i].SetActive(true);
                }
                else {
                    estadios[i].SetActive(false);
                }
            }
            objPlayer.transform.position = Vector3.zero;
        }
    }
}
