/*
 * Draws a LineRenderer through the world positions of a list of transforms plus a shared offset,
 * every Update and in edit mode too.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class TransformsLineRenderer : MonoBehaviour {

	public List<Transform> gameObjects;
	public Vector3 offset;
	LineRenderer lineRenderer;

	private void Awake() {
		lineRenderer = GetComponent<LineRenderer>();
	}

	private void Update () {
		if (gameObjects == null) return;
		// The vertex count follows the list each frame, so AddTransform and Clear show on the next
		// Update.
		lineRenderer.SetVertexCount(gameObjects.Count);
		for(int i = 0; i < gameObjects.Count; i++) {
			// A null entry keeps its earlier vertex position instead of shortening the line.
			if (gameObjects[i] != null) lineRenderer.SetPosition(i, gameObjects[i].transform.position + offset);	
		}
	}

	/// <summary>
	/// start and end return null when the list is empty.
	/// </summary>
	public Transform end { get { return gameObjects.Count > 0 ? gameObjects[gameObjects.Count-1] : null; } }
	public Transform start { get { return gameObjects.Count > 0 ? gameObjects[0] : null; } }

	public void AddTransform(Transform transform) {
		gameObjects.Add(transform);
	}

	public void Clear() {
		gameObjects.Clear();
	}

	public void SetBothColors(Color color) {
		lineRenderer.SetColors(color, color);
	}

	public void SetColors(Color startColor, Color endColor) {
		lineRenderer.SetColors(startColor, endColor);
	}
}
