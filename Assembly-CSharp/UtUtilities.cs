/*
 * Static helpers that set shaders, shadow flags, layers or a material texture across a GameObject
 * hierarchy, plus a clamped step between two points.
 */
using UnityEngine;
public class UtUtilities {
	public static void SetObjectSelfLite( Transform obj, bool t )
	{
		Component[] renderers = obj.gameObject.GetComponentsInChildren( typeof( Renderer ) );
		Shader shader = null;
		if (t) {
			shader = Shader.Find("Self-Illumin/Diffuse");
		}
		else {
			shader = Shader.Find("Diffuse");
		}
		foreach (Renderer r in renderers) {
			// materials yields this renderer's own material instances, so shared material assets
			// keep their shader.
			foreach (Material m in r.materials) {
				m.shader = shader;
			}
		}
	}


	public static void SetObjectCastShadow( Transform obj, bool t )
	{
		Component[] renderers = obj.gameObject.GetComponentsInChildren( typeof( Renderer ) );
		foreach (Renderer r in renderers) {
			r.castShadows = t;
		}
	}


	public static void SetObjectReceiveShadow( Transform obj, bool t )
	{
		Component[] renderers = obj.gameObject.GetComponentsInChildren( typeof( Renderer ) );
		foreach (Renderer r in renderers) {
			r.receiveShadows = t;
		}
	}


	/// <summary>
	/// Steps dist from vs toward ve, clamped at ve: with vs (0,0,0) and ve (10,0,0), dist 4 gives
	/// (4,0,0) and dist 12 gives ve.
	/// </summary>
	public static Vector3 MoveAlongVector( Vector3 vs, Vector3 ve, float dist )
	{
		Vector3 v = ve - vs;

		// see if we have passed target
		if (dist > (v.magnitude - 0.001f) || v.magnitude < .001f)
		{       // return end pos;
			// Taken when dist covers the gap to within 0.001 or the points nearly coincide, so
			// there is no division by a tiny magnitude.
			v = ve;
		}
		else {  // move closer
			v *= (dist / v.magnitude);
			v += vs;
		}
		return v;
	}


	public static void SetLayerRecursively( GameObject obj, int newLayer )
	{
		obj.layer = newLayer ;

		// Enumerating a Transform yields its direct children, so the recursion reaches every
		// descendant.
		foreach (Transform child in obj.transform) {
			SetLayerRecursively( child.gameObject, newLayer );
		}
	}


	public static void SetObjectTexture( GameObject obj, int idx, Texture t )
	{
		// Only the first Renderer found is used, and idx must lie inside its materials array.
		Component r = obj.GetComponentInChildren( typeof( Renderer ) );
		((Renderer)r).materials[idx].mainTexture = t;
	}


	public static Texture GetObjectTexture( GameObject obj, int idx )
	{
		Component r = obj.GetComponentInChildren( typeof( Renderer ) );
		return ((Renderer)r).materials[idx].mainTexture;
	}


}
