/*
 * Drives the EasyAR camera. Awake closes the first camera device, and OpenArCamera and
 * CloseArCamera start or stop capture, camera background rendering and the engine together, so the
 * two calls must stay paired.
 */
using UnityEngine;
using EasyAR;
public class ARCameraCtrl : MonoBehaviour
{
	public GameObject ar_camera;
 	 ARCameraBaseBehaviour ar_camera_behaviour;
	void Awake() 
	{
		// Awake caches the behaviour so it is ready before any open or close call reads it.
		ar_camera_behaviour = ar_camera.transform.GetComponent<ARCameraBaseBehaviour> ();
		ARBuilder.Instance.CameraDeviceBehaviours [0].Close ();
		Debug.Log ("关闭摄像机了吗？----------------------------------关");
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	// 打开AR 在 GetImg脚本里面
	public void OpenArCamera()
	{
		ARBuilder.Instance.CameraDeviceBehaviours [0].StartCapture ();
		ar_camera_behaviour.RenderReality = true;
		EasyAR.Engine.Resume ();
		Debug.Log ("AR-------------------------------开");
	}

	// 也在 GetImg脚本里面
	public void CloseArCamera()
	{
		ARBuilder.Instance.CameraDeviceBehaviours [0].StopCapture ();
		ar_camera_behaviour.RenderReality = false;
		EasyAR.Engine.Pause ();
		Debug.Log ("AR-------------------------------关");
	}
}
