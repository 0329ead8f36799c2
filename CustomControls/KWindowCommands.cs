/*
 * Declares three routed commands owned by KWindowCommands, for minimizing or maximizing a window
 * and showing office-button options. Declaring them only names them; any effect comes from
 * whatever command bindings handle them.
 */
using System.Windows;

using System.Windows.Controls;



using System.Windows.Input;







namespace CustomControls

{
	public class KWindowCommands

	{

        public static readonly ICommand MinimizeWindow = new RoutedCommand("MinimizeWindowCommand", typeof(KWindowCommands));

        public static readonly ICommand MaximizeWindow = new RoutedCommand("MaximizeWindowCommand", typeof(KWindowCommands));

        public static readonly ICommand DisplayOfficeButtonOptions = new RoutedCommand("DisplayOfficeButtonOptions", typeof(KWindowCommands));

	}

}
