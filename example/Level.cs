/*
 * Creates every object of the level with Put, attaches components with With or AddComponent, and
 * then fills the scripts' public fields with the objects, clips and sounds they refer to. Flame,
 * Bullet and Explosion pass through Engine.Prefab, so they leave the scene and serve only as
 * originals for copies. Enemy and Climber repeat this wiring for each kind of enemy, and each
 * leaves one script disabled for another script to switch on later. Program.Load calls Build right
 * after Engine.Reset and before the first Engine.Step, so every field is set before any Start
 * reads it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The level scene as the engine would load it: every script on the objects it looks up, its fields wired.</summary>
public static class Level
{
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// Makes a root object unless a parent is given, placed at the world point at; the tag defaults
    /// to "Untagged", and Program.Show counts clones only among Untagged objects.
    /// </summary>
    public static GameObject Put(string name, Vector3 at = default, string tag = "Untagged", GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = at;
        g.transform.SetParent(parent?.transform);
        return g;
    }

    /// <summary>
    /// Deactivated at once, so activeSelf is false and GameObject.Find, which returns only active
    /// objects, misses it until a script shows it; Program.Show reports BuyDialog and
    /// CheckpointArrow only from then on.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var g = Put(name);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Adds each type in others, in the given order, through reflection, because
    /// AddComponent&lt;T&gt; needs its type at compile time; T goes on last and is returned, so its
    /// object already carries those components, such as Rigidbody and Animation for the enemies.
    /// </summary>
    public static T With<T>(GameObject g, params System.Type[] others) where T : Component, new()
    {
        foreach (var type in others) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(g, null);
        return g.AddComponent<T>();
    }

    static AnimationClip Clip(string name) => new AnimationClip { name = name };
    static AudioClip Sound(string name) => new AudioClip { name = name };

    public static void Build()
    {
        // These objects are taken out of the scene and serve only as originals; Program counts
        // their copies under the names ending in "(Clone)".
        var flame = Engine.Prefab(Put("Flame"));
        var bullet = Engine.Prefab(Put("Bullet")).AddComponent<Rigidbody>();
        var explosion = Engine.Prefab(Put("Explosion"));
        Put("Global").AddComponent<Global>();
        var player = Put("Player");
        var spawn = Put("PlayerSpawn", V(0, 1, 0));
        spawn.AddComponent<BoxCollider>().size = V(1, 2, 1);
        Put("PlayerPointer", V(0, 1, 0), "PlayerPointer");
        Put("EnemyFirePos", V(0, 1, 0));
        // Named as an Instantiate copy would be; Program watches it under this name.
        Put("Apache(Clone)", V(30, 20, 30)).AddComponent<AudioSource>();
        Put("HeliCamera").AddComponent<folowHeli>();
        Put("Military_gate1", V(-20, 1.5f, 20), "Military").AddComponent<BoxCollider>().size = V(4, 3, 1);
        Put("Container", V(8, 1, 8), "Container").AddComponent<BoxCollider>().size = V(2, 2, 2);

        var cam = Put("PlayerCamera", V(0, 1.5f, 0), "MainCamera");
        cam.AddComponent<Camera>();
        // The camera's ObliqueNear gets the Water object, one unit below ground level, as its
        // plane.
        cam.AddComponent<ObliqueNear>().plane = Put("Water", V(0, -1, 0)).transform;
        var props = Put("PlayerProperties").AddComponent<PlayerProperties>();
        // Every gun sits at the same point in front of the camera and has an Animation;
        // Program.Show lists a gun only while its object is active.
        GameObject Gun(string name) => With<Animation>(Put(name, V(0, 1.5f, 0.5f))).gameObject;
        props.GunTT = Gun("GunTT");
        props.GunMachine = Gun("GunMachine");
        props.RL = Gun("RL");
        props.rocketGun = Gun("rocketGun");
        props.bazokaGun = Gun("bazokaGun");
        // PlayerRotation and PlayerProperties point at each other, and both links are set here,
        // before any Start can read them.
        var rotation = cam.AddComponent<PlayerRotation>();
        props.SPlayerRotation = rotation;
        rotation.SPlayerProperties = props;
        rotation.character = player.AddComponent<CharacterController>();
        rotation.cameraPos = Put("CameraPos", V(0, 1.5f, 0));
        rotation.rlRocket = With<Rigidbody>(Put("Rocket", V(0.3f, 1.4f, 0.5f))).gameObject;
        rotation.prefebRLPartical = Put("RocketSmoke", V(0.3f, 1.4f, 0.5f));
        rotation.prefabExplosion = explosion;
        rotation.healthText = Put("HealthText").AddComponent<Text>();
        rotation.zoomSlider = Put("ZoomSlider").AddComponent<Slider>();
        rotation.mapView = Put("MapView");
        rotation.weaponAnimator = Put("WeaponList").AddComponent<Animator>();
        // Range(1, 5) yields 1 to 5, so the five hidden images are WeaponImage1 to WeaponImage5.
        rotation.currentWeaponImage = Enumerable.Range(1, 5).Select(i => Hidden("WeaponImage" + i).AddComponent<Image>()).ToArray();
        rotation.buyDialog = Hidden("BuyDialog");
        rotation.gunName = Put("GunName").AddComponent<Text>();
        rotation.gunImage = Put("GunImage").AddComponent<Image>();
        rotation.gunSprite = new[] { new Sprite { name = "mp5k" }, new Sprite { name = "ump" } };
        rotation.store = Put("Store").AddComponent<Purchaser>();
        // animator1 holds the hidden CheckpointArrow object itself, and animator holds that
        // object's Animator.
        rotation.animator1 = Hidden("CheckpointArrow");
        rotation.animator = rotation.animator1.AddComponent<Animator>();
        rotation.ReloadSound = Sound("reload");
        rotation.EmptyBurstSound = Sound("empty");
        rotation.RLFireSound = Sound("rocket");
        rotation.blastFireSound = Sound("blast");
        // ~0 sets every bit, so the mask covers all layers.
        rotation.layerMask = ~0;

        var muzzle = Put("Muzzle", V(0, 1.5f, 0.5f));
        // Turned 90 degrees about y, so the muzzle's forward (0, 0, 1) points along +x, giving (1,
        // 0, 0).
        muzzle.transform.rotation = Quaternion.Euler(0, 90, 0);
        muzzle.AddComponent<Shoot_Bullet>().projectile = bullet;

        // Each call gives the spawn point and then two patrol points. TowerEnemy's three points
        // coincide, TowerEnemy and TowerEnemy1 share the tag Enemy2, and M2P is the only one whose
        // fire script goes on a child.
        Enemy("Enemy", "Enemy", V(10, 1, 0), V(15, 1, 0), V(5, 1, 0), player, flame);
        Enemy("Enemy1", "Enemy1", V(-5, 1, 25), V(5, 1, 25), V(-5, 1, 25), player, flame);
        Enemy("Enemy4", "Enemy4", V(-10, 1, -25), V(-10, 1, -30), V(-10, 1, -40), player, flame);
        Enemy("TowerEnemy", "Enemy2", V(0, 1, -15), V(0, 1, -15), V(0, 1, -15), player, flame);
        Enemy("TowerEnemy1", "Enemy2", V(15, 1, -15), V(15, 1, -12), V(5, 1, -12), player, flame);
        Enemy("M2P", "TankEnemy", V(-15, 1, 0), V(-15, 1, 0), V(-15, 1, 0), player, flame, true);

        // Rigidbody and Animation go on before EnemyBulletRotate. The Flame and Sparks children
        // are plain objects, not prefab copies, so they are not counted among the clones.
        var soldier = With<EnemyBulletRotate>(Put("BulletSoldier", V(20, 1, 20)), typeof(Rigidbody), typeof(Animation));
        Put("Flame", V(20, 1, 20), parent: soldier.gameObject);
        Put("Sparks", V(20, 1, 20), parent: soldier.gameObject);
        soldier.point1 = Put("BulletSoldierPoint1", V(12, 1, 12)).transform;
        soldier.model = soldier.transform;
        soldier.moveAnim = Clip("Run");
        soldier.attackAnim = Clip("Shoot");
        soldier.idleAnim = Clip("Idle");
        soldier.EBRPlayerRotation = rotation;

        var chaser = With<EnemyPositioning>(Put("Chaser", V(-20, 0, -20)), typeof(Rigidbody), typeof(Animation));
        chaser.model = chaser.transform;
        chaser.moveAnim = Clip("Run");
        chaser.attackAnim = Clip("Attack");
        var marker = Put("ChaserMarker").AddComponent<FollowTransform>();
        marker.targetTransform = chaser.transform;
        marker.faceForward = true;

        // The stair soldier starts five units below ground and has the player spawn as both its
        // target and its checkHitByEnemy.
        Climber("StairSoldier", V(0, -5, 0), player.transform, spawn.transform, flame);
    }

    /// <summary>A stair soldier climbing toward the player, with its SoldierAI waiting switched off.</summary>
    public static StairSoldierAI Climber(string name, Vector3 at, Transform player, Transform target, GameObject flame)
    {
        var climber = With<StairSoldierAI>(Put(name, at), typeof(Rigidbody), typeof(Animation));
        climber.player = player;
        climber.target = target;
        climber.checkHitByEnemy = target;
        climber.model = climber.transform;
        climber.posGo = climber.transform;
        climber.flame = flame;
        climber.moveAnim = Clip("Climb");
        climber.attackAnim = Clip("Shoot");
        climber.idleAnim = Clip("Idle");
        // Once disabled, SoldierAI gets neither Start nor Update from Engine.Step, which passes
        // over disabled behaviours, so the soldier does not attack until StairSoldierAI enables
        // it.
        climber.SoldAIscriptInvoke = climber.gameObject.AddComponent<SoldierAI>();
        climber.SoldAIscriptInvoke.enabled = false;
        return climber;
    }

    /// <summary>An enemy with EnemyAnimation, its patrol points, collider, clips, hit sound and a fire script (on a child for M2P).</summary>
    public static EnemyAnimation Enemy(string name, string tag, Vector3 at, Vector3 point1, Vector3 point2, GameObject player, GameObject flame, bool gunOnChild = false)
    {
        var g = Put(name, at, tag);
        // The 1×2×1 box goes on before the scripts; with its default centre and the enemies
        // standing at y = 1, it spans y 0 to 2.
        g.AddComponent<BoxCollider>().size = V(1, 2, 1);
        var enemy = With<EnemyAnimation>(g, typeof(Rigidbody), typeof(Animation), typeof(AudioSource));
        enemy.target = g;
        enemy.model = g.transform;
        enemy.player = player;
        enemy.image = new Texture2D { name = "damage" };
        // Patrol points are separate root objects named after the enemy, for example EnemyPoint1
        // and EnemyPoint2.
        enemy.point1 = Put(name + "Point1", point1).transform;
        enemy.point2 = Put(name + "Point2", point2).transform;
        enemy.moveAnim = Clip("Walk");
        enemy.attackAnim = Clip("Fire_standing");
        enemy.idleAnim = Clip("Idle");
        // With gunOnChild set, the script goes on a child named name + "Gun" at the enemy's
        // position (M2PGun); otherwise it goes on the enemy itself.
        var fire = (gunOnChild ? Put(name + "Gun", at, parent: g) : g).AddComponent<Enemy_Fire_Script>();
        fire.flame = flame;
        // Kept disabled, so no flame is copied each frame until EnemyAnimation enables it.
        fire.enabled = false;
        return enemy;
    }
}
