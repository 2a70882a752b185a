using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PanelAdmin.Logika.Walidacja
{
    public class Walidacja
    {
        /// <summary>
        /// Użycie : if (Logika.Walidacja.Walidacja.WalidacjaPoprawna(grdSerwer) == true)
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static bool WalidacjaPoprawna(DependencyObject parent)
        {
            //sprawdzanie czy jest błąd
            if (Validation.GetHasError(parent))
                return false;
            //sprawdzanie wszystkich kontrolek dzieci tej grupy
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); ++i)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // Depth-first, stopping at the first descendant that has a validation error. A
                // control with no children and no error counts as valid.
                if (!WalidacjaPoprawna(child))
                    return false;
            }
            return true;
        }
    }
}
