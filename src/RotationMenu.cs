using UnityEngine;

public class RotationMenu : MonoBehaviour
{
    float rotSpeed = 1f;

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnMouseDrag()
    {

        float mouse_x = Input.GetAxis("Mouse X") * 0.0005f;

        if (Input.touchCount > 0)
        {
            // A touch replaces the mouse value and is not scaled by 0.0005, so touch turns far
            // faster.
            mouse_x = Input.touches[0].deltaPosition.x;
        }

        transform.RotateAround(Vector3.up, -mouse_x*0.005f);
    }
    // Update is called once per frame
    void Update()
    {
        // Called every frame, not only while dragging, so the model turns whenever the mouse moves
        // or a touch is down.
        OnMouseDrag();
    }

    void OrbitAround()
    {
    }
}
