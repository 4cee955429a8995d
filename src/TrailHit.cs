/*
 * Listens for particle collisions, but its empty handler changes no state.
 */
using UnityEngine;

public class TrailHit : MonoBehaviour {
    void OnParticleCollision(GameObject other) {
        
    }
}
