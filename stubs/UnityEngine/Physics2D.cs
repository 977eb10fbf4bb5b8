// Stand-in for Unity's 2D physics queries: OverlapPoint over circle colliders.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (collider.Contains(point))
                {
                    return collider;
                }
            }
            return null;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Contains(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// Unlike Unity, which scales the radius by the transform, scale is ignored here.
        /// </summary>
        internal override bool Contains(Vector2 point)
        {
            Vector3 position = transform.position;
            float dx = point.x - position.x;
            float dy = point.y - position.y;
            return dx * dx + dy * dy <= radius * radius;
        }
    }
}
