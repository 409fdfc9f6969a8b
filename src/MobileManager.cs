/*
 * Static wrappers over Unity's Screen: ScreenResolution gives the display's current mode, width
 * and height the game window in pixels.
 */
using UnityEngine;

public class MobileManager {

    public static float ScreenDpi
    {
        get { return Screen.dpi; }
    }

    public static Resolution ScreenResolution
    {
        get { return Screen.currentResolution; }
    }

    public static float ScreenHeight
    {
        get { return Screen.height; }
    }

    public static float ScreenWidth
    {
        get { return Screen.width; }
    }


}
