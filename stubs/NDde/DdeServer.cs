// Stand-in for NDde's DDE server (not served): the members 013's DdeGateway calls, written from
// its callers. There is no DDE under Mono: Register records the service, no client ever connects,
// so no conversation is served and an advise reaches nobody.
using System;
using NDde.Advanced;

namespace NDde.Server
{
    public abstract class DdeServer : IDisposable
    {
        private readonly string service;
        private readonly DdeContext context;

        protected DdeServer(string service, DdeContext context)
        {
            this.service = service;
            this.context = context;
        }

        public string Service { get { return service; } }

        public bool IsRegistered { get; private set; }

        public virtual void Register()
        {
            IsRegistered = true;
        }

        public virtual void Unregister()
        {
            IsRegistered = false;
        }

        /// <summary>Ends every conversation; there are none without DDE.</summary>
        public virtual void Disconnect()
        {
        }

        /// <summary>Tells every client advised on topic and item that it changed: none without DDE.</summary>
        public virtual void Advise(string topic, string item)
        {
            AdviseWithoutInvoke(topic, item);
        }

        protected void AdviseWithoutInvoke(string topic, string item)
        {
        }

        protected virtual RequestResult OnRequest(DdeConversation conversation, string item, int format)
        {
            return RequestResult.NotProcessed;
        }

        protected virtual byte[] OnAdvise(string topic, string item, int format)
        {
            return null;
        }

        protected virtual bool OnStartAdvise(DdeConversation conversation, string item, int format)
        {
            return false;
        }

        protected virtual void OnStopAdvise(DdeConversation conversation, string item)
        {
        }

        public void Dispose()
        {
            Unregister();
        }
    }
}
