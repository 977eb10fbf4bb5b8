// Stand-in for Unity's engine: a data asset; CreateInstance makes one as Unity's serializer would.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T asset = (T)System.Activator.CreateInstance(typeof(T), true);
            Cloner.Fill(asset);
            return asset;
        }
    }
}
