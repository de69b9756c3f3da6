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
		Vector3 v = t.localPosition;
		v.x = x;
		v.y = y;
		t.localPosition = v;
	}

	public static void addPositionX(this Transform t,float dx)
	{
		Vector3 v = t.position;
		v.x += dx;
		t.position = v;
	}

	public static void addLocalPositionXY(this Transform t,Vector2 d)
	{
		Vector3 v = t.localPosition;
		v.x += d.x;
		v.y += d.y;
		t.localPosition = v;
	}

	public static void positionY(this Transform t,float y)
	{
		Vector3 v = t.position;
		v.y = y;
		t.position = v;
	}

	public static void positionXY(this Transform t,Vector3 p)
	{
		Vector3 v = t.position;
		v.x = p.x;
		v.y = p.y;
		t.position = v;
	}

	public static void setScaleXY(this Transform t,float s)
	{
		Vector3 v = t.localScale;
		v.x = s;
		v.y = s;
		t.localScale = v;
	}

	public static void setRotateZ(this Transform t,float z)
	{
		Vector3 v = t.localEulerAngles;
		v.z = z;
		t.localEulerAngles = v;
	}
}
