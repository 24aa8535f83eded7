using System;
using System.Text;

namespace MarketManager.Ui.Search.Wrapper
{
  //Klasse zum Erzeugen von Parametrisierten String-Queries 

  public class SearchQueryBuilder
  {
    /// <summary>
    /// Holds one LinkedTerms list per panel; only checked lists contribute to the query.
    /// </summary>
    LinkedTermsCollection linkedTermsCol = null;
    string joinOperator = "&&";

    public SearchQueryBuilder()
    {
      this.linkedTermsCol = new LinkedTermsCollection();
    }

    //Liste aller Terme 
    public LinkedTermsCollection Terms
    {
      get
      {
        return linkedTermsCol;
      }
    }

    public string Query
    {
      get
      {
        return (ToString());
      }
    }

    StringBuilder sb = null;

    #region Private methods
    //Gibt einen parametrisierten Query zurueck 
    public override string ToString()
    {
      // A fresh builder on every call, so reading Query twice yields the same string rather than
      // doubling it.
      sb = new StringBuilder();

      //Iterate through all lists 
      for (int i = 0; i < linkedTermsCol.Count; i++)
      {
        LinkedTerms currentTerms = linkedTermsCol[i];

        if (currentTerms != null)  // keine Terms vorhanden?
        {
          //Search for a checked term in the list 
          //That question is necessary because
          //all panels are kept in one expandableGridBag
          if (currentTerms.Checked)
          {
            //Check all terms in the list 
            if (currentTerms.MoveFirst())
            {
              // The first term is appended before the loop because MoveFirst already positions on
              // it; HasNext/MoveNext then cover the rest.
              append(currentTerms.Current);

              while (currentTerms.HasNext())
              {
                //Move to the next item 
                currentTerms.MoveNext();

                append(currentTerms.Current);
              }
            }
          }
        }
      }

      return (sb.ToString());
    }

    public void Clear()
    {
      this.linkedTermsCol.Clear();
    }

    //Anhaengen an den StringBuilder
    private void append(Term term)
    {
      if (term != null)
      {
        // Terms whose field is "unbekannt" or whose value is null or empty are skipped and only
        // logged, so they never produce an empty comparison.
        if (term.Field.Equals("unbekannt"))
        {
          Core.AppUtils.Logger.Info("QueryBuilder- unkekanntes Xml-Interface Field wird zur Parametrisierung nicht hinzugefügt");
          Core.AppUtils.Logger.Info("Die Parametrisierung :: " + term.ToString() + " wird daher ignoriert");
        }
        else if (string.IsNullOrEmpty(term.Value))
        {
          Core.AppUtils.Logger.Info("QueryBuilder- Term-value ist null oder Empty - der Term wird zur Parametrisierung nicht hinzugefügt");
          Core.AppUtils.Logger.Info("Die Parametrisierung :: " + term.ToString() + " wird daher ignoriert");
        }
        else
        {
          // The join operator goes only between terms: two terms give "a=='x'&&b=='y'", never a
          // leading "&&".
          if (sb.Length == 0)
            sb.Append(term.ToString());
          else
            sb.Append((string.Format("{0}{1}", joinOperator, term.ToString())));
        }
      }
    }

    #endregion
  }
}
