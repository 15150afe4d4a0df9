// Stand-in for the engine's UI Button: its click event, invoked by a click.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
