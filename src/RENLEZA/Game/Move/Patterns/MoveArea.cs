/*
 * Defines an axis-aligned rectangle in the XZ plane from marker transforms, hides the marker
 * renderers at runtime and registers itself with MAController so units can look it up by position.
 */
using UnityEngine;
using RENLEZA.Game.Move.Patterns;

namespace RENLEZA.Game.Move.Patterns
{
    public class MoveArea : MonoBehaviour 
    {
        public float minX;
        public float maxX;
        public float minZ;
        public float maxZ;

        public Transform[] points;

        void Awake () 
        {
            Renderer[] sprites = GetComponentsInChildren<Renderer>();

            foreach (Renderer sprite in sprites)
            {
                sprite.enabled = false;
            }

            CalcMoveArea ();

            // Registration happens in Awake, before the Start methods of objects loaded with it,
            // where units call FindMoveArea.
            MAController.instance.AddMoveArea (this);
        }

        void CalcMoveArea()
        {
            // points[1] seeds all four bounds and entries from index 2 widen them, so the array
            // needs at least two entries; points[0] takes no part.
            minX = points[1].position.x;
            maxX = points[1].position.x;
            minZ = points[1].position.z;
            maxZ = points[1].position.z;

            for (int i = 2; i < points.Length; i++)
            {
                if (points[i].position.x < minX)
                {
                    minX = points[i].position.x;
                }
                if (points[i].position.x > maxX)
                {
                    maxX = points[i].position.x;
                }
                if (points[i].position.z < minZ)
                {
                    minZ = points[i].position.z;
                }
                if (points[i].position.z > maxZ)
                {
                    maxZ = points[i].position.z;
                }
            }
        }

    }
}
