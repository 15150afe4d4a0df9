/*
 * One state's behaviour: begun on entry, updated each tick, ended on leaving.
 */
namespace PelbeLor.Library
{
    public interface IStateProcessor
    {
        void Begin();
        void Update(float dt);
        void End();
        bool IsInterruptable();
        void Pause(float time);
    }
}
