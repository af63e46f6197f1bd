/*
 * Delays a tank's appearance. After Spawn hands it a tank, Update adds time until a delay picked
 * at random in Start has passed. It then activates the tank and the particle effect, moves the
 * effect under the tank and destroys the spawner.
 */
using UnityEngine;

namespace RENLEZA.Game
{
    public class SpawnTank : MonoBehaviour
    {
        public float minSpawnDelay;
        public float maxSpawnDelay;

        float spawnDelay;
        float spawnTimer;

        public GameObject particle;

        GameObject tank;

        bool spawn;

        DynamicSettings ds;

        void Start()
        {
            spawnDelay = Random.Range(minSpawnDelay, maxSpawnDelay);
            ds = DynamicSettings.instance;
        }

        void Update()
        {
            if (spawn)
            {
                if (spawnTimer >= spawnDelay)
                {
                    tank.SetActive(true);
                    particle.SetActive(true);
                    // Reparenting keeps the effect alive after this spawner object is destroyed on
                    // the next line.
                    particle.transform.parent = tank.transform;
                    Destroy(gameObject);
                }
                else
                {
                    // Time is taken from DynamicSettings instead of Time.deltaTime, and counting
                    // only begins once Spawn has been called.
                    spawnTimer += ds.dTime;
                }
            }
        }

        public void Spawn(GameObject target)
        {
            tank = target;
            spawn = true;
        }
    }
}
