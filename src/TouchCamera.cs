/*
 * Pans, rotates and zooms an orthographic camera from touches. One finger drags the view; two
 * fingers pinch to zoom and twist to rotate, keeping the world point under their midpoint fixed.
 * oldTouchPositions holds last frame's touches, and a non-null second entry marks two-finger mode,
 * so a change in finger count reseeds the state instead of jumping.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
    private Vector2 oldTouchVector;
    private float oldTouchDistance;
    private Vector2?[] oldTouchPositions = {
		null,
		null
	};

    void Update()
    {
        if (Input.touchCount == 0)
        {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        else if (Input.touchCount == 1)
        {
            // Reseeds on a fresh touch or when dropping from two fingers to one.
            if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = null;
            }
            else
            {
                Vector2 touch = Input.GetTouch(0).position;
                // orthographicSize is half the view height, so one pixel is 2·size/pixelHeight
                // world units; with size 5 and height 1000, a 100 px drag moves 1 unit, opposite
                // to the finger so the content follows it.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0].Value - touch) * GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight * 2f));
                oldTouchPositions[0] = touch;
            }
        }
        else
        {
            if (oldTouchPositions[1] == null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = Input.GetTouch(1).position;
                oldTouchVector = (oldTouchPositions[0] - oldTouchPositions[1]).Value;
                oldTouchDistance = oldTouchVector.magnitude;
            }
            else
            {
                Vector2 screen = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);

                Vector2[] touches = {
                    Input.GetTouch(0).position,
                    Input.GetTouch(1).position
                };

                Vector2 touchVector = touches[0] - touches[1];
                float touchDistance = touchVector.magnitude;

                transform.position += transform.TransformDirection((Vector3)(((oldTouchPositions[0] + oldTouchPositions[1]).Value - screen) * GetComponent<Camera>().orthographicSize / screen.y));

                // The 2D cross product over both lengths is the sine of the twist angle, clamped
                // against rounding past ±1, then converted to degrees around z.
                transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * touchVector.x - oldTouchVector.x * touchVector.y) / oldTouchDistance / touchDistance, -1, 1)) / Mathf.Deg2Rad));
                // Spreading the fingers from 100 to 200 px halves the size and zooms in.
                GetComponent<Camera>().orthographicSize *= oldTouchDistance / touchDistance;
                transform.position -= transform.TransformDirection((Vector3)((touches[0] + touches[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));

                oldTouchPositions[0] = touches[0];
                oldTouchPositions[1] = touches[1];
                oldTouchVector = touchVector;
                oldTouchDistance = touchDistance;
            }
        }
    }
}
