/*
 * Rebuilds the object's MeshFilter mesh as a flat 10 by 10 square in the XZ plane and maps a
 * clamped sub-rectangle of the texture onto it in one of four quarter-turn orientations. Awake
 * sets the geometry, calls SetupUV and hands the mesh to any MeshCollider; SetUV can change the
 * rectangle and orientation later.
 */
using System;
using UnityEngine;

[Serializable]
public class PlaneToSquare : MonoBehaviour
{
	public Rect itsUvRect;
	public int itsUvDirection;
	private Mesh itsMesh;

	public PlaneToSquare ()
	{
		itsUvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public virtual void Awake ()
	{
		Vector3[] vertices = null;
		int[] triangles = null;
		Vector4[] tangents = null;
		MeshCollider meshCollider = null;
		vertices = new Vector3[4];
		vertices[0] = new Vector3(5f, 0f, -5f);
		vertices[1] = new Vector3(-5f, 0f, -5f);
		vertices[2] = new Vector3(5f, 0f, 5f);
		vertices[3] = new Vector3(-5f, 0f, 5f);
		triangles = new int[6];
		triangles[0] = 0;
		triangles[1] = 1;
		triangles[2] = 2;
		triangles[3] = 1;
		triangles[4] = 3;
		triangles[5] = 2;
		tangents = new Vector4[4];
		tangents[0] = new Vector4(-1f, 0f, 0f, -1f);
		tangents[1] = new Vector4(-1f, 0f, 0f, -1f);
		tangents[2] = new Vector4(-1f, 0f, 0f, -1f);
		tangents[3] = new Vector4(-1f, 0f, 0f, -1f);
		itsMesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
		// Cleared first so the four new vertices never meet triangle indices left from the old
		// mesh.
		itsMesh.Clear();
		itsMesh.vertices = vertices;
		itsMesh.triangles = triangles;
		itsMesh.Optimize();
		itsMesh.RecalculateBounds();
		itsMesh.RecalculateNormals();
		itsMesh.tangents = tangents;
		SetupUV();
		meshCollider = (MeshCollider) GetComponent(typeof(MeshCollider));
		if (meshCollider) {
			if (meshCollider.enabled) {
				meshCollider.sharedMesh = itsMesh;
			} else {
				meshCollider.enabled = true;
				meshCollider.sharedMesh = itsMesh;
				meshCollider.enabled = false;
			}
		}
	}

	public virtual void SetUV (Rect theRect, int theDirection)
	{
		itsUvRect = theRect;
		itsUvDirection = theDirection;
		SetupUV();
	}

	/// <summary>
	/// Rect y counts down from the top of the texture, and every edge is clamped to 0 to 1. For
	/// example the rect 0, 0, 0.5, 0.5 gives u 0 to 0.5 and v 1 to 0.5, the top-left quarter.
	/// </summary>
	private void SetupUV ()
	{
		Single uMin = 0;
		Single uMax = 0;
		Single vTop = 0;
		Single vBottom = 0;
		Vector2[] uvs = null;
		uMin = Mathf.Clamp(itsUvRect.xMin, 0f, 1f);
		uMax = Mathf.Clamp(itsUvRect.xMax, 0f, 1f);
		vTop = 1f - Mathf.Clamp(itsUvRect.yMin, 0f, 1f);
		vBottom = 1f - Mathf.Clamp(itsUvRect.yMax, 0f, 1f);
		uvs = new Vector2[4];
		// Each step from 0 to 3 turns the image a further quarter turn the same way about the
		// square's centre; any value other than 0, 1 or 2 acts as 3.
		if (itsUvDirection == 0) {
			uvs[0] = new Vector2(uMin, vTop);
			uvs[1] = new Vector2(uMax, vTop);
			uvs[2] = new Vector2(uMin, vBottom);
			uvs[3] = new Vector2(uMax, vBottom);
		} else if (itsUvDirection == 1) {
			uvs[1] = new Vector2(uMin, vTop);
			uvs[3] = new Vector2(uMax, vTop);
			uvs[0] = new Vector2(uMin, vBottom);
			uvs[2] = new Vector2(uMax, vBottom);
		} else if (itsUvDirection == 2) {
			uvs[3] = new Vector2(uMin, vTop);
			uvs[2] = new Vector2(uMax, vTop);
			uvs[1] = new Vector2(uMin, vBottom);
			uvs[0] = new Vector2(uMax, vBottom);
		} else {
			uvs[2] = new Vector2(uMin, vTop);
			uvs[0] = new Vector2(uMax, vTop);
			uvs[3] = new Vector2(uMin, vBottom);
			uvs[1] = new Vector2(uMax, vBottom);
		}
		itsMesh.uv = uvs;
	}
}
