/*
 * Stores the gold icon texture given to its constructor and adds nothing else.
 */
using UnityEngine;

public class ShareWindow : BaseWindow
{
    Texture2D goldIcon;

    public ShareWindow(Rect rect,Texture2D goldIcon)
        : base(rect)
    {
        this.goldIcon = goldIcon;
    }



  
}
