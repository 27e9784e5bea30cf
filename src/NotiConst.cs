using UnityEngine;

/// <summary>
/// Notification constant values.
/// </summary>
public class NotiConst {
    /// <summary>
    /// Start Up notification.
    /// </summary>
    public const string START_UP = "StartUp";

    /// <summary>
    /// Dispatch Message notification.
    /// </summary>
    public const string DISPATCH_MESSAGE = "DispatchMessage";

    /// <summary>
    /// Update Message notification.
    /// </summary>
    public const string UPDATE_MESSAGE = "UpdateMessage";

    /// <summary>
    /// Update Extract notification.
    /// </summary>
    public const string UPDATE_EXTRACT = "UpdateExtract";

    /// <summary>
    /// Update Download notification.
    /// </summary>
    public const string UPDATE_DOWNLOAD = "UpdateDownload";

    /// <summary>
    /// Update Progress notification.
    /// </summary>
    public const string UPDATE_PROGRESS = "UpdateProgress";
}
