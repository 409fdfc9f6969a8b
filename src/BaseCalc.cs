/*
 * Sizes 2D colliders from sprite bounds, adding the collider when it is missing. The box variants
 * take the world-space bounds of the object's own sprite, or of all sprites in it and its
 * children, and set a trigger box of that width and height. Calculate instead places a tiny
 * triangle at the bottom edge of those bounds.
 */
using UnityEngine;

namespace Zalmera
{
    public class BaseCalc
    {
        public static void Calculate(GameObject obj)
        {
            PolygonCollider2D col;

            if ((col = obj.GetComponent<PolygonCollider2D>()) == null)
                col = obj.AddComponent<PolygonCollider2D>();

            // Sentinels that any real bound replaces, as long as the sprites lie within plus or
            // minus 10000 units.
            float minX = 10000.0f;
            float minY = 10000.0f;
            float maxX = -10000.0f;
            float maxY = -10000.0f;

            foreach (SpriteRenderer item in obj.GetComponentsInChildren<SpriteRenderer>())
            {
                if (item.bounds.min.x < minX)
                    minX = item.bounds.min.x;

                if (item.bounds.min.y < minY)
                    minY = item.bounds.min.y;

                if (item.bounds.max.x > maxX)
                    maxX = item.bounds.max.x;

                if (item.bounds.max.y > maxY)
                    maxY = item.bounds.max.y;
            }

            float height = maxY - minY;
            float mid = minY + (height) / 2.0f;


            // mid minus half the height is just minY, and subtracting the object's y makes it
            // relative to the object. Example: bounds y from 2 to 6 with the object at y 1.5 gives
            // 2, then 0.5, so the triangle's base sits at (±0.01, 0.5) with its tip at 0.51.
            float arrowEnd = mid - height / 2.0f;
            arrowEnd = arrowEnd - obj.transform.position.y;

            col.offset = Vector2.zero;
            col.points = new Vector2[] { new Vector2(-0.01f, arrowEnd), new Vector2(0.01f, arrowEnd), new Vector2(0.0f, arrowEnd + 0.01f) };
        }

        public static void CalculateBoxSelf(GameObject obj)
        {
            BoxCollider2D bc;

            if ((bc = obj.GetComponent<BoxCollider2D>()) == null)
                bc = obj.AddComponent<BoxCollider2D>();
            bc.isTrigger = true;

            float minX = 10000.0f;
            float minY = 10000.0f;
            float maxX = -10000.0f;
            float maxY = -10000.0f;

            // Requires a SpriteRenderer on obj itself; children are ignored here.
            SpriteRenderer item = obj.GetComponent<SpriteRenderer>();
            if (item.bounds.min.x < minX)
                minX = item.bounds.min.x;

            if (item.bounds.min.y < minY)
                minY = item.bounds.min.y;

            if (item.bounds.max.x > maxX)
                maxX = item.bounds.max.x;

            if (item.bounds.max.y > maxY)
                maxY = item.bounds.max.y;


            bc.offset = Vector2.zero;
            bc.size = new Vector2(maxX - minX, maxY - minY);
        }

        public static void CalculateBox(GameObject obj)
        {
            BoxCollider2D bc;

            if ((bc = obj.GetComponent<BoxCollider2D>()) == null)
                bc = obj.AddComponent<BoxCollider2D>();
            bc.isTrigger = true;

            float minX = 10000.0f;
            float minY = 10000.0f;
            float maxX = -10000.0f;
            float maxY = -10000.0f;

            foreach (SpriteRenderer item in obj.GetComponentsInChildren<SpriteRenderer>())
            {
                if (item.bounds.min.x < minX)
                    minX = item.bounds.min.x;

                if (item.bounds.min.y < minY)
                    minY = item.bounds.min.y;

                if (item.bounds.max.x > maxX)
                    maxX = item.bounds.max.x;

                if (item.bounds.max.y > maxY)
                    maxY = item.bounds.max.y;
            }

            // The offset is zeroed, so the box is centred on the object's pivot, wherever the
            // sprites sit relative to it.
            bc.offset = Vector2.zero;
            bc.size = new Vector2(maxX - minX, maxY - minY);
        }



    }
}
