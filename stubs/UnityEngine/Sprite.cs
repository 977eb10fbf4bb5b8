// Stand-in for Unity's Sprite and SpriteRenderer: no art, only the state scripts read.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }
}
