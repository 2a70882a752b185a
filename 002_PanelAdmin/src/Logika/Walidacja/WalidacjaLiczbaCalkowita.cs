/*
 * A WPF validation rule that accepts text parsing as a 32-bit integer. When neither bound is -1,
 * the number must also lie within MinWartosc..MaxWartosc, and a failure returns a Polish message.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace PanelAdmin.Logika.Walidacja
{
    public class WalidacjaLiczbaCalkowita : ValidationRule
    {
        int fMaxWartosc;
        int fMinWartosc;

        public int MaxWartosc
        {
            get { return fMaxWartosc; }
            set { fMaxWartosc = value; }
        }

        public int MinWartosc
        {
            get { return fMinWartosc; }
            set { fMinWartosc = value; }
        }


        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);
            int liczba;
            // Parses with the current culture's default integer style, so "12.5" or a value beyond
            // the Int32 range fails here.
            if (!Int32.TryParse(value.ToString(), out liczba))
            {
                result = new ValidationResult(false, "Wprowadzona wartość nie jest liczbą");
                return result;
            }
            // A -1 in either bound turns range checking off. Both bounds default to 0, so a rule
            // with no bounds set accepts only 0.
            if ((fMinWartosc != -1) && (fMaxWartosc != -1))
            {
                if (liczba < MinWartosc) result = new ValidationResult(false, "Minimalna wartość: " + MinWartosc.ToString());
                if (liczba > MaxWartosc) result = new ValidationResult(false, "Maksymalna wartość: " + MaxWartosc.ToString());
            }
            return result;
        }
    }
}
