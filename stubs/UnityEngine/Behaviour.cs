// Stand-in for Unity's engine: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isOn = true;

        public bool enabled
        {
            get { return isOn; }
            set
            {
                if (isOn != value)
                {
                    isOn = value;
                    Refresh();
                }
            }
        }

        internal override bool isEnabled
        {
            get { return isOn; }
        }
    }
}
