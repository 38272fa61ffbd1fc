/*
 * Shows text in a modal Windows Forms message box, blocking the caller until it closes; Show()
 * shows it empty.
 */
namespace JaldaFen
{
    public static class MsgBox
    {
        public static void Show(string mes)
        {
            System.Windows.Forms.MessageBox.Show(mes);
        }

        public static void Show()
        {
            System.Windows.Forms.MessageBox.Show("");
        }
    }
}
