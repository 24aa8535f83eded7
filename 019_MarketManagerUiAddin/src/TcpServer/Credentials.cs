/*
 * Holds an ID and password pair and compares two pairs by value, field by field, using ordinal
 * string equality.
 */
namespace MarketManager.Ui.Addin.TcpServer
{
    public class Credentials
    {
        public string GalsatoId { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Returns false for null or any other type; otherwise both GalsatoId and Password must
        /// match exactly, case included.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Credentials)) return false;
            Credentials currentCred = obj as Credentials;

            if (currentCred.GalsatoId != this.GalsatoId) return false;
            if (currentCred.Password != this.Password) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
