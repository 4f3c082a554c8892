// Stand-in for the InAppBrowser plugin (no browser here: prints the address).
using UnityEngine;

public class InAppBrowser
{
    public struct DisplayOptions
    {
        public string pageTitle;
    }

    public static void OpenURL(string URL, DisplayOptions displayOptions)
    {
        Debug.Log("InAppBrowser.OpenURL: " + URL + " (" + displayOptions.pageTitle + ")");
    }
}
