/*
 * Scores split-screen trail kills locally. A bike that touches a trail with a different tag is
 * credited to the trail's player through the manager.
 */
using UnityEngine;

public class TrailHitSplitscreen : MonoBehaviour {

    void OnParticleCollision(GameObject other) {
        if (other.tag != gameObject.tag) {
			if ( other.GetComponent<BikePlayerSplitScreen>() == null || other.GetComponent<BikePlayerSplitScreen>().acabeiDeMorrer ) {
                return;
            }
            int auxQuemMatou = 0, auxQuemMorreu = 0;

            // Only tags containing 1 or 2 are mapped; any other tag leaves index 0.
            if(tag.Contains("1")) {
                auxQuemMatou = 0;
            }
            else if (tag.Contains("2")) {
                auxQuemMatou = 1;
            }
            if(other.tag.Contains("1")) {
                auxQuemMorreu = 0;
            }
            else if (other.tag.Contains("2")) {
                auxQuemMorreu = 1;
            }

            // Same-index hits are ignored, and acabeiDeMorrer blocks repeat scoring of one crash.
            if (auxQuemMatou != auxQuemMorreu) {
                other.GetComponent<BikePlayerSplitScreen>().acabeiDeMorrer = true;
                LightCycleManagerSplitscreen.Instance.MudandoPlacar(auxQuemMatou, auxQuemMorreu);
            }
        }
    }
}
