/*
 * A Dictionary from string to InstrumentUsageCount, adding nothing to the base Dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MarketManager.Ui.Addin.Data
{
  [ComVisible(false)]
  [ClassInterface(ClassInterfaceType.None)]
  public class InstrumentUsageList : Dictionary<string, InstrumentUsageCount>
  {
  }
}
