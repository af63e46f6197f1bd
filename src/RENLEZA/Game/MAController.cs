/*
 * Registry of MoveArea rectangles. FindMoveArea returns the first registered area whose X/Z bounds
 * strictly contain a position, ignoring Y. The instance getter creates a new GameObject carrying
 * this component when none is found in the scene, so it does not return null.
 */
using System.Collections.Generic;
using RENLEZA.Game.Move.Patterns;
using UnityEngine;

namespace RENLEZA.Game
{
    public class MAController : MonoBehaviour
    {
        private static MAController _instance;

        public static MAController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<MAController>();

                    if (_instance == null)
                    {
                        var go = new GameObject("MAController");
                        _instance = go.AddComponent<MAController>();
                    }
                }
                return _instance;
            }
        }

        List<MoveArea> moveAreas = new List<MoveArea>();

        public void AddMoveArea(MoveArea area)
        {
            // Registering the same area again is ignored.
            if (!moveAreas.Contains(area))
                moveAreas.Add(area);
        }

        public MoveArea FindMoveArea(Vector3 position)
        {
            MoveArea result = null;

            for (int i = 0; i < moveAreas.Count; i++)
            {
                // The bounds are strict. For example, with minX 0 and maxX 10, a position at x =
                // 10 is outside. Where areas overlap, the one registered first wins.
                if (moveAreas[i].minX < position.x && moveAreas[i].maxX > position.x && moveAreas[i].minZ < position.z && moveAreas[i].maxZ > position.z)
                {
                    result = moveAreas[i];
                    break;
                }
            }

            if (result == null)
            {
                // A miss is logged as an error and returns null, so callers must handle null.
                Debug.LogError("MoveArea not found for " + position);
            }

            return result;
        }
    }
}
