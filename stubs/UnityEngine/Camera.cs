// Stand-in for Unity's Camera: orthographic, looking along +z from its transform position, no rotation.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 5f;

        // The first camera created that is active.
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - 0.5f) * 2f * HalfWidth,
                origin.y + (position.y - 0.5f) * 2f * orthographicSize, origin.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(((position.x - origin.x) / (2f * HalfWidth) + 0.5f) * Screen.width,
                ((position.y - origin.y) / (2f * orthographicSize) + 0.5f) * Screen.height, position.z - origin.z);
        }
    }
}
