// Stand-in for Unity's UnityEngine.UI: the widgets the scripts use. Each change a person
// would see (text, colour, toggle, usable or not) is printed as one screen line by the player.
namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        internal void Change<T>(ref T field, T value, string line)
        {
            if (Equals(field, value)) return;
            field = value;
            Player.Show(gameObject.name + line);
        }
    }

    public class Graphic : UIBehaviour
    {
        private Color colour = new Color(1, 1, 1, 1);
        public Color color { get { return colour; } set { Change(ref colour, value, " colour: " + value); } }
    }

    public class Text : Graphic
    {
        private string shown = string.Empty;
        public string text { get { return shown; } set { Change(ref shown, value, ": " + value); } }
    }

    public class Image : Graphic { }

    public class Selectable : UIBehaviour
    {
        private bool usable = true;
        public bool interactable { get { return usable; } set { Change(ref usable, value, value ? " usable" : " not usable"); } }
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        private string typed = string.Empty;
        public string text { get { return typed; } set { Change(ref typed, value, ": " + value); } }
    }

    public class Toggle : Selectable
    {
        private bool on;
        public bool isOn { get { return on; } set { Change(ref on, value, value ? " on" : " off"); } }
    }
}
