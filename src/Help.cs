/*
 * Extension method that fills a component reference from a GameObject, searching the object
 * itself, its parents or its children according to Fill, and reports whether a component was
 * found.
 */
using UnityEngine;

public static class Help
{


    public static bool FillComponent<T>(this GameObject ob, ref T obj, Fill fill = Fill.Default)
    {
        if (ob == null)
        {
            return false;
        }
        switch (fill)
        {
            case Fill.Default:
                obj = ob.GetComponent<T>();
                break;
            case Fill.Parent:
                obj = ob.GetComponentInParent<T>();
                break;
            case Fill.Child:
                obj = ob.GetComponentInChildren<T>();
                break;
            default:
                break;
        }
        // Logs the missing type and object name and returns false when nothing was found; a null
        // GameObject returns false earlier without touching obj.
        if (obj == null)
        {
            var type = typeof(T);
            Debug.LogWarning("Make shure " + type.Name + " is attached to " + ob.name + "!");
            return false;
        }
        return true;
    }
    public enum Fill
    {
        Default,
        Parent,
        Child
    }
}
