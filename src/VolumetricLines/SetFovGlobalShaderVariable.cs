/*
 * Publishes this camera's field of view as the global shader float _CAMERA_FOV before each cull,
 * after enabling FOV_SCALING_ON.
 */
using UnityEngine;

namespace VolumetricLines
{
    [RequireComponent(typeof(Camera))]
    public class SetFovGlobalShaderVariable : MonoBehaviour
    {
        private Camera m_camera;

        private void Awake()
        {		
            m_camera = GetComponent<Camera>();
            Shader.EnableKeyword("FOV_SCALING_ON");
        }        

        private void OnPreCull()
        {
            Shader.SetGlobalFloat ("_CAMERA_FOV", m_camera.fieldOfView);
		 }
    }
}
