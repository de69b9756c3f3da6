using UnityEngine;

/// <summary>
/// Sets or adds single components of a transform's position, scale and rotation, keeping the others.
/// </summary>
public static class TransformExtensions
{
	public static void localPositionX(this Transform t,float x)
	{
		Vector3 v = t.localPosition;
		v.x = x;
		t.localPosition = v;
	}

	public static void localPositionXY(this Transform t,float x,float y)
	{
		t.localPosition = WithXY(t.localPosition,x,y);
	}

	public static void addPositionX(this Transform t,float dx)
	{
		Vector3 v = t.position;
		v.x += dx;
		t.position = v;
	}

	public static void addLocalPositionXY(this Transform t,Vector2 d)
	{
		t.localPosition = WithXY(t.localPosition,t.localPosition.x+d.x,t.localPosition.y+d.y);
	}

	public static void positionY(this Transform t,float y)
	{
		Vector3 v = t.position;
		v.y = y;
		t.position = v;
	}

	public static void positionXY(this Transform t,Vector3 p)
	{
		t.position = WithXY(t.position,p.x,p.y);
	}

	public static void setScaleXY(this Transform t,float s)
	{
		t.localScale = WithXY(t.localScale,s,s);
	}

	public static void setRotateZ(this Transform t,float z)
	{
		Vector3 v = t.localEulerAngles;
		v.z = z;
		t.localEulerAngles = v;
	}

	// The vector with x and y replaced, z kept.
	private static Vector3 WithXY(Vector3 v,float x,float y)
	{
		v.x = x;
		v.y = y;
		return v;
	}
}
