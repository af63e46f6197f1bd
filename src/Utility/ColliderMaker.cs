/*
 * Builds one invisible box collider spanning two transforms, and also runs in the editor because
 * of ExecuteInEditMode. On enable it can pick the two endpoints from its children, then removes
 * existing colliders in its hierarchy. It then creates a cube named Collider midway between the
 * endpoints, stretched along one axis to their distance plus one.
 */
using UnityEngine;

namespace Utility
{

    [ExecuteInEditMode()]
    public class ColliderMaker : MonoBehaviour
    {

        public Transform one;
        public Transform two;

        public bool autoDetect = true;

        void OnEnable()
        {
            if (autoDetect)
            {
                Find();
            }

            MakeCollider();
        }

        void MakeCollider()
        {
            if (one && two)
            {
                var colliders = gameObject.GetComponentsInChildren<Collider>();
                foreach (var c in colliders)
                {
                    // Collider components on other objects are removed alone, while an earlier
                    // generated Collider object is removed whole, so re-enabling replaces the box
                    // instead of stacking one more. DestroyImmediate is used because Destroy
                    // cannot run in edit mode.
                    if (c.name != "Collider")
                    {
                        DestroyImmediate(c);
                    }
                    else
                    {
                        DestroyImmediate(c.gameObject);
                    }
                }

                var pos = (two.position + one.position) / 2;

                // The box height is fixed at 0.5, whatever the endpoints' heights.
                pos.y = 0.5f;

                var rotate = gameObject.transform.rotation;

                var collider = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;

                collider.name = "Collider";

                collider.position = pos;
                collider.rotation = rotate;

                var dis = Vector3.Distance(one.position, two.position);

                // Equal local x means the endpoints are lined up along z, so the box stretches
                // along z; any other case stretches along x. Example: endpoints 4 apart along x
                // give a scale of (5, 1, 1).
                if (one.localPosition.x == two.localPosition.x)
                {
                    collider.localScale = new Vector3(1, 1, dis + 1);
                }
                else
                {
                    collider.localScale = new Vector3(dis + 1, 1, 1);
                }
                // Parenting after placement keeps the world position and rotation already set.
                collider.parent = gameObject.transform;

                // Only the renderer is hidden; the primitive's own collider stays active.
                collider.GetComponent<Renderer>().enabled = false;
            }
        }

        void Find()
        {
            var transforms = gameObject.GetComponentsInChildren<Transform>();
            
            // Index 0 is this object's own transform, so the search starts at 1, and at least one
            // child is required.
            var l = transforms[1];
            var r = transforms[1];

            var t = transforms[1];
            var b = transforms[1];

            for (int i = 1; i < transforms.Length; i++)
            {
                if (transforms[i].position.x < l.position.x)
                {
                    l = transforms[i];
                }
                if (transforms[i].position.x > r.position.x)
                {
                    r = transforms[i];
                }

                if (transforms[i].position.z < t.position.z)
                {
                    t = transforms[i];
                }
                if (transforms[i].position.z > b.position.z)
                {
                    b = transforms[i];
                }
            }
             // Keeps the pair with the wider spread. Children spread 6 units across x and 2 across
             // z give the leftmost and rightmost.
             if(Vector3.Distance(l.position, r.position) > Vector3.Distance(t.position, b.position))
             {
                one = l;
                two = r;
             }
             else
             {
                 one = t;
                 two = b;
             }
        }
    }
}
