/*
 * Gives lazy access to one FBManager in the scene: the first read of instance finds it with
 * FindObjectOfType and caches it.
 */
using UnityEngine;

public class FBManager : MonoBehaviour
{
    private bool IsUserInfoLoaded;
    private bool IsFrindsInfoLoaded;
    private static FBManager _instance;

    public static FBManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FBManager>();
            }
            return _instance;
        }
    }
}
