// Stand-in for the Google Play expansion-file (OBB) downloader plug-in (GooglePlayDownloader):
// not on Android, so no expansion files and no licence check.
public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid()
    {
        return false;
    }

    public static string GetExpansionFilePath()
    {
        return null;
    }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        return null;
    }

    public static void FetchOBB()
    {
    }
}
