// Stand-in for the Android runtime-permissions plug-in (AndroidPermissionsWrapper): every
// permission is denied (unless a test grants it) and no request result is ever raised.
using System;
using System.Collections.Generic;

public class AndroidPermissionsWrapper
{
    private static readonly AndroidPermissionsWrapper s_Instance = new AndroidPermissionsWrapper();
    private static readonly HashSet<string> s_Granted = new HashSet<string>();

    /// <summary>
    /// For tests only: the device holds the permission; null forgets every grant.
    /// </summary>
    public static void GrantForTest(string permission)
    {
        if (permission == null) s_Granted.Clear();
        else s_Granted.Add(permission);
    }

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
        return s_Granted.Contains(permission);
    }

    public bool ShouldShowRequestPermissionRationale(string permission)
    {
        return false;
    }

    public void RequestPermissions(string[] permissions)
    {
    }
}
