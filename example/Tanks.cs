using RENLEZA;
using RENLEZA.Game;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The tanks' battle prefabs, one per TankData and team.
    /// </summary>
    public static class Tanks
    {
        public static GameObject Prefab(TankType type, Team team, bool powerUps)
        {
            var tank = Model(type + "_" + team, team == Team.Team1 ? "green" : "red");
            var flags = tank.Add<NetPlayerPowerUps>();
            flags.PU_Health = flags.PU_BouncyBullets = flags.PU_ClusterBullets = powerUps;
            return tank;
        }
    }
}
