using UnityEngine;
[System.Serializable]
public class Shoot_Bullet : UnityEngine.MonoBehaviour {
    public UnityEngine.Rigidbody projectile ;
    public UnityEngine.GameObject fireHold ;
    public int speed ;
    public Shoot_Bullet() {
        this.speed = 10;
    }
    public void FixedUpdate() {
        // Fires once per physics step for as long as Global.isFire stays set.
        if ((UnityEngine.Input.GetKeyDown("space") || Global.isFire)) {
            UnityEngine.Rigidbody clone = (UnityEngine.Rigidbody)UnityEngine.Object.Instantiate(projectile,transform.position,UnityEngine.Quaternion.identity);
            // Local -x turned into world space, so speed 10 moves the clone 10 units per second.
            clone.velocity = transform.TransformDirection(new UnityEngine.Vector3(-speed,0,0));
            UnityEngine.Object.Destroy(clone.gameObject,5);
        }
    }
    public void Main() {
    }
}
