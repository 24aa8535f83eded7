/*
 * Holds a key and node type, both fixed by the only constructor, plus two flags callers can change
 * later: validity and whether an index has been loaded.
 */
using MarketManager.BaseTypes;

namespace BRANODOR.Navigator
{
	public class StructureTreeTag
	{

		private string galsatoKey = "";
		private StructureTreeNodeType nodeType = StructureTreeNodeType.Undefined;
		/// <summary>
		/// Starts true; only code in this assembly or subclasses can change it.
		/// </summary>
		private bool valid = true;
		/// <summary>
		/// Stays false until a caller sets IsIndexLoaded.
		/// </summary>
		private bool isIndexLoaded = false;

		public StructureTreeTag(string galsatoKey, StructureTreeNodeType nodeType)
		{
			this.galsatoKey = galsatoKey;
			this.nodeType = nodeType;
		}

		public string GALSATOKey
		{
			get { return galsatoKey; }
		}

		public bool IsIndexLoaded
		{
			get { return isIndexLoaded; }
			set { isIndexLoaded = value; }
		}

		protected internal bool Valid
		{
			get { return valid; }
			set { valid = value; }
		}

		public StructureTreeNodeType NodeType
		{
			get { return nodeType; }
		}

	}
}
