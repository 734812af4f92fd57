// Stand-in for the Everyplay SDK (game-play video recording and sharing). Recording is not supported
// here, so nothing is recorded, played or shared; the calls only keep their settings.
using System.Collections.Generic;

public static class Everyplay
{
    public static int MaxRecordingMinutesLength { get; private set; }
    public static Dictionary<string, object> Metadata { get; private set; }

    public static void SetMaxRecordingMinutesLength(int minutes)
    {
        MaxRecordingMinutesLength = minutes;
    }

    public static bool IsRecordingSupported()
    {
        return false;
    }

    public static void StartRecording()
    {
    }

    public static void StopRecording()
    {
    }

    public static void SetMetadata(Dictionary<string, object> data)
    {
        Metadata = data;
    }

    public static void PlayLastRecording()
    {
    }

    public static void ShowSharingModal()
    {
    }

    public static void Show()
    {
    }
}
