/*
 * Runs EnemyAnimation frame by frame with Engine.Step on a scene where the player stands at the
 * origin. The constructor places a spawn object with a 1×2×1 box collider and a pointer tagged
 * PlayerPointer, and sets Global.currentHealth to 500. Each test builds enemies through the Enemy
 * helper and sets static Global flags such as isShoot, isPause, isEnemyHit or touchBoundary. It
 * then steps a fixed number of frames and checks position, the animation playing, isHit and
 * health.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 15 to 17: EnemyAnimation on a small scene with the player's collider and pointer.</summary>
public class EnemyTests : Scene
{
    public EnemyTests()
    {
        Level.Put("PlayerSpawn", V(0, 1, 0)).AddComponent<BoxCollider>().size = V(1, 2, 1);
        Level.Put("PlayerPointer", V(0, 1, 0), "PlayerPointer");
        Global.currentHealth = 500;
    }

    /// <summary>
    /// Every enemy gets a fresh Player object and a prefab made from a Flame object, so the firing
    /// test can find its shots by the name Flame(Clone).
    /// </summary>
    static EnemyAnimation Enemy(string name, Vector3 at, Vector3 point1, Vector3 point2, string tag = "Enemy", bool gunOnChild = false) =>
        Level.Enemy(name, tag, at, point1, point2, Level.Put("Player"), Engine.Prefab(Level.Put("Flame")), gunOnChild);

    static float Distance(Component a, Transform b) => Vector3.Distance(a.transform.position, b.position);

    [Fact]
    public void EnemyWalksToPoint1TurnsAtTwoUnitsAndHeadsForPoint2()
    {
        var enemy = Enemy("Enemy", V(30, 1, 0), V(30, 1, 10), V(30, 1, -10));
        int frames = 0;
        while (Distance(enemy, enemy.point1) > 2 && frames++ < 120) Engine.Step();
        // The loop stops on the first frame within 2 units, so the lower bound allows up to 0.2
        // units of travel in that frame.
        Assert.InRange(Distance(enemy, enemy.point1), 1.8f, 2);
        Assert.True(Playing(enemy, "Walk"));
        Engine.Step(60);
        // From about (30, 1, 8), point2 is about 18 units away, so a distance under 14 means the
        // enemy turned and covered at least 4 units in 60 frames.
        Assert.True(Distance(enemy, enemy.point2) < 14);
    }

    [Fact]
    public void ShotAtEnemy1WalksTowardThePlayerAtStepAndStandsFiringWithin20Units()
    {
        var enemy = Enemy("Enemy1", V(0, 1, 30), V(5, 1, 30), V(-5, 1, 30), "Enemy1");
        Global.isShoot = true;
        Engine.Step(60);
        Assert.InRange(enemy.transform.position.z, 27.9f, 28.1f);
        Assert.True(Playing(enemy, "Fire_walking"));
        Engine.Step(300);
        // The spawn is at z = 0, so z = 20 is the 20-unit stop; before that the enemy closes 2
        // units per 60 frames, from 30 to 28.
        Assert.InRange(enemy.transform.position.z, 19.9f, 20);
        Assert.True(Playing(enemy, "Fire_standing"));
        Assert.True(enemy.isHit);
    }

    [Fact]
    public void EnemyThatSeesThePlayerFiresAndDrainsHealthInTheOnWindowsUntilBlocked()
    {
        var enemy = Enemy("Enemy1", V(0, 1, 10), V(0, 1, 10), V(0, 1, 10), "Enemy1");
        Global.isShoot = true;
        Engine.Step(3);
        Assert.True(enemy.isHit);
        Assert.True(enemy.GetComponent<Enemy_Fire_Script>().enabled);
        Assert.NotNull(GameObject.Find("Flame(Clone)"));

        Engine.Step(33);
        Assert.Equal(500, Global.currentHealth);
        Engine.Step(36);
        // No health is lost in the first 36 frames and the next 36 each take 0.085, so 500 − 3.06
        // = 496.94; the 36 frames after that take nothing.
        Assert.Equal(500 - 36 * 0.085f, Global.currentHealth, 2);
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("draw damage (0, 0, 1280, 720)", Engine.Log);
        Engine.Step(36);
        Assert.Equal(500 - 36 * 0.085f, Global.currentHealth, 2);

        // The crate's default 1-unit box sits at z = 5, between the enemy at z = 10 and the player
        // at the origin, so one frame later the enemy no longer sees the player.
        Level.Put("Crate", V(0, 1, 5)).AddComponent<BoxCollider>();
        Engine.Step(1);
        Assert.False(enemy.isHit);
    }

    [Fact]
    public void DrainFollowsGameTimeAndEndsAtZero()
    {
        Enemy("Enemy1", V(0, 1, 10), V(0, 1, 10), V(0, 1, 10), "Enemy1");
        Global.isShoot = true;
        Engine.Step(40);
        float health = Global.currentHealth;
        Time.timeScale = 0;
        Engine.Step(60);
        Assert.Equal(health, Global.currentHealth);

        Time.timeScale = 1;
        Global.currentHealth = 0.1f;
        Engine.Step(20);
        // Twenty frames could take up to 1.7 from 0.1, yet health must end at exactly 0, not below
        // it.
        Assert.Equal(0, Global.currentHealth);
    }

    [Fact]
    public void NothingDrainsWhileTheGameIsPaused()
    {
        var enemy = Enemy("M2P", V(-10, 1, 0), V(-10, 1, 0), V(-10, 1, 0));
        Global.isPause = true;
        Engine.Step(80);
        Assert.True(enemy.isHit);
        Assert.Equal(500, Global.currentHealth);
    }

    [Fact]
    public void TowerEnemyFiresOnlyWithIsEnemyHitAndM2PFiresFromItsChild()
    {
        var tower = Enemy("TowerEnemy", V(0, 1, -10), V(0, 1, -10), V(0, 1, -10));
        var m2p = Enemy("M2P", V(-10, 1, 0), V(-10, 1, 0), V(-10, 1, 0), "TankEnemy", true);
        Engine.Step(2);
        // With Global.isEnemyHit still false, the tower has neither a hit nor an enabled fire
        // script, while the TankEnemy-tagged M2P already fires through the script on its child.
        Assert.False(tower.isHit || tower.GetComponent<Enemy_Fire_Script>().enabled);
        Assert.True(m2p.GetComponentInChildren<Enemy_Fire_Script>().enabled);
        Assert.True(Playing(m2p, "Fire_standing"));
        Assert.True(Global.isEnemyFound);

        Global.isEnemyHit = true;
        Engine.Step(1);
        Assert.True(tower.isHit && tower.GetComponent<Enemy_Fire_Script>().enabled);
        Assert.True(Playing(tower, "Fire_standing"));
    }

    [Fact]
    public void Enemy4PatrolsAndChasesOnlyUnderTouchBoundary()
    {
        var enemy = Enemy("Enemy4", V(0, 1, 30), V(10, 1, 30), V(-10, 1, 30), "Enemy4");
        Engine.Step(60);
        Assert.InRange(enemy.transform.position.z, 29, 31);
        Assert.True(Distance(enemy, enemy.point1) < 8);

        Global.touchBoundary = true;
        var before = enemy.transform.position;
        Engine.Step(60);
        // Once touchBoundary is set, the enemy walks about 2 units in 60 frames toward the player
        // at the origin.
        Assert.InRange(Vector3.Distance(before, enemy.transform.position), 1.9f, 2.1f);
        Assert.True(enemy.transform.position.magnitude < before.magnitude);
        Assert.True(Playing(enemy, "Fire_walking"));
    }
}
