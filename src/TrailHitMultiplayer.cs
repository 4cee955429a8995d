/*
 * Scores trail kills in networked matches. When a bike hits another player's trail particles, the
 * owning peer maps both tags to player indices and sends an RPC to all peers, and each peer
 * updates its own scoreboard.
 */
using UnityEngine;

public class TrailHitMultiplayer : MonoBehaviour {
    void OnParticleCollision(GameObject other) {
        // Hits from a trail with the same tag are ignored, and only bikes can be scored. Every
        // peer sees the crash, so only the peer that owns the bike scores it.
        if (other.tag != gameObject.tag && other.GetComponent<BikePlayerMultiplayer>() != null && other.GetComponent<NetworkView>().isMine) {
            if (!other.GetComponent<BikePlayerMultiplayer>().acabeiDeMorrer) {
                int auxQuemMatou = 0, auxQuemMorreu = 0;

                // The first of 1, 2, 3 or 4 that the tag contains, checked in that order, gives
                // the index, so "1" gives 0. A tag with none of them leaves 0.
                if (tag.Contains("1")) {
                    auxQuemMatou = 0;
                }
                else if (tag.Contains("2")) {
                    auxQuemMatou = 1;
                }
                else if (tag.Contains("3")) {
                    auxQuemMatou = 2;
                }
                else if (tag.Contains("4")) {
                    auxQuemMatou = 3;
                }

                if (other.tag.Contains("1")) {
                    auxQuemMorreu = 0;
                }
                else if (other.tag.Contains("2")) {
                    auxQuemMorreu = 1;
                }
				else if (other.tag.Contains("3")) {
					auxQuemMorreu = 2;
				}
				else if (other.tag.Contains("4")) {
					auxQuemMorreu = 3;
				}


                // Equal indices mean a self-hit, which is not scored. Setting acabeiDeMorrer stops
                // further particle hits on the same bike from scoring again.
                if (auxQuemMatou != auxQuemMorreu) {
                    networkView.RPC("AlguemMorreu", RPCMode.All, auxQuemMatou, auxQuemMorreu);
                    other.GetComponent<BikePlayerMultiplayer>().acabeiDeMorrer = true;
                }
            }
        }
    }

    [RPC]
    void AlguemMorreu(int quemMatou, int quemMorreu) {
        LightCycleManagerMultiplayer.Instance.MudandoPlacar(quemMatou, quemMorreu);
    }
}
