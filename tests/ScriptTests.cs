/*
 * Drives gameplay scripts one per test, each on a small scene built with Level and advanced step
 * by step through Engine, then checks positions, velocities, animation state and spawned objects.
 * The Scene base clears the engine, saved settings and Global flags first, so each test sets only
 * the flags it drives. Actor and Clip supply the Rigidbody, Animation and named clips that Playing
 * looks up.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 5 and 18 to 23: the other scripts, each on a small scene.</summary>
public class ScriptTests : Scene
{
    /// <summary>
    /// Actors get an Animation component because Playing reads it, and a Rigidbody for the scripts
    /// that move them.
    /// </summary>
    static T Actor<T>(string name, Vector3 at) where T : MonoBehaviour, new() =>
        Level.With<T>(Level.Put(name, at), typeof(Rigidbody), typeof(Animation));

    /// <summary>
    /// Only the name matters, since Playing asks IsPlaying by clip name.
    /// </summary>
    static AnimationClip Clip(string name) => new AnimationClip { name = name };

    [Fact]
    public void BulletLeavesEachPhysicsStepAlongLocalMinusXAndIsGoneAfterFiveSeconds()
    {
        var muzzle = Level.Put("Muzzle", V(0, 1, 0));
        // A yaw of 90 degrees turns local -X into world +Z, which is why the expected velocity
        // below is (0, 0, 10).
        muzzle.transform.rotation = Quaternion.Euler(0, 90, 0);
        var gun = muzzle.AddComponent<Shoot_Bullet>();
        gun.projectile = Engine.Prefab(Level.Put("Bullet")).AddComponent<Rigidbody>();

        Global.isFire = true;
        Engine.Step(2);
        Global.isFire = false;
        Engine.Step(1);
        // Two steps with isFire set should give two bullets and the cleared step none; subtracting
        // one leaves the non-bullet object out of the count.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Length - 1);
        var bullet = GameObject.Find("Bullet(Clone)");
        Near(V(0, 0, 10), bullet.GetComponent<Rigidbody>().velocity);
        Near(V(0, 1, 0.5f), bullet.transform.position);

        // One press over two steps adds one bullet, taking the count from 2 to 3.
        Engine.Key("space");
        Engine.Step(2);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Untagged").Length - 1);
        // Three hundred steps carry past the five-second lifetime in the test name.
        Engine.Step(300);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void BulletSoldierWalksToPoint1ThenTurnsToEnemyFirePosAndAttacksUntilPaused()
    {
        Level.Put("EnemyFirePos", V(10, 0, 0));
        var soldier = Actor<EnemyBulletRotate>("Soldier", V(0, 0, 10));
        var flame = Level.Put("Flame", V(0, 0, 10), parent: soldier.gameObject);
        Level.Put("Sparks", V(0, 0, 10), parent: soldier.gameObject);
        soldier.point1 = Level.Put("Point1").transform;
        soldier.model = soldier.transform;
        soldier.moveAnim = Clip("Run");
        soldier.attackAnim = Clip("Shoot");

        // The child Flame is hidden on the first step while the soldier runs.
        Engine.Step(1);
        Assert.False(flame.activeSelf);
        Assert.True(Playing(soldier, "Run"));
        Engine.Step(120);
        Assert.True(Vector3.Distance(soldier.transform.position, V(0, 0, 0)) <= 1);
        Assert.True(Playing(soldier, "Shoot"));
        // From Point1 at the origin, EnemyFirePos at (10, 0, 0) lies along +X, so a dot product
        // near 1 means it faces the firing position.
        Assert.True(Vector3.Dot(soldier.transform.forward, V(1, 0, 0)) > 0.99f);

        // The pause flag stops both clips, not just the attack.
        PlayerRotation.isPause = true;
        Engine.Step(1);
        Assert.False(Playing(soldier, "Shoot") || Playing(soldier, "Run"));
    }

    [Fact]
    public void PositioningEnemyChasesThePlayerAndStopsToAttackWithinReach()
    {
        Level.Put("Player");
        var chaser = Actor<EnemyPositioning>("Chaser", V(0, 0, 20));
        chaser.model = chaser.transform;
        chaser.transform.rotation = Quaternion.Euler(0, 180, 0);
        chaser.moveAnim = Clip("Run");
        chaser.attackAnim = Clip("Attack");

        // Facing 180 degrees points the chaser at the Player at the origin; about 4.5 units in 30
        // steps puts z near 15.5.
        Engine.Step(30);
        Assert.InRange(chaser.transform.position.z, 15.4f, 15.6f);
        Engine.Step(120);
        var stop = chaser.transform.position;
        // It halts just short of 5 units from the Player, and the next 10 steps must not move it.
        Assert.InRange(stop.z, 4.8f, 5);
        Assert.True(Playing(chaser, "Attack"));
        Engine.Step(10);
        Near(stop, chaser.transform.position);
    }

    [Fact]
    public void StairSoldierClimbsToThePlayerThenSoldierAIAttacksAndADyingOneDrops()
    {
        var flame = Engine.Prefab(Level.Put("Flame"));
        var top = Level.Put("Top", V(0, 1, 0)).transform;
        var climber = Level.Climber("Climber", V(0, 0, 0), top, top, flame);
        var dying = Level.Climber("Dying", V(5, 0, 0), Level.Put("DyingTop", V(5, 1, 0)).transform, top, flame);
        // Playing this clip marks the second climber as dying, so it drops under gravity instead
        // of climbing.
        dying.GetComponent<Animation>().Play("Daying_on_back");

        Engine.Step(30);
        // Rising about 0.4 in 30 steps, the climber is still climbing, so its AI script stays off.
        Assert.InRange(climber.transform.position.y, 0.39f, 0.41f);
        Assert.False(climber.SoldAIscriptInvoke.enabled);
        var body = dying.GetComponent<Rigidbody>();
        Assert.True(body.useGravity);
        Assert.True(body.velocity.x < 0 && body.velocity.y < 0);

        // The loop stops as soon as the AI switches on, capped at 60 steps.
        for (int frame = 0; frame < 60 && !climber.SoldAIscriptInvoke.enabled; frame++) Engine.Step(1);
        Assert.True(climber.SoldAIscriptInvoke.enabled);
        Assert.InRange(climber.transform.position.y, 0.9f, 1);
        Assert.False(climber.climbUp);
        Engine.Step(1);
        // One step after arriving near the top at y=1, the AI spawns the flame prefab and plays
        // Shoot.
        Assert.NotNull(GameObject.Find("Flame(Clone)"));
        Assert.True(Playing(climber, "Shoot"));
    }

    [Fact]
    public void FollowerCopiesPositionAndFacingOnlyWhenFaceForward()
    {
        var target = Level.Put("Target", V(1, 2, 3));
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        var facing = Level.Put("Facing").AddComponent<FollowTransform>();
        var sliding = Level.Put("Sliding").AddComponent<FollowTransform>();
        facing.targetTransform = sliding.targetTransform = target.transform;
        facing.faceForward = true;

        Engine.Step(1);
        Near(V(1, 2, 3), facing.transform.position);
        Near(V(1, 2, 3), sliding.transform.position);
        // Yaw 90 gives forward (1, 0, 0); the follower without faceForward keeps its default (0,
        // 0, 1).
        Near(V(1, 0, 0), facing.transform.forward);
        Near(V(0, 0, 1), sliding.transform.forward);
    }

    [Fact]
    public void HeliCameraCopiesTheHelicoptersPoseWhileItExists()
    {
        // The camera script looks the helicopter up by this name.
        var heli = Level.Put("Apache(Clone)", V(5, 20, 5));
        heli.transform.rotation = Quaternion.Euler(0, 45, 0);
        var cam = Level.Put("HeliCamera").AddComponent<folowHeli>();

        Engine.Step(1);
        Near(V(5, 20, 5), cam.transform.position);
        Near(V(0, 45, 0), cam.transform.eulerAngles);
        Object.Destroy(heli);
        Engine.Step(2);
        // After the helicopter is destroyed, the camera keeps its last copied position.
        Near(V(5, 20, 5), cam.transform.position);
    }

    [Fact]
    public void ObliqueNearPlaneMakesAPointOnThePlaneProjectToDepthMinusOne()
    {
        var cam = Level.Put("Camera", V(0, 5, -10));
        cam.transform.LookAt(V(0, 0, 0));
        var camera = cam.AddComponent<Camera>();
        cam.AddComponent<ObliqueNear>().plane = Level.Put("Water", V(0, 1, 0)).transform;

        Engine.Step(1);
        var clip = camera.projectionMatrix * camera.worldToCameraMatrix * new Vector4(3, 1, 2, 1);
        // (3, 1, 2) lies on the Water plane at y=1, so it lands on the near clip plane at depth
        // -1; a point at y=3 does not.
        Assert.Equal(-1, clip.z / clip.w, 3);
        clip = camera.projectionMatrix * camera.worldToCameraMatrix * new Vector4(3, 3, 2, 1);
        Assert.NotEqual(-1, clip.z / clip.w, 2);
    }
}
