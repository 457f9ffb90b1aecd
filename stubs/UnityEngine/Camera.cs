// Stand-ins for UnityEngine.Camera and RectTransformUtility (Unity is not on this machine): an
// orthographic camera whose WorldToScreenPoint and ScreenPointToRay agree; screen (0,0) is bottom left.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in World.Active<Camera>())
                    if (c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        float PixelsPerUnit => Screen.height * 0.5f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width * 0.5f + Vector3.Dot(d, transform.right) * PixelsPerUnit,
                Screen.height * 0.5f + Vector3.Dot(d, transform.up) * PixelsPerUnit,
                Vector3.Dot(d, transform.forward));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position
                + transform.right * ((position.x - Screen.width * 0.5f) / PixelsPerUnit)
                + transform.up * ((position.y - Screen.height * 0.5f) / PixelsPerUnit);
            return new Ray(origin, transform.forward);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        /// <summary>A screen-space canvas: the rectangle's local point, its centre at the screen's centre.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.width * 0.5f, screenPoint.y - Screen.height * 0.5f, 0));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
    }
}
