/*
 * Asks what to do with unsaved configuration. Each button stores its choice in Wynik and then
 * closes the window, so the caller reads Wynik once the window has closed.
 */
using System.Windows;

namespace PanelAdmin
{
    /// <summary>
    /// Pyta, co zrobic z niezapisana konfiguracja.
    /// </summary>
    public partial class WindowZapis : Window
    {
        public WindowZapis()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Okno zamkniete bez wyboru daje AnulujZapis.
        /// </summary>
        public WynikZapis Wynik { get; private set; } = WynikZapis.AnulujZapis;

        /// <summary>
        /// False greys out Save, so Wynik can then only be NieZapisuj, WrocDoKonfig or the default
        /// AnulujZapis.
        /// </summary>
        public bool WlaczPrzyciskZapisz
        {
            set { ButtonZapisz.IsEnabled = value; }
        }

        private void ButtonZapisz_Click(object sender, RoutedEventArgs e)
        {
            Wynik = WynikZapis.Zapisz;
            Close();
        }

        private void ButtonNieZapisuj_Click(object sender, RoutedEventArgs e)
        {
            Wynik = WynikZapis.NieZapisuj;
            Close();
        }

        private void ButtonWroc_Click(object sender, RoutedEventArgs e)
        {
            Wynik = WynikZapis.WrocDoKonfig;
            Close();
        }
    }
}
