/*
 * Makes an object pulse in x and z for TIME_LIFE seconds, then shrink for TIME_DESTROY seconds,
 * then calls onRemove. onRemove destroys the GameObject unless a subclass overrides it.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {
		
	float startTime;
	float startDestroy;
	float tempTime;
	Vector3 initialScale;
	
	public float TIME_LIFE = 4;
    public float JUMP_PERIOD = 0.49f;
    public float COEFF_ZOOM_IN = 1.007f;
    public float COEFF_ZOOM_OUT = 0.993f;
    public float TIME_DESTROY = 1;
    
    bool zoomFlag = true;	
    
    // Use this for initialization
	protected virtual void Start () {
		initialScale = transform.localScale;
		startTime = Time.time;		
		startDestroy = startTime + TIME_LIFE;
		tempTime = Time.time;
	}
	
	// Update is called once per frame
	protected virtual void Update () {
        // Frames are skipped while time is nearly paused.
        if (Time.timeScale < 0.1f) {
            return;
        }
		handleAnimationScale();
	}
	
	void handleAnimationScale() {
		if (Time.time - startTime < TIME_LIFE) {
			animationLife();
		} else {
			animationDie();
		}			
	}
	
	void animationLife() {
		// Every JUMP_PERIOD seconds the direction flips between growing and shrinking.
		if (Time.time - tempTime < JUMP_PERIOD) {
			if (zoomFlag) {
				zoomIn();
			} else {
				zoomOut();
			}
		} else {
			tempTime = Time.time;
			zoomFlag = !zoomFlag;			
		}
	}

	void animationDie() {
		if (Time.time - startDestroy < TIME_DESTROY) {
		    // Each frame in the dying phase multiplies x and z by 0.993 * 0.7 ≈ 0.695, so the
		    // object shrinks quickly.
		    float x = initialScale.x * COEFF_ZOOM_OUT * 0.7f;
            float z = initialScale.z * COEFF_ZOOM_OUT * 0.7f;
            // Y is always forced to 1. Only x and z are animated.
            transform.localScale = new Vector3(x, 1, z);
            initialScale = new Vector3(x, 1, z);			
		} else {
			onRemove();
		}
		
	}
	
    protected virtual void onRemove() {
		Destroy(gameObject);
    }

	void zoomIn() {
        // The scale is compounded each frame, so the total change depends on frame rate. At 60 fps
        // over 0.49 s, that is about 1.007^29 ≈ 1.22.
        float x = initialScale.x * COEFF_ZOOM_IN;
        float z = initialScale.z * COEFF_ZOOM_IN;
		transform.localScale = new Vector3(x, 1, z);
		initialScale = new Vector3(x, 1, z);
    }
    
    void zoomOut() {		
	    float x = initialScale.x * COEFF_ZOOM_OUT;
        float z = initialScale.z * COEFF_ZOOM_OUT;
		transform.localScale = new Vector3(x, 1, z);
		initialScale = new Vector3(x, 1, z);
    }
}
