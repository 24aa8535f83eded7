/*
 * Builds the request for the raw-data directory under the key STK_ConvensysRawdata_Directory, with
 * keydata fixed to "false" and the reference date formatted with the inherited
 * dateTimeFormatString. ReferenceDate must be set before the block is created, or the default
 * DateTime.MinValue is sent. Result casts the response to DirectoryList, and OriginalXml returns
 * its symbol array, or null when the cast fails.
 */
using System;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class ConvensysParametersRawDataDirectory : RequestParametersBase
  {
    private DateTime referenceDate;
    string id;

    public ConvensysParametersRawDataDirectory(string id) : base(id)
    {
      this.id = id;
    }

    public DateTime ReferenceDate
    {
      get { return referenceDate; }
      set { referenceDate = value; }
    }

    public DirectoryList Result => responseBlock as DirectoryList;

    public String[] OriginalXml => Result?.symbol;

    protected override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
    {
      RequestedBlockType requestedBlock = new RequestedBlockType();
      requestedBlock.key = "STK_ConvensysRawdata_Directory";
      requestedBlock.id = this.Id;
      requestedBlock.parameter = new[] {
        new RequestedBlockTypeParameter("keydata", "false"),
        new RequestedBlockTypeParameter("referenceDate", referenceDate.ToString(dateTimeFormatString))
      };
      this.requestedBlock = requestedBlock;
      // Registration comes last, after the block has been stored in the field.
      xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
    }
  }
}
