/*
 * Moves a window rectangle with the mouse between Drag and Drop calls, applying each frame the
 * pointer's movement since the previous frame.
 */
using UnityEngine;

public class WindowDrag : MonoBehaviour
{
    [SerializeField] private RectTransform windowRect;

    private float mouseX, mouseY;
    private Vector3 oldMousePosition, rel;
    private bool dragged = false;

    void Start()
    {
        
    }

    void Update()
    {
        if (dragged)
        {
            rel = Input.mousePosition - oldMousePosition;

            windowRect.Translate(rel);
            oldMousePosition = Input.mousePosition;
        }
    }

    public void Drag()
    {
        // Starting from the current pointer position keeps the first frame from jumping by the
        // distance the mouse moved before the press.
        oldMousePosition = Input.mousePosition;
        dragged = true;
    }

    public void Drop()
    {
        dragged = false;
    }
}
