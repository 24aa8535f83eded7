/*
 * Intercepts print-preview commands: the interface overload casts the control to PrintControl and
 * forwards to the typed overload. Only the ExportGraphic command is marked handled, and it opens
 * ExportToGraphicForm modally over the control's printing system.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;

namespace MarketManager.Ui.Reporting
{
	class ExportGraphicCommandHandler : ICommandHandler
	{
		#region ICommandHandler Members

		public bool CanHandleCommand(PrintingSystemCommand command, IPrintControl printControl)
		{
			// Claims every command. The filtering happens in HandleCommand, which leaves handled
			// untouched for anything but ExportGraphic.
			return true;
		}

		public void HandleCommand(PrintingSystemCommand command, object[] args, IPrintControl printControl, ref bool handled)
		{
			// The cast throws InvalidCastException if the control is not a PrintControl.
			HandleCommand(command, args, (DevExpress.XtraPrinting.Control.PrintControl)printControl, ref handled);
		}
		#endregion

		#region ICommandHandler Members


		public void HandleCommand(PrintingSystemCommand command, object[] args, PrintControl printControl, ref bool handled)
		{
			if (command == PrintingSystemCommand.ExportGraphic)
			{
				handled = true;
				var f = new ExportToGraphicForm(printControl.PrintingSystem);
				f.ShowDialog();
			}
		}
		#endregion
	}
}
