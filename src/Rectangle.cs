/*
 * Holds a rectangle's centre, size, corner points and edge points as plain fields; nothing here
 * computes them or keeps them consistent.
 */
using UnityEngine;

namespace Zalmera
{
    public struct Rectangle
    {
        public Vector2 Center;
        public float Width, Height;
        public Vector2 LeftBottomCorner;
        public Vector2 LeftTopCorner;
        public Vector2 RightTopCorner;
        public Vector2 RightBottomCorner;
        public Vector2 Left;
        public Vector2 Top;
        public Vector2 Right;
        public Vector2 Bottom;
    }
}
