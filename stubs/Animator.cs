// A plain stand-in for the Unity engine's Animator. No animation controller is rebuilt: Play makes
// the named state current, and a trigger has no transition to start.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string currentState = "";

        public void Play(string stateName) { currentState = stateName; }

        public void SetTrigger(string name) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        public bool IsName(string name) { return name == stateName; }
    }
}
