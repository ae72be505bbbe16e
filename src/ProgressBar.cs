/*
 * Shows a loading indicator while a scene load is in progress. Objects tagged "progressRing1" are
 * only made visible. Others also scroll their texture each frame.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {

    float progressValue;
    bool fisrtProgress;
    float speedProgress = 0.015f;
    // Use this for initialization
    void Start () {
        renderer.enabled = false;
        fisrtProgress = gameObject.tag.Equals("progressRing1");
    }
	
	// Update is called once per frame
	void Update () {
        if (Configuration.progressFlag)
        {
            renderer.enabled = true;
			if (!fisrtProgress) {
                setProgress();
            }
        }        
    }

    public void setProgress()
    {
        float offset = 0;
        // The offset climbs 0.0075 per frame up to 0.5. After progress passes 1, about 67 frames,
        // it wraps to 0.
        offset = Mathf.Clamp01(progressValue / 2);
        renderer.material.mainTextureOffset = new Vector2(offset, 0);
        progressValue += speedProgress;
        if (progressValue > 1) {
            progressValue = 0;
        }
    }
}
