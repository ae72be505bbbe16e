/*
 * Draws a short-lived health bar above the object. Setting the maximum or current health shows it
 * for DISPLAY_DURATION seconds, and Update counts this down and hides it. Call setMaxHealth before
 * setCurrentHealth, because the fill width is current divided by maximum.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {    
    
    public float DISPLAY_DURATION = 1.5f;
    float maxHealth;
    float currentHealth;
    /// <summary>
    /// Sizes are fixed in dp when the component is created.
    /// </summary>
    float BAR_WIDTH = 65 * Configuration.getDP();
    float BAR_HEIGHT = 10 * Configuration.getDP();
    
    bool isShown;
    float timeShown;
    
    GUIStyle barStyle = new GUIStyle();
    GUIStyle healthStyle = new GUIStyle();    
    
    void Start() {
        barStyle.normal.background = (Texture2D)Resources.Load("Textures/indicators/health_indicator_back");
        healthStyle.normal.background = (Texture2D)Resources.Load("Textures/indicators/health_indicator");
        
    }
    
    void Update() {
        if (isShown) {
            timeShown-=Time.deltaTime;
            if (timeShown<0) {
                hide ();
            }
        }
    }
    
    public void setMaxHealth(float maxHealth) {
        this.maxHealth = maxHealth;
        this.setCurrentHealth(maxHealth);
    }
    
    public void setCurrentHealth(float health) {
        currentHealth = health;
        this.show ();
    }
    
    public void show() {
        timeShown = DISPLAY_DURATION;
        isShown = true;        
    }
    
    public void hide() {
        isShown = false;
    }
    
    void OnGUI() {
        if (!isShown) {
            return;
        }
        Vector3 realWorldPosition = Camera.main.WorldToScreenPoint(transform.position);  
        // Screen y is bottom-up and GUI y is top-down, so the value is flipped.
        realWorldPosition.y = Screen.height - realWorldPosition.y;
        // Centred horizontally and raised three bar heights above the object's screen point.
        Rect barRect = new Rect(realWorldPosition.x - BAR_WIDTH / 2, realWorldPosition.y - BAR_HEIGHT*3, BAR_WIDTH, BAR_HEIGHT);        
        GUI.BeginGroup(barRect,barStyle);
        // Fill width is proportional to health. For example, 30 of 60 health at dp 1 gives 32.5 of
        // 65 px. The width relies on a nonzero maximum from setMaxHealth.
        Rect healthRect = new Rect(0, 0, BAR_WIDTH*currentHealth/maxHealth, BAR_HEIGHT*0.95f);        
        GUI.Box (healthRect,"",healthStyle);  
        GUI.EndGroup();
        
    }
}
