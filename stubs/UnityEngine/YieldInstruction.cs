// Stand-in for the engine's YieldInstruction: a value a coroutine yields to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
