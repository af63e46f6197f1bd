/*
 * Counts combiners as they register and raises OnAllCombinersReady once, when the number of ready
 * reports equals the number registered. Every AddCombiner call must come before the CombinerReady
 * calls. For example, if one combiner registers and reports ready before a second one registers,
 * the check sees 1 == 1 and the event fires before the second combiner is ready.
 */
using UnityEngine;

namespace RENLEZA
{
        public class CombineController : MonoBehaviour
        {
                private static CombineController _instance;
                public static CombineController instance
                {
                        get
                        {
                                if (_instance == null)
                                {
                                        // Looks the instance up in the scene on first access and
                                        // caches it. It stays null while no CombineController
                                        // exists.
                                        _instance = FindObjectOfType<CombineController>();
                                }
                                return _instance;
                        }
                }

                private int combinersCount;
                private int combinersReady;
                private bool mainCombinersReady;

                public delegate void allCombinersReady();
                public event allCombinersReady OnAllCombinersReady;

                public void AddCombiner()
                {
                        combinersCount++;
                }

                public void CombinerReady()
                {
                        combinersReady++;

                        if (combinersReady == combinersCount)
                        {
                                // This latch makes the event fire at most once, even if the two
                                // counts become equal again later.
                                if (!mainCombinersReady)
                                {
                                        mainCombinersReady = true;
                                        if (OnAllCombinersReady != null)
                                                OnAllCombinersReady();
                                }
                        }
                }
        }
}
