/*
 * Adds this transform as a ProCamera2D target of the main camera on Start and removes it on
 * destroy. Both steps are skipped when no main camera exists.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class CameraZoomTarget : MonoBehaviour
{
	void Start () {
		Camera camera = Camera.main;
		if (camera != null)
			camera.GetComponent<ProCamera2D> ().AddCameraTarget (this.transform, 1f, 1f, 0f, new Vector2 ());
	}

	void OnDestroy () {
		Camera camera = Camera.main;
		if (camera != null)
			camera.GetComponent<ProCamera2D> ().RemoveCameraTarget (this.transform, 0f);
	}
}
