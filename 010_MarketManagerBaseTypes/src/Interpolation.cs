namespace MarketManager.BaseTypes
{
    using MarketManager.Core;
    using System;

    using System.Windows.Forms;

    // <summary>
    /// Interpolation liegt vor, wenn innerhalb einer Zeitreihe fehlente Werte durch
    /// lineare Interpolation aufgefüllt werden.Als Methode der Interpolation bietet
    /// sich die lineare an.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Siehe auch http://de.wikipedia.org/wiki/Interpolation:
    /// </para>
    /// <para>
    /// Die Interpolation ist ein mathematischen Näherungsverfahren, das in
    /// spezieller Form auch zur Datenkompression benutzt werden kann. Auf der Basis
    /// einzelner, über Abtastung oder Rasterung gewonnener Punkte wird versucht,
    /// eine Kurve zu erstellen. Das heisst, es soll eine Funktion bestimmt werden,
    /// die eine stetige Kurve durch einige gegebene Punkte beschreibt.
    /// </para>
    /// </remarks>
    public partial class Interpolation
    {
        /// <summary>
        /// Held per instance, so each Interpolation object keeps its own selection. -1 means nothing
        /// is selected, and any getter that indexes
        /// with it throws IndexOutOfRangeException.
        /// </summary>
        private int aktuell = -1;                                    // Hier muss der Wert im Setup für jedes
        // Interpolationsgebiet einzeln beschrieben sein.
        private string[] interArray = { "none", "linear" };
        // Interpolationsarray ("Bezeichnung in Datenbank","Anzeigebezeichnung")
        private string[] interArraySprache = { "none", "linear" };
        /// <summary>
        /// Returned whenever no value can be computed.
        /// </summary>
        private double defaultWert = Double.NaN;

        #region Konstruktor
        /// <summary>
        /// Konstruktor, der Objekt Interpolation deklariert und den Attributen die Initialisierungswerte
        /// zuweist.
        /// </summary>
        public Interpolation()
        {

        }
        #endregion

        #region Methoden

        #region public methoden
        /// <summary>
        /// Tauscht den zuweisungsstring mit dem korrekten Wert im Interpolationsarray aus und setzt 
        /// die aktuelle den aktuellen Landeswert in Deutsch
        /// </summary>
        /// <param name="eingabeInterpolation">String, der aktuelle Eingabeinterpolation beinhaltet</param> 
        public void setInterpolation(string eingabeInterpolation)
        {
            // Refills the display names on every call. aktuell is not reset first, so an unknown
            // input leads to the warning only while no valid value has been chosen before.
            for (int i = 0; i < interArray.Length; i++)
            {
                interArraySprache[i] = AppUtils.Translations[interArray[i]];

                // Equals compares case-sensitively, so "Linear" does not match "linear".
                if (interArray[i].Equals(eingabeInterpolation))
                {
                    aktuell = i;
                }
            }

            if (aktuell == -1)
            {
                MarketManager.Ui.Look.Controls.ThemeMessageBox.ShowWarning(MarketManager.Ui.MainUi.Instance.ApplicationForm,
                               AppUtils.Translations["BASETYPES.INTERPOLATION_Falscher Parameter für Interpolation"] +
                               eingabeInterpolation +
                               AppUtils.Translations["BASETYPES.INTERPOLATION_Die Anwendung wird nicht richtig funktionieren"]);
            }
        }

        /// <summary>
        /// Gibt den Wert des Interpolationarrays am Index zurück
        /// </summary>
        /// <param name="index">Eingabeindex (z. B. aus ComboBoxenüberpüfung)</param>
        /// <returns>string, der Wert aus dem Beschreibungsarray</returns>
        public string InterpolierungsArrayFest(int index)
        {
            // Throws IndexOutOfRangeException outside 0 to Length - 1.
            return interArray[index];
        }

        /// <summary>
        /// Gibt den übersetzten Wert des Interpolationarrays am Index zurück
        /// </summary>
        /// <param name="index">Eingabeindex (z. B. aus ComboBoxenüberpüfung)</param>
        /// <returns>string, der Wert aus dem Beschreibungsarray</returns>
        public string InterpolierungsArraySprache(int index)
        {
            return interArraySprache[index];
        }
        #endregion
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Gibt den String an der aktuell gewählten Stelle ohne Zusätze zurück. 
        /// </summary>
        public string InterpolierungsWertAktuellFest
        {
            get
            {
                return interArray[aktuell];
            }
            set
            {
                // An unknown value leaves aktuell unchanged.
                for (int i = 0; i < interArray.Length; i++)
                {
                    if (interArray[i].Equals(value))
                        aktuell = i;
                }
            }
        }

        /// <summary>
        /// Gibt den Wert an der aktuell gewünschten Stelle des interArray zurück. 
        /// </summary>
        public string InterpolierungsWertAktuellSprache
        {
            get
            {
                return interArraySprache[aktuell];
            }
        }

        /// <summary>
        /// Gibt den Index in int des interArray zurück. 
        /// </summary>
        public int AktuellInt
        {
            get
            {
                return aktuell;
            }
            set
            {
                // Stored without a range check, so a value outside the array makes the getters
                // above throw.
                aktuell = value;
            }
        }

        /// <summary>
        /// Gibt die Länge des interArray zurück. 
        /// </summary>
        public int Length
        {
            get
            {
                return interArray.Length;
            }
        }
        #endregion


        /// <summary>
        /// Zwei Array von tagArray-Länge für die Excelberechnungen.
        /// Damit die Interpolation funktionniert, muss ein int-Tag-Array übergeben werden, wo für jedes
        /// Element des doubleArrays der Eintrag des Tagesdatums (als Julianisches Datum für die parallele
        /// Element des doubleArrays) speichert. Der aktuelle Tag, wo du den Wert berechnen willst, ist auch
        /// int.
        /// </summary>
        /// <param name="doubleArray">Das double-Array, dass den interpolierten wert im tag als return liefert</param>
        /// <param name="tagArray">Int-Array, das die Tage beinhaltet; wird zur Linealinterpolation verwendet</param>
        /// <param name="tag">Tag, der interpoliert werden soll</param>
        /// <returns>double: der Zwischenwert mit der gewählten Interpolationsart</returns>
        public double Interpolierung2_berechnen(double[] doubleArray, int[] tagArray, int tag, int Anfang, int Ende)
        {
            // Anfang and Ende are where the search starts to the left and right of tag. Both must
            // be valid indices into doubleArray, or the search throws.
            double zwischenWert = this.defaultWert;

            // An unselected (-1) or unknown choice falls to default and gives NaN.
            switch (aktuell)
            {
                case (int)Interpolation.InterpolationsArt.None:
                    break;
                case (int)Interpolation.InterpolationsArt.Linear:
                    // Werte_finden moves these copies of Anfang and Ende to the nearest usable
                    // values. The caller's variables stay unchanged.
                    if (Werte_finden(doubleArray, ref Anfang, ref Ende))
                    {
                        zwischenWert = this.LinealInterWert_berechnen(doubleArray, tagArray, tag, Anfang, Ende);
                    }
                    break;
                default:
                    return this.defaultWert;
            }

            return zwischenWert;
        }

        #region privatefunctions

        /// <summary>
        /// Finds two known points around a gap. A value counts as known only when it is neither NaN
        /// nor 0, so a real zero is treated as missing. The search includes the start positions
        /// themselves, and returns false when fewer than two known values are found. Example: [NaN,
        /// 5, 0, 0, 9] with Anfang 2 and Ende 3 ends with Anfang 1 and Ende 4.
        /// </summary>
        private bool Werte_finden(double[] doubleArray, ref int Anfang, ref int Ende)
        {
            //	1. durch Anfang nach links schreiten bis kein Null Wert
            for (; Anfang >= 0; Anfang--)
            {
                if (!double.IsNaN(doubleArray[Anfang]))
                    if (doubleArray[Anfang] != 0)
                        break;
            }

            //	2. durch Ende nach rechts schreiten bis kein Null Wert
            for (; Ende < doubleArray.Length; Ende++)
            {
                if (!double.IsNaN(doubleArray[Ende]))
                    if (doubleArray[Ende] != 0)
                        break;
            }

            //	3. wenn Ende = 0 und a + length kommen ist nichts zu interpolieren
            if (Anfang < 0 && Ende >= doubleArray.Length)
            {
                return false;
            }
            else
            {
                //	4. wenn Anfang = 0 ist und nicht Ende + length dann von Ende starten und einen weiteren null Wert suchen
                if (Anfang < 0 && Ende < doubleArray.Length - 1)
                {
                    // With nothing known to the left, the first two known values to the right are
                    // used, so the result is extrapolated. Example: [0, 0, 4, 6] starting from 1
                    // and 1 gives Anfang 2 and Ende 3.
                    Anfang = Ende;
                    Ende++;
                    for (; Ende < doubleArray.Length; Ende++)
                        if (!double.IsNaN(doubleArray[Ende]))
                            if (doubleArray[Ende] != 0)
                                break;

                    if (Ende >= doubleArray.Length)
                        return false;
                }

                //	5. wenn Ende auf length ist + 1 setzen und einen rückwärts Null Wert suchen
                if (Anfang > 0 && Ende >= doubleArray.Length)
                {
                    // Mirror case: the last two known values to the left are used for
                    // extrapolation.
                    Ende = Anfang;
                    Anfang--;
                    for (; Anfang >= 0; Anfang--)
                        if (!double.IsNaN(doubleArray[Anfang]))
                            if (doubleArray[Anfang] != 0)
                                break;

                    if (Anfang < 0)
                        return false;

                }
                return true;
            }
        }

        private double LinealInterWert_berechnen(double[] doubleArray, int[] tagArray, int tag, int Anfang, int Ende)
        {

            // Werte_finden can return true with Anfang at -1 (for example when the only known
            // value is the last element) or with Ende at Length (when it is the first). This check
            // turns both into NaN.
            if (Anfang >= 0 && Ende < doubleArray.Length)
            {
                //tagArray ist die Dateneinschub aus alle Handelstargen zwischen 2 bekannte Werten.
                if (tagArray[Ende] != tagArray[Anfang])
                {
                    // Example: 10 on day 100 and 16 on day 103 give 6 / 3 * 1 + 10 = 12 for day
                    // 101. The double numerator keeps the division in floating point, and equal
                    // days are rejected above so it never divides by zero.
                    return (doubleArray[Ende] - doubleArray[Anfang]) / (tagArray[Ende] - tagArray[Anfang]) * (tag - tagArray[Anfang]) + doubleArray[Anfang];
                }
                else
                {
                    return this.defaultWert;
                }
            }
            else
                return this.defaultWert;
        }


        /// <summary>
        /// Lineare Interpolation 
        /// T für Tag : aktueller Tag
        /// D für Double: Wert, der interpoliert werden soll.
        /// a und b sind sowohl Wert, als auch Tag der Nachbarnparameter für die Berechnung
        /// Formel für den interpolierer Wert = (b - a) / (TagEnde - TagAnfang) * (aktuellerTag - TagAnfang) + a;
        /// </summary>
        /// <param name="wertAnfang">Wert des Anfangparameters</param>
        /// <param name="wertEnde">Wert des Endparameters</param>
        /// <param name="tagAnfang">Datum in Julianische Darstellung des Anfangwerts</param>
        /// <param name="tagEnde">Datum in Julianische Darstellung des Endwerts</param>
        /// <returns>double: der Zwischenwert mit der gewählten Interpolationsart</returns>
        public double Wert_interpolieren(double wertAnfang, double wertEnde, int tagAnfang, int tagEnde, int tag)
        {
            switch (aktuell)
            {
                case (int)Interpolation.InterpolationsArt.None:
                    break;
                case (int)Interpolation.InterpolationsArt.Linear:
                    // Requires distinct days, tagEnde and tag above 0, and tagAnfang not negative.
                    // Anything else yields NaN. Example: 10 on day 0 and 20 on day 10 give 15 for
                    // day 5.
                    if (tagEnde - tagAnfang != 0 && tagEnde > 0 && tagAnfang >= 0 && tag > 0)
                    {
                        return (wertEnde - wertAnfang) / (tagEnde - tagAnfang) * (tag - tagAnfang) + wertAnfang;
                    }
                    break;
            }
            // Reached for None, for an unselected or unknown choice, and for rejected days.
            return Double.NaN;
        }

        #endregion
    }
}
