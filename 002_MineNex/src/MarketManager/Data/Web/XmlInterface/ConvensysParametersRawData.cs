/*
 * Builds the request block that asks for one instrument's raw data under the block key
 * STK_ConvensysRawdata, and reads the answer back. CreateRequestedBlock fills in the key, the Id
 * and two parameters, stores the block in the inherited requestedBlock field and then calls the
 * base method. Result casts the response block, and OriginalXml returns its rawdata text, or null
 * when the cast fails.
 */
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class ConvensysParametersRawData : InstrumentRequestParametersBase
  {
    private const string BLOCKKEY = "STK_ConvensysRawdata";
    private const string KEY_SYMBOL = "symbol";
    private const string KEY_KEYDATA = "keydata";
    private bool figures;

    public ConvensysParametersRawData(string id, string instrument, bool figures) : base(id, instrument)
    {
      this.figures = figures;
    }

    public STK_ConvensysRawdata Result => responseBlock as STK_ConvensysRawdata;

    public string OriginalXml => Result?.rawdata;

    protected override void CreateRequestedBlock(string instrument, SecType secType)
    {
      RequestedBlockType requestedBlock = new RequestedBlockType();
      requestedBlock.key = BLOCKKEY;
      requestedBlock.id = Id;

      var parameters = new List<RequestedBlockTypeParameter>();
      parameters.Add(new RequestedBlockTypeParameter(KEY_SYMBOL, instrument));
      // The flag is written as the lowercase literals "true" and "false", whereas bool.ToString
      // would give "True" or "False".
      parameters.Add(new RequestedBlockTypeParameter(KEY_KEYDATA, this.figures == true ? "true" : "false"));
      requestedBlock.parameter = parameters.ToArray();

      this.requestedBlock = requestedBlock;

      // The block is assigned before this call so that it is already in place when the base method
      // runs.
      base.CreateRequestedBlock(instrument, secType);
    }
  }
}
