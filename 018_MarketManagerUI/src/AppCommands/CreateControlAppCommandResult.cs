using System.Windows.Forms;


namespace MarketManager.Ui.AppCommands
{
    /// <summary>
    /// diese Klasse informiert darüber wie die Ausführung eines Befehls endete
    /// und was das Ergebnis der Ausführung war.
    /// </summary>
    public class CreateControlAppCommandResult : Core.AppCommands.IAppCommandResult
    {
        /// <summary>
        /// Set once in the constructor; the result is immutable after creation.
        /// </summary>
        private readonly bool succeeded;
        /// <summary>
        /// Also exposed through the Control property.
        /// </summary>
        public readonly Control control;

        public CreateControlAppCommandResult(bool succeeded, Control control)
        {
            this.succeeded = succeeded;
            this.control = control;
        }

        #region IAppCommandResult-Implementierung

        public Control Control
        {
            get
            {
                return this.control;
            }
        }

        public bool Succeeded
        {
            get
            {
                return this.succeeded;
            }
        }

        #endregion
    }
}
