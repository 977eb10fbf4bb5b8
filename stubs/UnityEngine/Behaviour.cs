// Stand-in for Unity's engine: the base of MonoBehaviour and of the engine's behaviours.
namespace UnityEngine
{
    public class Behaviour : Component
    {
    }
}
