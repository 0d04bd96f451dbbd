// Stand-in for the outside MessageBoxManager library (a hook that relabels the buttons of
// standard message boxes). It only holds the four captions the program assigns when the
// language changes; it installs no hook, so message boxes keep the system's own captions.

/// <summary>
/// Button captions for message boxes. Declared in the global namespace so that
/// <c>MessageBoxManager.OK</c> resolves from any namespace without a using line.
/// </summary>
public static class MessageBoxManager
{
    /// <summary>Caption for the OK button.</summary>
    public static string OK { get; set; } = "OK";

    /// <summary>Caption for the Cancel button.</summary>
    public static string Cancel { get; set; } = "Cancel";

    /// <summary>Caption for the Yes button.</summary>
    public static string Yes { get; set; } = "Yes";

    /// <summary>Caption for the No button.</summary>
    public static string No { get; set; } = "No";
}
