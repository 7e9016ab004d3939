// Stand-in for Unity's Camera, Animator, ParticleSystem, AudioSource, Canvas and the phone's Java
// side (AndroidJavaClass, AndroidJavaObject, which log their calls). Nothing is drawn or played:
// each keeps the state the game reads. Not Unity's code: written from the game's use.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            StandIn.AllObjects().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>())
                .FirstOrDefault(c => c != null && c.enabled);
    }

    public class Canvas : Behaviour { }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        private string m_State = "";

        public void Play(string stateName) => m_State = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = m_State };
    }

    public class ParticleSystem : Component
    {
        public int playCount;

        public void Play() => playCount++;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) =>
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T CallStatic<T>(string methodName) where T : AndroidJavaObject =>
            methodName == "getInstance" ? (T)new AndroidJavaObject(className) : null;
    }
}
