// Stand-in for the engine's audio components (AudioSource, AudioListener): no sound is heard; a playing clip lasts its length on the loop's clock.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float m_StartTime;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && clip != null && Time.unscaledTime - m_StartTime >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play() { m_Playing = clip != null; m_StartTime = Time.unscaledTime; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
    }

    public class AudioListener : Behaviour
    {
    }

    public sealed class Font : Object
    {
        // no glyph texture is drawn here, so there is nothing to fill
        public void RequestCharactersInTexture(string characters) { }
    }
}
