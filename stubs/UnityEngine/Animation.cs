// Stand-in of the Unity engine's legacy Animation component as a prefab holds it, with its one clip. Curves are not
// sampled; what the stand-in plays is the clip's events: with playAutomatically the clip starts when the component is
// enabled, and each event is sent to the object by name (as the engine calls animation events) once its time comes.
// A MonoBehaviour here (Unity: a Behaviour) so that the frame loop ticks it.
namespace UnityEngine
{
    public sealed class Animation : MonoBehaviour
    {
        /// The clip's events in time order: "Function@seconds", space-separated ("StartResultPopup@1.5").
        [SerializeField] string events = "";
        [SerializeField] bool playAutomatically = true;

        float m_Start = -1f;
        int m_Next;

        public bool isPlaying => m_Start >= 0f;

        public bool Play()
        {
            m_Start = Time.time;
            m_Next = 0;
            return true;
        }

        public void Stop() => m_Start = -1f;

        void OnEnable()
        {
            if (playAutomatically) Play();
        }

        void Update()
        {
            if (m_Start < 0f) return;
            string[] list = events.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            while (m_Next < list.Length && m_Start >= 0f)
            {
                string[] e = list[m_Next].Split('@');
                if (Time.time - m_Start < float.Parse(e[1], System.Globalization.CultureInfo.InvariantCulture)) return;
                m_Next++;
                SendMessage(e[0], SendMessageOptions.RequireReceiver);
            }
            m_Start = -1f;
        }
    }
}
