/*
 * Keeps the start and the latest pointer position of one drag and exposes their difference as
 * delta, which the camera rotation uses. Equality and hashing cover both endpoints.
 */
using UnityEngine;

    public class DragGesture
    {
        private Vector3 gestureBegin;
        private Vector3 gestureEnd;

        public DragGesture(Vector3 beginPosition)
        {
            gestureBegin = beginPosition;
        }

        /// <summary>
        /// Only the most recent position is kept. Before the first call gestureEnd is the zero
        /// vector, so a start of (5,2,0) gives a delta of (-5,-2,0).
        /// </summary>
        public void addPosition(Vector3 position)
        {
            gestureEnd = position;
        }

        public Vector3 delta => gestureEnd - gestureBegin;

        public override string ToString()
        {
            return "[" + gestureBegin + " -> " + gestureEnd + "]";
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = obj as DragGesture;
            return other.gestureBegin.Equals(gestureBegin) && other.gestureEnd.Equals(gestureEnd);
        }

        public override int GetHashCode()
        {
            return gestureBegin.GetHashCode() ^ gestureEnd.GetHashCode();
        }
    }
