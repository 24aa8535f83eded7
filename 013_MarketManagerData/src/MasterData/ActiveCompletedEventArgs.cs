using System;
using System.Xml.Serialization;
using GALSATO.MarketServer.Core;

namespace MarketManager.Data.MasterData
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services",
        "4.6.1586.0")]
    public delegate void Ent_ActiveCompletedEventHandler(Object sender,
        Ent_ActiveCompletedEventArgs e);
}
