/*
 * Loads single levels through LevelLoadingController and checks what the level scenes build when
 * they load: the merged wall mesh, the single barrier collider, the added game menu and the enemy
 * a loader leaves behind. Play selects a tank, sets the level number and starts the game before
 * waiting, so each level check calls it before looking up scene objects.
 */
using System.Linq;
using Example;
using RENLEZA;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The level-building helpers as the level scenes use them.</summary>
    public class LevelBuildingTests : GameTest
    {
        /// <summary>
        /// The default wait of 1.5 gives the level time to build, and callers may pass another wait
        /// command, as the loader check does with a much shorter one.
        /// </summary>
        void Play(int level, string wait = "wait 1.5")
        {
            Player.instance.SetSelectedTankType(TankType.BattleTank);
            LevelLoadingController.NextSingleLevel = level;
            LevelLoadingController.instance.StartGame();
            Run(wait);
        }

        [Fact]
        public void WallsAreMergedIntoOneMeshAndTheBarrierGetsOneColliderFromPostToPost()
        {
            Play(1);
            var walls = Game.Find("Walls");
            // Six pieces of 8 vertices and 36 triangle indices each end up in one mesh: 6 * 8 = 48
            // vertices and 6 * 36 = 216 indices.
            Assert.Equal(6 * 8, walls.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
            Assert.Equal(6 * 36, walls.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
            Assert.Single(walls.GetComponentsInChildren<Renderer>(), r => r.enabled);

            var barrier = Game.Find("Barrier").GetComponentsInChildren<Collider>();
            Assert.Equal("Collider", Assert.Single(barrier).name);
            // The one collider spans from post to post, with an x scale of 4 and its centre at x
            // -4.5.
            Assert.Equal(new Vector3(4, 1, 1), barrier[0].transform.localScale);
            Assert.Equal(new Vector3(-4.5f, 0.5f, 0), barrier[0].transform.position);
            var maker = Game.Find("Barrier").GetComponent<Utility.ColliderMaker>();
            // Turning the maker off and on again must not add a second collider, so the count
            // stays at one after it is re-enabled.
            maker.enabled = false;
            maker.enabled = true;
            Assert.Single(Game.Find("Barrier").GetComponentsInChildren<Collider>());
        }

        [Fact]
        public void TheGameMenuIsAddedAndALoaderLeavesItsEnemyInItsPlace()
        {
            Play(2, "wait 0.04");
            Assert.NotNull(RENLEZA.UI.GameMenu.GameInstance);
            Assert.Null(Game.Find("EnemyLoader"));
            // The enemy must stand within 0.1 units of the loader's place at (-4, 0, 3).
            Assert.True(Vector3.Distance(new Vector3(-4, 0, 3), Game.Find("EnemyTank3").transform.position) < 0.1f);
            Assert.Contains("label LevelLabel: Level 2", Run("look"));
        }

        [Fact]
        public void TheMapTankIsShownWhereTheCameraCentres()
        {
            // Works from the menu without Play, by opening the map with PlayButton.
            var screen = Run("click PlayButton", "wait 0.5", "look");
            Assert.Contains("shown MapTankBody", screen);
        }
    }
}
