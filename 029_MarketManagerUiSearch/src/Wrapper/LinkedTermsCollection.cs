using System.Collections.Generic;

namespace MarketManager.Ui.Search.Wrapper {
    /// <summary>
    /// Represents a List of Linked Terms, which holds MarketManager.Ui.Search.Wrapper.LinkedTerms.
    /// </summary>
    [System.Serializable()]
    public class LinkedTermsCollection: List<LinkedTerms> {
    }
}
