using System.Windows;

namespace PanelAdmin
{
    /// <summary>
    /// Pyta, czy zamknac panel, zminimalizowac go, czy zostac.
    /// </summary>
    public partial class WindowWyjscie : Window
    {
        public WindowWyjscie()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Anuluj i okno zamkniete bez wyboru daja AnulujWyjscie.
        /// </summary>
        public WynikWyjscie Wynik { get; private set; } = WynikWyjscie.AnulujWyjscie;

        public bool PokazPrzyciskMinimalizuj
        {
            set { ButtonMinimalizuj.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void ButtonZamknij_Click(object sender, RoutedEventArgs e)
        {
            Wynik = WynikWyjscie.Zamknij;
            Close();
        }

        private void ButtonMinimalizuj_Click(object sender, RoutedEventArgs e)
        {
            Wynik = WynikWyjscie.Mimimalizuj;
            Close();
        }
    }
}
