/*
 * Keeps a local position, rotation and scale as plain values, so a transform's local state can be
 * stored and used later.
 */
using UnityEngine;

/// <summary>
/// object for hold local transform data
/// </summary>
public class TransformData
{
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;

	/// <summary>
	/// Vector3 and Quaternion are structs, so the fields hold copies of the values passed in.
	/// </summary>
	public TransformData (Vector3 pos, Quaternion rot, Vector3 scale)
	{
		this.localPosition = pos;
		this.localRotation = rot;
		this.localScale = scale;
	}
}
