/*
 * A list type for alert execution items that adds no members of its own.
 */
using System.Collections.Generic;

namespace MarketManager.Data.Alert
{
    public class AlertExecutionItemList : List<AlertExecutionItem>
    {
    }
}
