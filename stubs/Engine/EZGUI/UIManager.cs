// Stand-in for EZ GUI: UIManager, which only keeps the cameras that UI input goes through.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	public static UIManager instance { get; private set; }
	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	void Awake() { instance = this; }

	public void AddCamera(Camera cam, LayerMask mask, float depth, int index)
	{
		List<EZCameraSettings> list = new List<EZCameraSettings>(uiCameras);
		list.Insert(Math.Clamp(index, 0, list.Count), new EZCameraSettings { camera = cam });
		uiCameras = list.ToArray();
	}
}
