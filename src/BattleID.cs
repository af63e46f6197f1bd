/*
 * Gives each battle object a numeric id in Awake: player objects take the shared player id, and
 * all others draw the next value from a static counter.
 */
using UnityEngine;

public class BattleID : MonoBehaviour
{
    public bool isPlayer;

    public int id { get; private set; }

    private static int idCounter = 0;

    private static int _playerID = 0;
    public static int playerID
    {
        get
        {
            return _playerID;
        }
    }

    public static int GetID()
    {
        // Incrementing before returning makes counter ids start at 1, so they differ from the
        // player id of 0 until Clear resets the counter.
        idCounter++;
        return idCounter;
    }

    public static void Clear()
    {
        idCounter = 0;
        _playerID = 0;
    }

    void Awake()
    {
        if (isPlayer)
        {
            id = playerID;
        }
        else
        {
            id = GetID();
        }
    }
}
