// Stand-in for the Unity engine (UnityEngine.UI): Image and Text, kept plain for the game scripts.
namespace UnityEngine.UI {
    public class Image : Behaviour {
        float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>How much of the image shows, held within 0..1.</summary>
        public float fillAmount {
            get { return fill; }
            set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class Text : Behaviour {
        public string text { get; set; } = "";
    }
}
