/*
 * Merges the particles of several particle systems into one mesh of flat quads, rebuilt every
 * frame. Update gathers up to maxParticles particles into particleCache, and GenerateMesh writes
 * four vertices and two triangles for each one. As a particle's remaining lifetime runs down, its
 * size and color move from its own values toward endSize and endColor. The time scale for that
 * fade is one expected lifetime, taken from the first system's startLifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemMultiRenderer : MonoBehaviour {

	public List<ParticleSystem> particleSystems;
	public bool flattenZ = false;
	public int maxParticles;
	public Color endColor = default(Color);
	public float endSize;

	private ParticleSystem.Particle[] particleCache;
	private ParticleSystem.Particle[] subParticleCache;
	private Mesh mesh;
	private static Vector2[] QUAD_UVS = new Vector2[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) };
	private int numParticles = 0;
	private Vector3[] vertices;
	private int[] triangles;
	private Vector2[] uvs;
	private Color[] colors;
	private float expectedLifetime;

	private void Start() {
		mesh = GetComponent<MeshFilter>().mesh;
		if (mesh == null) mesh = new Mesh();
		particleCache = new ParticleSystem.Particle[maxParticles];
		subParticleCache = new ParticleSystem.Particle[maxParticles];
		vertices = new Vector3[maxParticles * 4];
		triangles = new int[maxParticles * 6];
		uvs = new Vector2[vertices.Length];
		colors = new Color[vertices.Length];
	}

	private void Update() {
		numParticles = 0;
		Array.Clear(particleCache, 0, maxParticles);
		Array.Clear(subParticleCache, 0, maxParticles);
		for (int i = 0; i < particleSystems.Count; i++) {
			int count = particleSystems[i].GetParticles(subParticleCache);
			// A system whose particles would overflow the cache stops the gathering, so every
			// later system is dropped for that frame as well: with maxParticles 100 and counts of
			// 60 then 50, only the first 60 are kept.
			if (numParticles + count > particleCache.Length) break;
			Array.ConstrainedCopy(subParticleCache, 0, particleCache, numParticles, count);
			numParticles += count;
		}
		// expectedLifetime is read only while it is still zero, from the first system, and is then
		// used for the particles of every system.
		if (expectedLifetime == 0 && particleSystems.Count > 0) expectedLifetime = particleSystems[0].startLifetime;
		GenerateMesh();
	}

	private void GenerateMesh() {
		mesh.Clear(false);
		// Triangle slots past this frame's particles are left as zeros. They become degenerate
		// triangles on vertex 0 instead of drawing the stale quads from earlier frames.
		Array.Clear(triangles, 0, triangles.Length);
		int vertexIndex = 0;
		int triangleIndex = 0;
		// Subtracting the transform's position gives offsets from this object. Only the
		// translation is removed; this object's rotation and scale are not applied.
		Vector3 position = -transform.position;
		// With flattenZ, each quad takes this object's z, which becomes 0 once position is added.
		float z = transform.position.z;
		for (int i = 0; i < numParticles; i++) {
			ParticleSystem.Particle particle = particleCache[i];
			// sizeRatio runs from 0 at full remaining lifetime to 1 at expiry: a lifetime of 1.5
			// against an expected 2 gives 0.25.
			float sizeRatio = 1 - (particle.lifetime / expectedLifetime);
			float radius = Mathf.Lerp(particle.size, endSize, sizeRatio) / 2;
			float minX = particle.position.x - radius;
			float maxX = particle.position.x + radius;
			float maxY = particle.position.y + radius;
			float minY = particle.position.y - radius;
			if (!flattenZ) z = particle.position.z;
			vertices[vertexIndex] = new Vector3(minX, maxY, z) + position;
			vertices[vertexIndex+1] = new Vector3(maxX, maxY, z) + position;
			vertices[vertexIndex+2] = new Vector3(minX, minY, z) + position;
			vertices[vertexIndex+3] = new Vector3(maxX, minY, z) + position;
			// The indices 0,3,1 and 2,3,0 split the quad along its diagonal from top-left to
			// bottom-right.
			triangles[triangleIndex] = vertexIndex;
			triangles[triangleIndex + 1] = vertexIndex + 3;
			triangles[triangleIndex + 2] = vertexIndex + 1;
			triangles[triangleIndex + 3] = vertexIndex + 2;
			triangles[triangleIndex + 4] = vertexIndex + 3;
			triangles[triangleIndex + 5] = vertexIndex;
			uvs[vertexIndex] = QUAD_UVS[0];
			uvs[vertexIndex+1] = QUAD_UVS[1];
			uvs[vertexIndex+2] = QUAD_UVS[2];
			uvs[vertexIndex+3] = QUAD_UVS[3];
			Color color = Color.Lerp(particle.color, endColor, sizeRatio);
			colors[vertexIndex] = color;
			colors[vertexIndex + 1] = color;
			colors[vertexIndex + 2] = color;
			colors[vertexIndex + 3] = color;
			vertexIndex += 4;
			triangleIndex += 6;
		}
		mesh.MarkDynamic();
		// The full-size arrays are assigned each frame, so the mesh always has maxParticles*4
		// vertices, and the zeroed triangles are what hide the unused ones.
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
	}
}
