// Stand-in for Master Audio's AudioEventGroup (DarkTonic): named in an interface, used by nothing.
namespace DarkTonic.MasterAudio
{
    public class AudioEventGroup { }
}
