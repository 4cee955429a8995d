/*
 * Draws a credits screen with immediate-mode GUI, sized through Utils scaling, whose Back button
 * plays a click sound and loads the scene named in cenaMenu.
 */
using UnityEngine;

public class CreditosFinais : MonoBehaviour {
    public string cenaMenu;
    void OnGUI() {
        GUI.Label(new Rect(Screen.width / 2 - Utils.W(100), Screen.height / 2 - Utils.H(120), Utils.W(200), Utils.H(45)), "Credits", Utils.skinEspecial.label);
        if (GUI.Button(new Rect(Screen.width - Utils.W(130), Screen.height - Utils.H(55), Utils.W(120), Utils.H(45)), "Back", Utils.skinEspecial.button)) {
            SoundManager.Botao();
            LoadingScreen.CarregarCenaDiferente(cenaMenu);
        }
    }
}
