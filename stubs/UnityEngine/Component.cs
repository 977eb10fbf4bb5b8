// Stand-in for Unity's engine: a part of a GameObject; receives the lifecycle messages.
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;
        internal bool awoken;
        internal bool live;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        // Awake once the object is active in the hierarchy, then OnEnable/OnDisable on each change.
        internal void Refresh()
        {
            if (destroyed)
            {
                return;
            }
            if (!awoken)
            {
                if (!owner.activeInHierarchy || Host.hold > 0)
                {
                    return;
                }
                awoken = true;
                Host.Send(this, "Awake");
            }
            bool want = owner.activeInHierarchy;
            if (!owner.activeInHierarchy)
            {
                Host.StopCoroutines(this, null);
            }
            if (want == live)
            {
                return;
            }
            live = want;
            Host.Send(this, want ? "OnEnable" : "OnDisable");
        }
    }
}
