/*
 * A Dictionary keyed by string whose values map int keys to RTDData; it adds nothing to
 * Dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MarketManager.Ui.Addin.Data
{
  [ComVisible(false)]
  [ClassInterface(ClassInterfaceType.None)]
  public class Instrument2Topic : Dictionary<string,
        Dictionary<int, RTDData>>
  {

  }
}
