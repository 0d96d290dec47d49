/*
 * Sets an orthographic projection just before each cull, with half-width orthographicSize times
 * scale.x and half-height times scale.y. With the default 1.5 by 1, the width no longer follows
 * the screen aspect. Disabling the component restores the camera's own projection.
 */
using UnityEngine;

public class ResizeCamera : MonoBehaviour
{
    [SerializeField] private Vector2 scale = new Vector2(1.5f, 1f);

    private Camera cam;

    private void OnPreCull()
    {
        if (!cam)
        {
            cam = GetComponent<Camera>();
        }

        cam.projectionMatrix = Matrix4x4.Ortho(-cam.orthographicSize * scale.x, cam.orthographicSize * scale.x, -cam.orthographicSize * scale.y, cam.orthographicSize * scale.y, cam.nearClipPlane, cam.farClipPlane);
    }

    private void OnDisable()
    {
        if (cam)
        {
            cam.ResetProjectionMatrix();
        }
    }
}
