// Stand-in for the Android native audio plugin (AndroidNativeAudio, AndroidAudioClip): Android-only
// device audio; here it loads and plays nothing.

public static class AndroidNativeAudio
{
    public static void makePool(int maxStreams)
    {
    }
}

public class AndroidAudioClip
{
    public void Load(string clipName)
    {
    }

    public void Play(bool loop)
    {
    }

    public void Stop()
    {
    }
}
