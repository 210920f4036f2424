/*
 * Caches the attached Camera in Awake, then sets its orthographic size to each value
 * OnUpdateOrthoSize receives.
 */
using UnityEngine;

namespace Creatures
{
    public class CameraOrthoZoom : MonoBehaviour
    {
        Camera _camera;

        void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        public void OnUpdateOrthoSize(float orthoSize)
        {
            _camera.orthographicSize = orthoSize;
        }
    }
}
