// Stand-in for the engine's Animator: records the state it was asked to play.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string currentState { get; private set; }
        public float speed = 1f;

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
        }
    }
}
