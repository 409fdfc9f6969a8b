/*
 * Static helpers for mouse positions through Camera.main, 2D raycasts by layer, recursive
 * component search, comma splitting, linear remapping, range tests and Base64 text round trips of
 * BinaryFormatter data. The raycasts with a zero direction act as point queries, returning
 * colliders that overlap the start point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zalmera
{
    public static class Utilities
    {
        public static Vector2 MousePosition
        {
            // ScreenToWorldPoint returns a Vector3, and converting it to Vector2 drops z;
            // Camera.main must exist.
            get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
        }

        public static Vector2 MousePositionViewport
        {
            get { return Camera.main.ScreenToViewportPoint(Input.mousePosition); }
        }

        public static string GetUDID
        {
            get
            {
                // Logs the identifier on every read.
                Debug.Log("### DEVICE ID: " + SystemInfo.deviceUniqueIdentifier);
                return SystemInfo.deviceUniqueIdentifier;
            }
        }

        // This code is used to return a list of all component of type T in all children of transformForSearch recursively.
        // An example for using this component is Utilities.GetChildsComponents<Image>(menuPanel) and it will return all the images that are inside
        // the panel menuPanel.

        public static List<T> GetChildsComponents<T>(Transform transformForSearch) where T : Component
        {
            // Searches depth-first: each child's descendants are added before the child itself,
            // and transformForSearch's own component is never included. Example: panel → A → B
            // with an Image on A and on B returns [B, A].
            List<T> returnArray = new List<T>();

            foreach (Transform item in transformForSearch)
            {
                returnArray.AddRange(GetChildsComponents<T>(item));
                T comp = item.gameObject.GetComponent<T>();
                if (comp != null)
                    returnArray.Add(comp);
            }
            return returnArray;
        }


        /// <summary>
        /// Make sure the object to be selected has a collider box in order to be selected, returns a RaycastHit2D
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public static RaycastHit2D Ray2D(LayerMask layer)
        {
            // A zero direction with infinite distance means only colliders under the cursor can be
            // hit.
            return Physics2D.Raycast(MousePosition, Vector2.zero, Mathf.Infinity, layer);
        }

        public static RaycastHit2D Ray2DCustom(LayerMask layer, Vector3 position)
        {
            return Physics2D.Raycast(position, Vector2.zero, Mathf.Infinity, layer);
        }

        public static RaycastHit2D Ray2DCustomDown(LayerMask layer, Vector3 position)
        {
            // Casts straight down along the whole layer and returns the first collider hit along
            // that line from position.
            return Physics2D.Raycast(position, -Vector2.up, Mathf.Infinity, layer);
        }

        public static RaycastHit2D Ray2DCustomUp(LayerMask layer, Vector3 position)
        {
            return Physics2D.Raycast(position, Vector2.up, Mathf.Infinity, layer);
        }

        /// <summary>
        /// Make sure the object to be selected has a collider box in order to be selected, returns a RaycastHit2D[]
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public static RaycastHit2D[] Ray2DAll(LayerMask layer)
        {
            return Physics2D.RaycastAll(MousePosition, Vector2.zero, Mathf.Infinity, layer);
        }

        public static RaycastHit2D[] Ray2DAllCustom(LayerMask layer, Vector3 position)
        {
            return Physics2D.RaycastAll(position, Vector2.zero, Mathf.Infinity, layer);
        }

        public static string[] SplitStringComma(string text)
        {
            return text.Split(',');
        }

        public static List<string> SplitStringToList(string text)
        {
            List<string> newList = new List<string>();

            // Gives the same pieces as SplitStringComma, copied into a List; an empty string
            // yields one empty entry.
            string[] splitedText = text.Split(',');
            foreach (string item in splitedText)
            {
                newList.Add(item);
            }
            return newList;
        }

        /// <summary>
        /// The result is not clamped, and fromMax equal to fromMin divides by zero. Example: 5 from
        /// [0, 10] to [100, 200] gives 100 + 5 * 100 / 10 = 150, and 15 would give 250.
        /// </summary>
        public static float RemapInterval(float value, float fromMin, float fromMax, float toMin, float toMax)
        {
            // Returns "value" remapped from the interval [fromMin, fromMax] to the interval [toMin, toMax].
            return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
        }

        /// <summary>
        /// The runtime type of the object must be marked Serializable for BinaryFormatter. The
        /// bytes are returned as Base64 so they can be stored as text, and DeserializeObject
        /// reverses this.
        /// </summary>
        public static string SerializeObject<T>(T objectToSerialize)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                bf.Serialize(ms, objectToSerialize);
                ms.Position = 0;
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static T DeserializeObject<T>(string str)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Throws FormatException when str is not valid Base64.
            byte[] bytes = Convert.FromBase64String(str);
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return (T)bf.Deserialize(ms);
            }
        }

        public static bool IsInRange(float val, float minLimit, float maxLimit)
        {
            // Both limits are exclusive: a value equal to either limit returns false.
            if(val > minLimit &&  val < maxLimit)
                return true;
            else
            return false;
        }
    }
}
