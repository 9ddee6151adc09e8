/*
 * Code-behind with no logic beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace ObroTia.Pages.Tronco
{
    public partial class PEnviarProgramacoesTronco : UserControl
    {
        public PEnviarProgramacoesTronco()
        {
            InitializeComponent();
        }
    }
}
