// Part of the DevExpress stand-in: the reporting tests read the text a laid-out page holds.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MarketManager.Tests")]
