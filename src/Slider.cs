/*
 * Horizontal IMGUI slider driven by touch. The track is given in screen fractions and converted to
 * pixels once in Start. A finger that first touches inside the track is captured and sets a target
 * value from 0 to 1 until it lifts. positionValue then eases toward that target at moveSpeed per
 * second, and direction reports -1, 0 or 1 for the current movement.
 */
using UnityEngine;

public class Slider : MonoBehaviour
{
 
    public GUIStyle backStyle, ballStyle;
    public float moveSpeed = 0.5f;
 
    public float positionValue;
    public Rect relativeFrame;
    public float direction;
    
    Rect backRect, ballRect;
 
    float endValue;
    /// <summary>
    /// -1 means no finger is captured, and only the captured finger updates the target afterward.
    /// </summary>
    public int catchedFingerId = -1;


    void Start()
    {
       
        endValue = positionValue;
        
        // Converts fractions to pixels. Example: an x of 0.1 on an 800-pixel screen starts the
        // track at 80.
        backRect = new Rect(relativeFrame.x * Screen.width, relativeFrame.y * Screen.height, relativeFrame.width * Screen.width, relativeFrame.height * Screen.height);
        float ballSize = backRect.height * 0.9f;
        // The ball is 90% of the track height with a 5% top margin, and its x is relative to the
        // track because it is drawn inside a GUI group.
        ballRect = new Rect((backRect.width - ballSize) * positionValue, backRect.height * 0.05f, ballSize, ballSize);
    }
 
    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.touches[i];
 
            if (catchedFingerId == -1)
            {
                Vector3 fingerPos = touch.position;
                // Touch y counts from the bottom and GUI y from the top, so y is flipped before
                // hit-testing.
                fingerPos.y = Screen.height - fingerPos.y;
                
                if (hitTest(fingerPos))
                {
                    catchedFingerId = touch.fingerId;
                    // The break means that only one touch per frame can be captured.
                    endValue = Mathf.Clamp( (fingerPos.x - backRect.x) / backRect.width, 0f, 1f);
                    break;
                }
            }
            else if (catchedFingerId == touch.fingerId)
            {
               
                endValue = Mathf.Clamp((touch.position.x - backRect.x) / backRect.width, 0f, 1f);

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
                {
                    catchedFingerId = -1;
                }
            }
        }
 
        smoothMoveToValue(endValue);
    }
 
 
    void smoothMoveToValue(float newValue)
    {
        // Dead zone of 0.05. Example: with positionValue 0.5 and a target of 0.53, the ball stays
        // put and direction becomes 0.
        if (Mathf.Abs(positionValue - newValue)  < 0.05f)
        {
            direction = 0;
            return;
        }
        
        if(positionValue > newValue){
            positionValue -= moveSpeed * Time.deltaTime;
            direction = -1;
        } else {
            positionValue += moveSpeed * Time.deltaTime;
            direction = 1;
        } 
        
        ballRect.x = positionValue * (backRect.width - ballRect.width);
    }
 
    void OnGUI()
    {
        // The group makes ballRect's coordinates relative to backRect.
        GUI.BeginGroup(backRect, string.Empty, backStyle);
        GUI.Box(ballRect, string.Empty, ballStyle);
        GUI.EndGroup();
    }
 
    /// <summary>
    /// Expects GUI coordinates, with y measured from the top of the screen.
    /// </summary>
    public bool hitTest(Vector3 position)
    {
        return backRect.Contains(position);
    }
}
