namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A capture mode for video recording device.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown value, typically used as an indication of an error.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Video capture mode points the device
        /// to record to a file handle - typically meant to record directly to 
        /// disk.
        /// </summary>
        File = 0,

        /// <summary>
        /// Video capture mode points the device to record in a
        /// buffer in memory - typically meant to send data over the network
        /// in real-time as it is recorded.
        /// </summary>
        Stream = 1,
    }

    /// <summary>
    /// The state of the overlay for the host's video capture device.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Unknown value, typically used as an indication of an error.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// No value.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// The overlay is visible and the record session
        /// has started.
        /// </summary>
        Started = 2,

        /// <summary>
        /// The overlay is visible and the record session
        /// has stopped.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// The overlay is not visible because the user has dismissed it.
        /// </summary>
        Dismissed = 4
    }

    /// <summary>
    /// The quality level for video recording device.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown value, typically used as an indication of an error.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// SD quality.
        /// </summary>
        SD = 0,

        /// <summary>
        /// HD quality.
        /// </summary>
        HD = 1,

        /// <summary>
        /// 2K or higher quality.
        /// </summary>
        XHD = 2,

        /// <summary>
        /// The value for full high def (1080p) video.
        /// </summary>
        FullHD = 3,
    }
}
