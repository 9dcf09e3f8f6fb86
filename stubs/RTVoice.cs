// Stands in for RT-Voice (Crosstales.RTVoice): text to speech is a device, so this plain stand-in
// prints each text that it is asked to speak.
using UnityEngine;

namespace Crosstales.RTVoice
{
    public class Voice
    {
        public string Name;
    }

    public static class Speaker
    {
        public static Voice VoiceForName(string name)
        {
            return new Voice { Name = name };
        }

        public static void Speak(string text, AudioSource source, Voice voice, bool speakImmediately, float rate, float pitch, string outputFile, float volume)
        {
            Debug.Log("Speak: " + text);
        }
    }
}
