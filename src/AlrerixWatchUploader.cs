using UnityEngine;

/// <summary>
/// Knows where the watch's drive is mounted.
/// </summary>
public class AlrerixWatchUploader : MonoBehaviour
{
    // Root folder of the watch's drive, set in the inspector.
    public string WatchDriveName;

    public string GetWatchDriveName()
    {
        return WatchDriveName;
    }
}
