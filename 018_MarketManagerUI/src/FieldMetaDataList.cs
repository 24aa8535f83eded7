/*
 * Gives a named list type for FieldMetaData items, adding nothing to the generic List beyond a
 * parameterless constructor.
 */
using MarketManager.Data.Fields;


namespace MarketManager.Ui
{
    //--------------------------------------------------------------
    /// <summary>
    /// Contains a list of FieldMetaData
    /// </summary>
    //--------------------------------------------------------------
    public class FieldMetaDataList : System.Collections.Generic.List<FieldMetaData>
	{
		public FieldMetaDataList()
		{
		}
	}
}
