// Stand-in for Unity's CanvasGroup: only its alpha.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        float groupAlpha = 1f;

        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp01(value); }
        }
    }
}
