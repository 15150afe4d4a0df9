/*
 * Lets an object expose its state controller, current state and state changes.
 */
namespace PelbeLor.Library
{
    public interface IStatable<T>
    {
        TStateController<T> GetStateController();
        T GetState();
        IStateProcessor ChangeState(T state, bool isForce = false);
    }
}
