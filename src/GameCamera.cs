/*
 * Computes which part of the y = 0 ground plane the camera shows and publishes it in VisibleArea
 * for other code. GameCamera measures this in Awake by casting rays from screen corners onto the
 * plane. If the right edge lies beyond x = 1.15, it changes the main camera's orthographic size
 * and measures again. Start clears the loading flag once the game scene is running.
 */
using UnityEngine;

/// <summary>
/// Static bounds of the ground plane (y = 0) seen by the game camera, in world x and z. GameCamera
/// fills them in Awake, and other code reads them.
/// </summary>
public struct VisibleArea
{
    public static float top;
    public static float bottom;
    public static float left = 0;
    public static float right;
    public static float rightJoystickBound;

    public static bool isVisible(Vector3 position)
    {
        // Only the lower 90% of the top bound counts as visible.
        return position.z < top*0.9f && position.z > bottom && position.x > left && position.x < right;
    }

    public static float width()
    {
        return right - left;
    }
    public static float height()
    {
        return top - bottom;
    }
}

public class GameCamera : MonoBehaviour {
    
    Plane YPlane = new Plane(Vector3.up, Vector3.zero);

    void Awake () {
        updateVisibleArea();
        if (VisibleArea.right > 1.15f) {
            Camera camera = Camera.mainCamera;
            // Sets the size to 1.15 divided by the measured right edge. For example, a right edge
            // of 2.3 gives a size of 0.5. The area is then measured again with the new size.
            camera.orthographicSize = 1.15f/VisibleArea.right;
            updateVisibleArea();
            
        }
	}
	
	// Use this for initialization
    void Start () {
        Configuration.progressFlag = false;
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    void updateVisibleArea()
    {
        // Each bound comes from the corner that lies on that edge: left from bottom-left, bottom
        // from bottom-right, top from top-left and right from top-right.
        Ray visibleAreaRayLeft = camera.ScreenPointToRay(new Vector3(0, 0, 0));
        Ray visibleAreaRayBottom = camera.ScreenPointToRay(new Vector3(camera.pixelWidth, 0, 0));
        Ray visibleAreaRayTop = camera.ScreenPointToRay(new Vector3(0, camera.pixelHeight, 0));
        Ray visibleAreaRayRight = camera.ScreenPointToRay(new Vector3(camera.pixelWidth, camera.pixelHeight, 0));
        // Samples the point 30% across the screen and 100 px up, which gives the joystick limit on
        // x.
        Ray visibleAreaRayJoystickBound = camera.ScreenPointToRay(new Vector3(camera.pixelWidth * 0.3f, 100, 0));

        float LeftPlane;
        YPlane.Raycast(visibleAreaRayLeft, out LeftPlane);

        float BottomPlane;
        YPlane.Raycast(visibleAreaRayBottom, out BottomPlane);

        float TopPlane;
        YPlane.Raycast(visibleAreaRayTop, out TopPlane);

        float RightPlane;
        YPlane.Raycast(visibleAreaRayRight, out RightPlane);

        float JoystickBoundPlane;
        YPlane.Raycast(visibleAreaRayJoystickBound, out JoystickBoundPlane);

        // Left and right are pulled in by 10%, and the joystick bound is pushed out by 10%.
        VisibleArea.left = visibleAreaRayLeft.GetPoint(LeftPlane).x * 0.9f;
        VisibleArea.bottom = visibleAreaRayBottom.GetPoint(BottomPlane).z;
        VisibleArea.top = visibleAreaRayTop.GetPoint(TopPlane).z;
        VisibleArea.right = visibleAreaRayRight.GetPoint(RightPlane).x * 0.9f;
        VisibleArea.rightJoystickBound = visibleAreaRayJoystickBound.GetPoint(JoystickBoundPlane).x * 1.1f;
        Debug.Log("Update visible area");
    }
}
