using UnityEngine;
using com.syvanex.gclient;
using com.syvinex.math;

/// <summary>
/// Vectors and rotations to and from the protocol's beans (Vec3, Vec4). Directions travel as unit
/// vectors.
/// </summary>
public static class BeanConverter
{
	public static Vec3 toBean(this Vector3 v)
	{
		return new Vec3(v.x, v.y, v.z);
	}

	public static Vec4 toBean(this Quaternion q)
	{
		return new Vec4(q.x, q.y, q.z, q.w);
	}

	public static Vec3 toDirBean(this Vector3 dir)
	{
		return toBean(dir.normalized);
	}

	public static Vector3 toVector3(this Vec3 v)
	{
		return new Vector3(v.x, v.y, v.z);
	}

	public static Vector3 toDirVector3(this Vec3 v)
	{
		return toVector3(v).normalized;
	}

	public static Quaternion toQuatenion(this Vec4 v)
	{
		return new Quaternion(v.x, v.y, v.z, v.w);
	}
}
