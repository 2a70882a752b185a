/*
 * Shows one message in a window whose only button is OK; the caller assigns the text before
 * showing the window.
 */
using System.Windows;

namespace PanelAdmin
{
    /// <summary>
    /// Komunikat z jednym przyciskiem OK.
    /// </summary>
    public partial class WindowMsgBox : Window
    {
        public WindowMsgBox()
        {
            InitializeComponent();
        }

        public string KomunikatDoWyswietlenia
        {
            set { TextBlockKomunikat.Text = value; }
        }
    }
}
