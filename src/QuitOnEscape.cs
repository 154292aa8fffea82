/*
 * Quits the application when Escape is pressed; Application.Quit does nothing in the editor.
 */
using UnityEngine;

public class QuitOnEscape : MonoBehaviour {

	private void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) Application.Quit();	
	}
}
