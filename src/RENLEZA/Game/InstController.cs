/*
 * Scene singleton that spawns a player tank at a team start point. InstantiatePlayer picks the
 * start Transform for the team by index and looks up the tank data for the requested TankType. It
 * then picks the team-specific prefab and instantiates it at that point's position and rotation.
 * Extra instances remove their own component in Awake.
 */
using UnityEngine;

namespace RENLEZA.Game
{
        public class InstController : MonoBehaviour
        {
                private static InstController _instance;
                public static InstController instance
                {
                        get
                        {
                                if (_instance == null)
                                {
                                        _instance = FindObjectOfType<InstController>();
                                }
                                return _instance;
                        }
                }

                public Transform[] team1StartPos;
                public Transform[] team2StartPos;

                void Awake()
                {
                        if (_instance == null || _instance == this)
                        {
                                _instance = this;
                        }
                        else
                        {
                                Destroy(this);
                        }
                }

                /// <summary>
                /// An out-of-range index throws. A team other than Team1 or Team2 returns null,
                /// which then fails at trans.position in InstantiatePlayer.
                /// </summary>
                Transform GetStartPosTform(Team team, int startPos)
                {
                        Transform trans = null;

                        if (team == Team.Team1)
                                trans = team1StartPos[startPos];
                        else if (team == Team.Team2)
                                trans = team2StartPos[startPos];

                        return trans;
                }

                public GameObject InstantiatePlayer(TankType tankType, Team team, int startPosIndex, bool network = false)
                {
                        var trans = GetStartPosTform(team, startPosIndex);

                        var tsData = TankDataManager.instance.GetTankData(tankType);

                        // Only Team2 gets the second prefab; every other team value uses the Team1
                        // prefab.
                        var prefab = (team == Team.Team2) ? tsData.tankPrefabTeam2 : tsData.tankPrefabTeam1;

                        return Instantiate(prefab, trans.position, trans.rotation) as GameObject;
                }
        }
}
