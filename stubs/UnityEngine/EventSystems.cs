// Stand-in for the Unity engine (UnityEngine.EventSystems): whether the pointer is over a UGUI element is
// what the host says.
namespace UnityEngine.EventSystems {
    public class EventSystem {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Host side: the pointer is over a UGUI element.</summary>
        public bool PointerOverGameObject { get; set; }

        public bool IsPointerOverGameObject() {
            return PointerOverGameObject;
        }

        internal static void Reset() {
            current.PointerOverGameObject = false;
        }
    }
}
