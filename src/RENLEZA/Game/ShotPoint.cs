/*
 * Plays the muzzle effects of one firing point: Shot flashes the light and emits a single flare
 * particle, skipping whichever is unassigned.
 */
using UnityEngine;

namespace RENLEZA.Game
{
    public class ShotPoint : MonoBehaviour {

        public ParticleSystem shotFlare;
        public ExplosionLight shotLight;

        public void Shot()
        {
            if (shotLight)
            {
                shotLight.Light();
            }
            if (shotFlare)
            {
                shotFlare.Emit(1);
            }
        }
    }
}
