// Stand-in for UnityEngine.Audio (the engine is not here): mixer groups are plain references.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
