// Mono runs WCF operations off the request's thread, where MapPath answers null: this gives each a context.
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Web;
using System.Web.Hosting;

namespace Service
{
    public class HostFactory : ServiceHostFactory, ICallContextInitializer
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            ServiceHost host = new ServiceHost(typeof(ServiceManager), baseAddresses);
            // Runs once the host has opened, when its channel dispatchers exist, and attaches this
            // same object to every operation of every endpoint so that BeforeInvoke and
            // AfterInvoke bracket each service call.
            host.Opened += (sender, e) =>
            {
                foreach (ChannelDispatcher channel in host.ChannelDispatchers)
                    foreach (EndpointDispatcher endpoint in channel.Endpoints)
                        foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                            operation.CallContextInitializers.Add(this);
            };
            return host;
        }

        public object BeforeInvoke(InstanceContext instanceContext, IClientChannel channel, Message message)
        {
            // Builds a bare context with empty page and query strings and a writer that discards
            // all output, and sets it as HttpContext.Current for the thread running the call.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
            // No correlation state is needed, so AfterInvoke receives null.
            return null;
        }

        public void AfterInvoke(object correlationState)
        {
            // Clears the context made for this call so that it does not stay on the thread
            // afterwards.
            HttpContext.Current = null;
        }
    }
}
