// Stand-in for the Android runtime-permissions plug-in (AndroidPermissionsWrapper): every
// permission is denied and no request result is ever raised.
using System;

public class AndroidPermissionsWrapper
{
    private static readonly AndroidPermissionsWrapper s_Instance = new AndroidPermissionsWrapper();

    public static AndroidPermissionsWrapper Instance
    {
        get { return s_Instance; }
    }

    public event Action<string[], bool[]> OnRequestPermissionsResultEvent;

    public bool HasResultListeners
    {
        get { return OnRequestPermissionsResultEvent != null; }
    }

    public bool CheckSelfPermission(string permission)
    {
        return false;
    }

    public bool ShouldShowRequestPermissionRationale(string permission)
    {
        return false;
    }

    public void RequestPermissions(string[] permissions)
    {
    }
}
