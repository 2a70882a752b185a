/*
 * Lists the environment files with their versions. The collection becomes the list view's source
 * directly, so items added to it later appear without assigning it again.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Wspolny.Komunikaty;

namespace PanelAdmin
{
    /// <summary>
    /// Lista plikow srodowiska z ich wersjami.
    /// </summary>
    public partial class WindowWersjePlikow : Window
    {
        public WindowWersjePlikow()
        {
            InitializeComponent();
        }

        public ObservableCollection<DaneWersjiAssembly> InformacjeOWersji
        {
            set { ListViewWersje.ItemsSource = value; }
        }
    }
}
