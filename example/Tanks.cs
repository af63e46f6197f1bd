/*
 * Builds the battle prefabs in code. Prefab makes a player tank for Team1 and an enemy tank for
 * any other team, choosing its name, layers and material by team. It then adds the hull, a
 * destroyable with a hidden explosion, targeting and an id, movement, a turret that fires a bullet
 * prefab, and the power-up flags. Hull and Explodes are public so other objects can use them.
 * Bullet builds a bullet that carries a one-level cluster bullet, made by calling itself.
 */
using RENLEZA;
using RENLEZA.Game;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Attack.Targets;
using RENLEZA.Game.Destroy;
using RENLEZA.Game.Move;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Battle prefabs: the player's tanks (one per TankData and team), their turrets, bullets and
    /// explosions, on the layers that Target names.
    /// </summary>
    public static class Tanks
    {
        public static GameObject Prefab(TankType type, Team team, bool powerUps)
        {
            // Only Team1 counts as first, so any other team gets the Enemy name, the T2 layers,
            // the red material and isPlayer false.
            bool first = team == Team.Team1;
            var tank = Host.Prefab((first ? "Player" : "Enemy") + type);
            tank.layer = first ? Target.T1TanksLayer : Target.T2TanksLayer;
            Hull(tank, first ? "green" : "red");

            var destroyable = tank.Add<NetDestroyable>();
            Explodes(destroyable, tank.transform);
            var target = tank.Add<Target>();
            target.team = team;
            target.Type = TargetType.Tank;
            var id = tank.Add<BattleID>();
            id.isPlayer = first;
            var host = tank.Add<PlayerHost>();
            host.tankType = type;
            host.battleID = id;
            tank.Add<NetMovingPlayer>().directorTform = Obj("Director", tank.transform).transform;
            var attacker = tank.Add<NetAttackerPlayer>();
            // The bullet's owner is 0 for either team; only its layer differs.
            attacker.tankTower = Tower(tank.transform, Bullet(first ? Target.T1BulletsLayer : Target.T2BulletsLayer, 0));
            attacker.shotClip = Clip("shot");
            attacker.shotDelay = 0.2f;
            attacker.cooldownInc = 0.6f;
            var flags = tank.Add<NetPlayerPowerUps>();
            // The chained assignment sets the health, bouncy and cluster flags all to powerUps.
            flags.PU_Health = flags.PU_BouncyBullets = flags.PU_ClusterBullets = powerUps;
            return tank;
        }

        /// <summary>Body, collider, rigidbody and voice of a tank (or base) on the ground.</summary>
        public static void Hull(GameObject tank, string material, float size = 1)
        {
            tank.Add<AudioSource>();
            var body = tank.Add<Rigidbody>();
            body.drag = 2;
            var box = tank.Add<BoxCollider>();
            // With center y 0.5 and height 1, the box spans y 0 to 1 above the tank's origin. size
            // sets only width and depth, e.g. 2 gives a 2 × 1 × 2 box.
            box.center = new Vector3(0, 0.5f, 0);
            box.size = new Vector3(size, 1, size);
            Shows(tank, material);
        }

        /// <summary>A blank mesh drawn on the object itself.</summary>
        static void Shows(GameObject go, string material)
        {
            // Each call makes a new Mesh object for that object alone.
            go.Add<MeshFilter>().sharedMesh = new Mesh { name = "blank" };
            go.Add<MeshRenderer>().sharedMaterial = Mat(material);
        }

        /// <summary>The turret, with one shot point that flashes and sparks.</summary>
        public static TankTower Tower(Transform tank, GameObject bullet)
        {
            // The turret sits 0.8 up, and its single shot point sits 0.9 ahead of it. The point's
            // ParticleSystem and light serve as the shot flare and the flash.
            var tower = Obj("Tower", tank, 0, 0.8f, 0).Add<TankTower>();
            tower.bulletPrefab = bullet;
            tower.recoil = 0.2f;
            tower.towerTime = 3;
            var point = Obj("ShotPoint", tower.transform, 0, 0, 0.9f).Add<ShotPoint>();
            point.shotFlare = point.gameObject.Add<ParticleSystem>();
            point.shotLight = Flash("Flash", point.transform, false);
            tower.shotPoints = new[] { point };
            return tower;
        }

        static ExplosionLight Flash(string name, Transform parent, bool onAwake)
        {
            var go = Obj(name, parent);
            var light = go.Add<Light>();
            // The light starts disabled at zero intensity; ExplosionLight gets the peak of 2, the
            // bloom of 0.5, a time multiplier of 10 and whether to light on awake.
            light.intensity = 0;
            light.enabled = false;
            var flash = go.Add<ExplosionLight>();
            flash.bloom = 0.5f;
            flash.intensityMax = 2;
            flash.timeMult = 10;
            flash.lightOnAwake = onAwake;
            return flash;
        }

        /// <summary>The hidden explosion that a destroyed object leaves behind, with its sound.</summary>
        public static void Explodes(Destroyable destroyable, Transform parent)
        {
            // Explosions pass true for lighting on awake; shot flashes pass false.
            var explosion = Flash("Explosion", parent, true).gameObject;
            explosion.Add<AudioSource>();
            explosion.Add<Utility.AutoDestruct>().lifeTime = 1;
            // Left inactive with a 1 second AutoDestruct. The destroyable gets its transform and
            // the explosion clip.
            explosion.SetActive(false);
            destroyable.explosion = explosion.transform;
            destroyable.explosionClip = Clip("explosion");
        }

        /// <summary>A bullet prefab on a team's bullet layer, bouncing off walls, splitting into smaller ones.</summary>
        public static GameObject Bullet(int layer, int owner, bool cluster = false)
        {
            // A cluster call gets the name Cluster and a radius of 0.1; a regular bullet gets
            // Bullet and 0.15.
            var go = Host.Prefab(cluster ? "Cluster" : "Bullet");
            go.layer = layer;
            go.Add<Rigidbody>().mass = 0.1f;
            var sphere = go.Add<SphereCollider>();
            sphere.radius = cluster ? 0.1f : 0.15f;
            // Each bullet gets a new physic material with bounciness 1.
            sphere.sharedMaterial = new PhysicMaterial("bouncy") { bounciness = 1 };
            Shows(go, "shell");
            var bullet = go.Add<Bullet>();
            bullet.ownerID = owner;
            bullet.damage = 1;
            bullet.bulletSpeed = 12;
            var explosion = Obj("BulletExplosion", go.transform);
            explosion.Add<Utility.AutoDestruct>().lifeTime = 0.3f;
            explosion.Add<ParticleSystem>();
            explosion.SetActive(false);
            bullet.explosion = explosion.transform;
            // Only a regular bullet builds a cluster prefab. That call passes cluster as true and
            // so stops there, giving exactly one nested level with the same layer and owner.
            if (!cluster)
                bullet.clusterPrefab = Bullet(layer, owner, true);
            return go;
        }
    }
}
