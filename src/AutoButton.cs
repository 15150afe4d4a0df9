/*
 * Empty component whose only effect is to require a Button on its GameObject.
 */
using PelbeLor.Library;

[UnityEngine.RequireComponent(typeof(UnityEngine.UI.Button))]
public class AutoButton : UnityEngine.MonoBehaviour
{
}
