/*
 * Wraps a remote SOAP service as a typed asynchronous client whose operations place, query and
 * list orders, reference data and invoices. Constructors that take an EndpointConfiguration choose
 * a binding and, unless the caller supplies one, an address through the two private static
 * lookups; they then name the endpoint and pass it to the ConfigureEndpoint hook. Each operation
 * method forwards its arguments unchanged to the channel that ClientBase supplies and returns the
 * channel's task. OpenAsync lets callers open the connection ahead of the first call.
 */
namespace ServiceReference1 {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute(), 
     System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    public partial class WebServiceSoapClient : System.ServiceModel.ClientBase<ServiceReference1.WebServiceSoap>, ServiceReference1.WebServiceSoap {
        
        /// <summary>
        /// Implement this partial method to configure the service endpoint.
        /// </summary>
        /// <param name="serviceEndpoint">The endpoint to configure</param>
        /// <param name="clientCredentials">The client credentials</param>
        static partial void ConfigureEndpoint(System.ServiceModel.Description.ServiceEndpoint serviceEndpoint, System.ServiceModel.Description.ClientCredentials clientCredentials);
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceSoapClient"/> class.
        /// </summary>
        public WebServiceSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(WebServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), WebServiceSoapClient.GetEndpointAddress(endpointConfiguration)) {
            // Naming the endpoint after the enum value (for example "WebServiceSoap12") comes
            // before the hook runs, so an implementation of ConfigureEndpoint sees the final
            // binding, address and name and can still change them or set credentials.
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceSoapClient"/> class.
        /// </summary>
        public WebServiceSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(WebServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            // Only the address comes from the caller here; the binding is still picked from the
            // enum. An https address is needed for either configuration, because both bindings
            // secure the transport.
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceSoapClient"/> class.
        /// </summary>
        public WebServiceSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(WebServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            // Same as the string overload, but the caller builds the EndpointAddress, so identity
            // or headers set on it are kept.
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceSoapClient"/> class.
        /// </summary>
        public WebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Every operation except getTendersAsync takes db, user and pass as its first three
        /// arguments, so each request carries its own credentials rather than relying on a login
        /// step. The returned task is the channel's own, so faults and timeouts surface when it is
        /// awaited.
        /// </summary>
        public System.Threading.Tasks.Task<bool> insertOrderAccessAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno) {
            return base.Channel.insertOrderAccessAsync(db, user, pass, name, phone, city, address, refno);
        }
        
        public System.Threading.Tasks.Task<bool> insertOrderAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno) {
            return base.Channel.insertOrderAsync(db, user, pass, name, phone, city, address, refno);
        }
        
        /// <summary>
        /// Takes the eight arguments of insertOrderAsync plus five more delivery and customer
        /// fields, all forwarded in the same order.
        /// </summary>
        public System.Threading.Tasks.Task<bool> insertOrderGaash3Async(string db, string user, string pass, string name, string phone, string city, string address, string refno, string DeliveryType, string PackageType, string ZIPCode, string CustomerEmail, string StoreName) {
            return base.Channel.insertOrderGaash3Async(db, user, pass, name, phone, city, address, refno, DeliveryType, PackageType, ZIPCode, CustomerEmail, StoreName);
        }
        
        /// <summary>
        /// insertOrder2Async and insertOrderHFDAsync take identical parameter lists; only the
        /// remote operation they reach differs.
        /// </summary>
        public System.Threading.Tasks.Task<bool> insertOrder2Async(string db, string user, string pass, string name, string phone, string city, string address, string refno, string item, string refno2, string refno3, string note) {
            return base.Channel.insertOrder2Async(db, user, pass, name, phone, city, address, refno, item, refno2, refno3, note);
        }
        
        public System.Threading.Tasks.Task<bool> insertOrder3Async(string db, string user, string pass, string name, string phone, string city, string address, string refno, string item, string store, string unit) {
            return base.Channel.insertOrder3Async(db, user, pass, name, phone, city, address, refno, item, store, unit);
        }
        
        public System.Threading.Tasks.Task<bool> insertOrderHFDAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno, string item, string refno2, string refno3, string note) {
            return base.Channel.insertOrderHFDAsync(db, user, pass, name, phone, city, address, refno, item, refno2, refno3, note);
        }
        
        public System.Threading.Tasks.Task<bool> insertOrderMailLogAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno, string email, string note) {
            return base.Channel.insertOrderMailLogAsync(db, user, pass, name, phone, city, address, refno, email, note);
        }
        
        /// <summary>
        /// Unlike the insert methods, which report only a bool, this returns a structured result
        /// object built from the service's reply.
        /// </summary>
        public System.Threading.Tasks.Task<getOrdersHFDResponseGetOrdersHFDResult> getOrdersHFDAsync(string db, string user, string pass) {
            return base.Channel.getOrdersHFDAsync(db, user, pass);
        }
        
        /// <summary>
        /// The three status lookups share a signature and each returns a plain string keyed by
        /// refno; the calling code must interpret its content.
        /// </summary>
        public System.Threading.Tasks.Task<string> getOrderStatusAsync(string db, string user, string pass, string refno) {
            return base.Channel.getOrderStatusAsync(db, user, pass, refno);
        }
        
        public System.Threading.Tasks.Task<string> getOrderStatusMaillogAsync(string db, string user, string pass, string refno) {
            return base.Channel.getOrderStatusMaillogAsync(db, user, pass, refno);
        }
        
        public System.Threading.Tasks.Task<string> getOrderStatusDateTimeAsync(string db, string user, string pass, string refno) {
            return base.Channel.getOrderStatusDateTimeAsync(db, user, pass, refno);
        }
        
        public System.Threading.Tasks.Task<getOrderStatusHFDResponseGetOrderStatusHFDResult> getOrderStatusHFDAsync(string db, string user, string pass, string refno) {
            return base.Channel.getOrderStatusHFDAsync(db, user, pass, refno);
        }
        
        /// <summary>
        /// The get*Async list methods from here through getParametersAsync each return an array of
        /// one entity type for the given database.
        /// </summary>
        public System.Threading.Tasks.Task<Item[]> getItemsAsync(string db, string user, string pass) {
            return base.Channel.getItemsAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<Customer[]> getCustomersAsync(string db, string user, string pass) {
            return base.Channel.getCustomersAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<Lookups[]> getLookupsAsync(string db, string user, string pass) {
            return base.Channel.getLookupsAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<Category[]> getCategoriesAsync(string db, string user, string pass) {
            return base.Channel.getCategoriesAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<Branches[]> getBranchesAsync(string db, string user, string pass) {
            return base.Channel.getBranchesAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<ItemPrices[]> getItemPricesAsync(string db, string user, string pass) {
            return base.Channel.getItemPricesAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<User[]> getUsersAsync(string db, string user, string pass) {
            return base.Channel.getUsersAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<Unit[]> getUnitsAsync(string db, string user, string pass) {
            return base.Channel.getUnitsAsync(db, user, pass);
        }
        
        public System.Threading.Tasks.Task<Parameter[]> getParametersAsync(string db, string user, string pass) {
            return base.Channel.getParametersAsync(db, user, pass);
        }
        
        /// <summary>
        /// Sends an invoice as one SalesMaster header with its SalesDetail lines in a single
        /// request; the service reports the outcome as a bool.
        /// </summary>
        public System.Threading.Tasks.Task<bool> uploadInvoiceAsync(string db, string user, string pass, SalesMaster sm, SalesDetail[] sd) {
            return base.Channel.uploadInvoiceAsync(db, user, pass, sm, sd);
        }
        
        /// <summary>
        /// Unlike uploadInvoiceAsync, the invoice travels as one insertInvoiceDT object and the
        /// reply is a string.
        /// </summary>
        public System.Threading.Tasks.Task<string> insertInvoiceAsync(string db, string user, string pass, insertInvoiceDT dt) {
            return base.Channel.insertInvoiceAsync(db, user, pass, dt);
        }
        
        /// <summary>
        /// The only operation without db, user and pass; it is selected by a date alone.
        /// </summary>
        public System.Threading.Tasks.Task<Tender[]> getTendersAsync(System.DateTime d) {
            return base.Channel.getTendersAsync(d);
        }
        
        /// <summary>
        /// BeginOpen and EndOpen are reached through an ICommunicationObject cast, and
        /// Task.Factory.FromAsync adapts that Begin/End pair into an awaitable Task. Without
        /// calling this, the channel is opened on the first operation instead.
        /// </summary>
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        /// <summary>
        /// Static because it runs inside the base constructor call, before the instance exists.
        /// Each enum value builds a new binding object, so clients never share one.
        /// </summary>
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WebServiceSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                // For buffered transfers WCF requires MaxBufferSize to equal
                // MaxReceivedMessageSize; both are int.MaxValue (2147483647), so large replies
                // such as full item lists are accepted.
                result.MaxBufferSize = int.MaxValue;
                // Max quotas lift the XML reader limits on string length, array length and depth,
                // which would otherwise reject large arrays in replies.
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                // Transport mode makes this binding use HTTPS, matching the https address returned
                // by GetEndpointAddress.
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            // This branch builds SOAP 1.2 by hand: text encoding first, then the transport,
            // because a custom binding needs the transport element last.
            if ((endpointConfiguration == EndpointConfiguration.WebServiceSoap12)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                // AddressingVersion.None keeps WS-Addressing headers out of the envelope, so it
                // carries the same bare body shape as the SOAP 1.1 binding.
                textBindingElement.MessageVersion = System.ServiceModel.Channels.MessageVersion.CreateVersion(System.ServiceModel.EnvelopeVersion.Soap12, System.ServiceModel.Channels.AddressingVersion.None);
                result.Elements.Add(textBindingElement);
                // Choosing the HTTPS transport element secures this stack just as Transport mode
                // does for the basic binding, and the size limits below mirror those above.
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.AllowCookies = true;
                httpsBindingElement.MaxBufferSize = int.MaxValue;
                httpsBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            // Reached only for an enum value outside the declared members, such as
            // (EndpointConfiguration)5, which yields "Could not find endpoint with name '5'."
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        /// <summary>
        /// Both configurations resolve to the same service address; they differ only in the SOAP
        /// envelope version set by GetBindingForEndpoint.
        /// </summary>
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WebServiceSoap)) {
                return new System.ServiceModel.EndpointAddress("https://api.delivery-service.example/webservice.asmx");
            }
            if ((endpointConfiguration == EndpointConfiguration.WebServiceSoap12)) {
                return new System.ServiceModel.EndpointAddress("https://api.delivery-service.example/webservice.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        /// <summary>
        /// Each member selects a binding and a default address, and its name becomes the endpoint
        /// name, so renaming a member changes Endpoint.Name.
        /// </summary>
        public enum EndpointConfiguration {
            
            WebServiceSoap,
            
            WebServiceSoap12,
        }
    }
}
