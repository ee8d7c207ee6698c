/*
 * Before each cull, replaces the camera's projection with an oblique one whose near plane lies on
 * a plane through the plane transform's position, with world down as its normal.
 */
using UnityEngine;

[System.Serializable]
public class ObliqueNear : MonoBehaviour
{
	public Transform plane;
	public Matrix4x4 CalculateObliqueMatrix (Matrix4x4 projection, Vector4 clipPlane)
	{
		// q is the frustum corner opposite the clip plane, taken back from clip space using the
		// signs of the plane's x and y.
		Vector4 q = projection.inverse * new Vector4 (Mathf.Sign (clipPlane.x), Mathf.Sign (clipPlane.y), 1f, 1f);
		// Scaling the plane so its dot product with q is 2 puts the new far plane through that
		// corner, keeping depth in range.
		var c = clipPlane * (2f / Vector4.Dot (clipPlane, q));
		// third row = clip plane - fourth row
		projection [2] = c.x - projection [3];
		projection [6] = c.y - projection [7];
		projection [10] = c.z - projection [11];
		projection [14] = c.w - projection [15];
		
		return projection;
	}
	
	public virtual  void OnPreCull ()
	{
		var camera = GetComponent (typeof(Camera)) as Camera;
		var projection = camera.projectionMatrix;
		var viewMat = camera.worldToCameraMatrix;
		
		var viewPosition = viewMat.MultiplyPoint (plane.position);
		var viewNormal = viewMat.MultiplyVector (-Vector3.up);
		
		viewNormal.Normalize ();
		var clipPlane = (Vector4)viewNormal;
		// w is chosen so that dot(normal, p) + w = 0 for the plane's view-space position p.
		clipPlane.w = -Vector3.Dot (viewNormal, viewPosition);
		
		camera.projectionMatrix = CalculateObliqueMatrix (projection, clipPlane);
	}
	
	public virtual  void Main ()
	{
	}
}
