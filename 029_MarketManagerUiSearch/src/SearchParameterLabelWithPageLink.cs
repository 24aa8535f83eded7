/*
 * Defines a search parameter of the label-with-page-link input type that carries no value. It
 * yields no terms, ignores any terms it is given and shows empty text, and its value type always
 * reports itself as empty.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using System.Collections.ObjectModel;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search
{
  class SearchParameterLabelWithPageLink : SearchParameterBase<SearchParameterValueEmpty>
  {
    #region Konstruktor

    public SearchParameterLabelWithPageLink(string id, string name, string field, MetadataConsumer searchType)
      : base(id, name, field, SearchParameterInputType.LabelWithPageLink,searchType)
    {
    }

    #endregion

    #region Implementations

    public override ReadOnlyCollection<LinkedTerms> GetTerm()
    {
      return null;
    }

    public override void SetTerm(LinkedTerms terms)
    {
      return;
    }

    public override string ShowText()
    {
      return "";
    }

    public override SearchParameterBase Clone()
    {
      // Only id, name, field and search type are copied, since this parameter holds no term state.
      return new SearchParameterLabelWithPageLink(Id, Name, Field, SearchType);
    }

    #endregion
  }

  class SearchParameterValueEmpty : SearchParameterValue
  {
    #region Overrides

    /// <summary>
    /// Always true, so this value never counts as filled in.
    /// </summary>
    public override bool IsEmpty
    {
      get { return true; }
    }

    #endregion
  }
}
