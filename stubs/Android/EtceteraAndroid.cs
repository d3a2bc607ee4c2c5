// Stand-in for Prime31's Etcetera Android plug-in (EtceteraAndroid, EtceteraAndroidManager):
// native dialogs and the photo album picker do nothing; their events are never raised.
using System;

public static class EtceteraAndroid
{
    public static void initTTS()
    {
    }

    public static void setAlertDialogTheme(int theme)
    {
    }

    public static void showAlert(string title, string message, string positiveButton)
    {
    }

    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
    }

    public static void promptForPictureFromAlbum(string name)
    {
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    public static event Action alertCancelledEvent;

    public static event Action<string> albumChooserSucceededEvent;

    public static event Action albumChooserCancelledEvent;

    /// <summary>
    /// Whether anything listens (the events themselves are never raised here).
    /// </summary>
    public static bool HasListeners
    {
        get
        {
            return alertButtonClickedEvent != null || alertCancelledEvent != null
                || albumChooserSucceededEvent != null || albumChooserCancelledEvent != null;
        }
    }
}
