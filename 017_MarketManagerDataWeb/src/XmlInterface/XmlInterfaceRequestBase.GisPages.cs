/*
 * Requests one page by page number through an "MSC_GisPages" block and exposes the returned text
 * item as Html. Html stays null until a matching response carries a non-empty item.
 */
using GeneratedByXsd = MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class GisPagesParameters : RequestParametersBase
  {
    private string pageNumber;
    private string htmlRequest = null;

    /// <summary>
    /// The page number is not checked, so null or empty values go straight into the request
    /// parameter.
    /// </summary>
    public GisPagesParameters(string id, string pageNumber)
      : base(id)
    {
      Id = id;
      this.pageNumber = pageNumber;
    }

    internal GeneratedByXsd.MSC_GisPages Result
    {
      get
      {
        return responseBlock as GeneratedByXsd.MSC_GisPages;
      }
    }

    internal override GeneratedByXsd.BlockType ResponseBlock
    {
      get { return base.ResponseBlock; }
      set
      {
        base.ResponseBlock = value;
        GeneratedByXsd.MSC_GisPages result = this.Result;
        if (result != null)
        {
          // An empty string counts as missing, so Html stays null rather than becoming empty.
          if (result.Item != null && result.Item.Length > 0)
          {
            this.htmlRequest = result.Item;
          }
        }
      }
    }

    public string Html
    {
      get
      {
        return this.htmlRequest;
      }
    }

    protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
    {
      GeneratedByXsd.RequestedBlockType r = new GeneratedByXsd.RequestedBlockType();
      r.key = "MSC_GisPages";
      r.id = this.Id;

      r.parameter = new GeneratedByXsd.RequestedBlockTypeParameter[]
      {
        new GeneratedByXsd.RequestedBlockTypeParameter("pagenumber", pageNumber)
      };
      // Stored before registration, because the owner serializes every block once the last one
      // registers.
      this.requestedBlock = r;

      // Da für Instrument-Requests evt. noch ein Instrument-Request vorgeschaltet werden muss, wird die Registrierung (und damit der Request) in die Unterklasse hochgeschoben.
      xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
    }

  }

}
