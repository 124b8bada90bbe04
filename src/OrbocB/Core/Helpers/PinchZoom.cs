/*
 * Turns a two-touch gesture sample into a camera update. The change in spacing between the two
 * fingers gives a zoom ratio, and the camera is shifted so the view follows how the fingers moved.
 * ApplyPinchZoom computes both from the camera's current position, then applies the zoom and the
 * move to the Camera2D.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using OrboxC.Core.Components;

namespace OrbocB.Core.Helpers
{
    public static class PinchZoom
    {
        /// <summary>
        /// Returns the ratio of the fingers' current distance to their distance one step back. For
        /// example, 100 apart before and 150 now gives 1.5.
        /// </summary>
        private static float GetScaleFactor(Vector2 position1, Vector2 position2, Vector2 delta1, Vector2 delta2)
        {
            Vector2 oldPt1 = position1 - delta1;
            Vector2 oldPt2 = position2 - delta2;

            float distanceInNewPositions = Vector2.Distance(position1, position2);
            float distanceInOldPositions = Vector2.Distance(oldPt1, oldPt2);

            // A zero distance on either side would divide by zero or zero the zoom, so a ratio of
            // 1 (no zoom change) is returned instead.
            if (distanceInOldPositions == 0 || distanceInNewPositions == 0)
            { //some debounce
                return 1;
            }
            return distanceInNewPositions / distanceInOldPositions;
        }

        private static Vector2 GetTranslationDelta(Vector2 position1, Vector2 position2, Vector2 delta1,
            Vector2 delta2, Vector2 objectPos, float scaleFactor)
        {
            Vector2 pointOnRedLine1 = position1 - delta1;

            Vector2 pointOnRedLine2 = position2 - delta2;

            // Each touch point maps the object's offset from the finger's old spot, scaled, onto
            // the finger's new spot.
            Vector2 pointOnBlueLine1 = position1 + (objectPos - pointOnRedLine1) * scaleFactor;
            Vector2 pointOnBlueLine2 = position2 + (objectPos - pointOnRedLine2) * scaleFactor;

            // Averaging the two mapped points gives the position the object should move to.
            Vector2 scaleCenter = (pointOnBlueLine1 + pointOnBlueLine2) / 2;

            return scaleCenter - objectPos;
        }

        public static void ApplyPinchZoom(GestureSample gesture, Camera2D camera)
        {
            var scaleFactor = GetScaleFactor(gesture.Position, gesture.Position2,
                gesture.Delta, gesture.Delta2);

            // Reads camera.Position before the camera is moved, so the delta is relative to the
            // unmoved camera.
            var translationDelta = GetTranslationDelta(
                gesture.Position, gesture.Position2,
                gesture.Delta, gesture.Delta2,
                camera.Position, scaleFactor);

            camera.Zoom *= scaleFactor;
            camera.Move(translationDelta);
        }
    }
}
