namespace MarketManager.Data.MasterData
{
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Ent_ByLoginCompletedEventHandler(object sender, Ent_ByLoginCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Ent_ByRZIDBKEndUserIdCompletedEventHandler(object sender, Ent_ByRZIDBKEndUserIdCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Ent_ByUGenoIdCompletedEventHandler(object sender, Ent_ByUGenoIdCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Ent_ByUpdateCompletedEventHandler(object sender, Ent_ByUpdateCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Ent_ByGalsatoIdCompletedEventHandler(object sender, Ent_ByGalsatoIdCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Ent_ByGalsatoId_NOAPPCompletedEventHandler(object sender, Ent_ByGalsatoId_NOAPPCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void MSCConnectedWith_ByGalsatoIdCompletedEventHandler(object sender, MSCConnectedWith_ByGalsatoIdCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void SelectorDefinitionsCompletedEventHandler(object sender, SelectorDefinitionsCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void TerminalParameter_ByGalsatoIdCompletedEventHandler(object sender, TerminalParameter_ByGalsatoIdCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Terminals_ActiveCompletedEventHandler(object sender, Terminals_ActiveCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Terminals_ByUpdateCompletedEventHandler(object sender, Terminals_ByUpdateCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void Terminals_ByUpdate_NOAPPCompletedEventHandler(object sender, Terminals_ByUpdate_NOAPPCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void galsatoUserStamm_ActiveCompletedEventHandler(object sender, galsatoUserStamm_ActiveCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void galsatoUserStamm_ByLoginCompletedEventHandler(object sender, galsatoUserStamm_ByLoginCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void galsatoUserStamm_ByLoginPasswordCompletedEventHandler(object sender, galsatoUserStamm_ByLoginPasswordCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void galsatoUserStamm_ByRZIDBKEndUserIdCompletedEventHandler(object sender, galsatoUserStamm_ByRZIDBKEndUserIdCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void galsatoUserStamm_ByGalsatoIdCompletedEventHandler(object sender, galsatoUserStamm_ByGalsatoIdCompletedEventArgs e);
}
