using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene with no saved settings and Global's flags as a new run has them.</summary>
public abstract class Scene
{
    protected Scene()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Global.isFire = Global.isShoot = Global.isPause = Global.isFailed = Global.isDialog = Global.isLastHit = Global.isHeadShoot = false;
        Global.touchBoundary = Global.isEnemyDie = Global.isEnemyHit = Global.isBulletHit = Global.isPlayerRange = false;
        Global.isMove = true;
        Global.checkPoint = 0;
        PlayerRotation.isPause = false;
    }

    protected static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");

    protected static bool Playing(Component c, string clip) => c.GetComponent<Animation>().IsPlaying(clip);
}
