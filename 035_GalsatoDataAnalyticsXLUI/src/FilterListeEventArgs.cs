/*
 * Carries a list of IBasicListDataRow rows as event data, set in the constructor and readable or
 * replaceable through FilteredListe.
 */
using System;
using System.Collections.Generic;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

public class FilterListeEventArgs : EventArgs
{
    #region fields

    private List<IBasicListDataRow> filteredListe;

    #endregion

    #region ctors

    public FilterListeEventArgs(List<IBasicListDataRow> filteredListe)
    {
        // Stores the reference as given, without copying, so sender and handlers share one list;
        // null is accepted.
        this.FilteredListe = filteredListe;
    }

    #endregion

    #region properties

    public List<IBasicListDataRow> FilteredListe
    {
        get { return filteredListe; }
        set
        {
            filteredListe = value;
        }
    }

    #endregion
}
