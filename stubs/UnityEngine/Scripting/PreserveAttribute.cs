// Stand-in for the engine's Preserve attribute: keeps code from being stripped; nothing is stripped here.
using System;

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute
    {
    }
}
