using System;
using GALSATO.MarketServer.Core;

namespace MarketManager.Data.ReutersDataService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services",
        "4.6.1586.0")]
    public delegate void SearchRequestCompletedEventHandler(Object sender,
        SearchRequestCompletedEventArgs e);

}
