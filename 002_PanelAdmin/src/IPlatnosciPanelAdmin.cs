using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Security.Cryptography.X509Certificates;

namespace PanelAdmin
{
}
