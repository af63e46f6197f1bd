/*
 * Extension helpers: an in-place Fisher–Yates shuffle for lists, and bulk activation or
 * deactivation of GameObject arrays through NGUITools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    public static class CollectionTools
    {
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // The integer Random.Range excludes its maximum, so k runs from 0 to n inclusive
                // and an element may stay in place.
                int k = UnityEngine.Random.Range(0, n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        public static void SetActive(this GameObject[] array, bool active)
        {
            foreach (var obj in array)
            {
                // Null entries are skipped, and only objects whose own active flag differs are
                // changed.
                if(obj != null && obj.activeSelf != active)
                {
                    NGUITools.SetActiveSelf(obj, active);
                }
            }
        }
    }
}
