using UnityEngine;

/// <summary>
/// Moves the object under the mouse while it is dragged.
/// </summary>
public class Draggable:MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseDown()
    {
        if (!enabled) return;
    }

    void OnMouseDrag()
    {
        if (!enabled) return;
        // Cast to Vector2 drops the camera's z, so the object lands at z 0.
        var mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = mousePos;
    }

    void OnMouseUp()
    {
        if (!enabled) return;
    }
}
