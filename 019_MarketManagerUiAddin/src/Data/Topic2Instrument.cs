/*
 * Maps each integer topic id to its RTDData, adding nothing to Dictionary.
 */
namespace MarketManager.Ui.Addin.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[ComVisible(false)]
[ClassInterface(ClassInterfaceType.None)]
public class Topic2Instrument : Dictionary<int, RTDData>
{
}
