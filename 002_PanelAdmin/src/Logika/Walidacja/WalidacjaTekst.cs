/*
 * A WPF validation rule that fails with a Polish message when the value's text is empty or only
 * whitespace, and passes otherwise.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace PanelAdmin.Logika.Walidacja
{
    public class WalidacjaTekst : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);
            // Text made only of spaces, tabs or newlines counts as empty.
            if (String.IsNullOrWhiteSpace(value.ToString()))
            {
                result = new ValidationResult(false, "Wartość nie może być pusta");
                return result;
            }
            return result;
        }
    }
}
