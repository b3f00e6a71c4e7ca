/*
 * Scales immediate-mode GUI drawing by the screen height against a 480-pixel reference height,
 * around the screen centre. ScaleScreen applies this scale and RescaleScreen applies its inverse.
 */
using UnityEngine;

public class ScreenHelper {
    /// <summary>
    /// Computed once when the class is first used; a screen height of 960 gives 2.
    /// </summary>
    protected static float screenRatio = Screen.height / 480f;
    private static Vector2 scale;
    private static Vector2 pivotPoint;
   
    public ScreenHelper() {
        
    }
    
    public static void ScaleScreen() {
        scale.x = screenRatio;
        scale.y = screenRatio;
        
        // Integer division, so a width of 1025 gives a centre of 512.
        pivotPoint.x = Screen.width / 2;
        pivotPoint.y = Screen.height / 2;
        
        GUIUtility.ScaleAroundPivot(scale, pivotPoint);
    }
    
    /// <summary>
    /// Scaling by the inverse ratio around the same centre undoes ScaleScreen.
    /// </summary>
    public static void RescaleScreen() {
        scale.x = 1 / screenRatio;
        scale.y = 1 / screenRatio;
        
        pivotPoint.x = Screen.width / 2;
        pivotPoint.y = Screen.height / 2;
        
        GUIUtility.ScaleAroundPivot(scale, pivotPoint);
    }
    
    public static float GetScreenRatio() {
        return screenRatio;
    }
}
