/*
 * Opens a URL through the operating system shell, which hands it to the default handler, such as a
 * browser.
 */
using System.Diagnostics;

namespace JaldaFen
{
    public static class DdWebBrowser
    {
        //Webブラウザの起動（引数はブラウザ上で開かれるページ）
        static public void Start(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
