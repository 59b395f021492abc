using UnityEngine;

/// <summary>
/// A camera pose for the menu camera: MenuCamera eases the camera toward currentTarget's position
/// and angles, and the menus overwrite currentTarget's values to send the camera elsewhere.
/// </summary>
[System.Serializable]
public class CameraTarget {

	public Vector3 camPos;
	public Vector3 camEul;
}
