using UnityEngine;

public class ScreenHelper {
    /// <summary>
    /// Reference height is 480 pixels, e.g. a 960 pixel screen gives 2.
    /// </summary>
    protected static float screenRatio = Screen.height / 480f;
    private static Vector2 scale;
    private static Vector2 pivotPoint;
   
    public ScreenHelper() {
        
    }
    
    public static void ScaleScreen() {
        scale.x = screenRatio;
        scale.y = screenRatio;
        
        // Integer division, so odd sizes round the centre down by half a pixel.
        pivotPoint.x = Screen.width / 2;
        pivotPoint.y = Screen.height / 2;
        
        GUIUtility.ScaleAroundPivot(scale, pivotPoint);
    }
    
    /// <summary>
    /// Scaling by 1 around the centre leaves the GUI matrix unchanged.
    /// </summary>
    public static void RescaleScreen() {
        scale.x = 1;
        scale.y = 1;
        
        pivotPoint.x = Screen.width / 2;
        pivotPoint.y = Screen.height / 2;
        
        GUIUtility.ScaleAroundPivot(scale, pivotPoint);
    }
    
    public static float GetScreenRatio() {
        return screenRatio;
    }
}
