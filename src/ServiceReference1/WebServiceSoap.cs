namespace ServiceReference1 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.WebServiceSoap")]
    public interface WebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertOrderAccess", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> insertOrderAccessAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertOrder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> insertOrderAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertOrderGaash3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> insertOrderGaash3Async(string db, string user, string pass, string name, string phone, string city, string address, string refno, string DeliveryType, string PackageType, string ZIPCode, string CustomerEmail, string StoreName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertOrder2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> insertOrder2Async(string db, string user, string pass, string name, string phone, string city, string address, string refno, string item, string refno2, string refno3, string note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertOrder3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> insertOrder3Async(string db, string user, string pass, string name, string phone, string city, string address, string refno, string item, string store, string unit);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertOrderHFD", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> insertOrderHFDAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno, string item, string refno2, string refno3, string note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertOrderMailLog", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> insertOrderMailLogAsync(string db, string user, string pass, string name, string phone, string city, string address, string refno, string email, string note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getOrdersHFD", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<getOrdersHFDResponseGetOrdersHFDResult> getOrdersHFDAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getOrderStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> getOrderStatusAsync(string db, string user, string pass, string refno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getOrderStatusMaillog", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> getOrderStatusMaillogAsync(string db, string user, string pass, string refno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getOrderStatusDateTime", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> getOrderStatusDateTimeAsync(string db, string user, string pass, string refno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getOrderStatusHFD", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<getOrderStatusHFDResponseGetOrderStatusHFDResult> getOrderStatusHFDAsync(string db, string user, string pass, string refno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Item[]> getItemsAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getCustomers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Customer[]> getCustomersAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getLookups", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Lookups[]> getLookupsAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getCategories", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Category[]> getCategoriesAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getBranches", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Branches[]> getBranchesAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getItemPrices", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ItemPrices[]> getItemPricesAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getUsers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<User[]> getUsersAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getUnits", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Unit[]> getUnitsAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getParameters", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Parameter[]> getParametersAsync(string db, string user, string pass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/uploadInvoice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<bool> uploadInvoiceAsync(string db, string user, string pass, SalesMaster sm, SalesDetail[] sd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/insertInvoice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> insertInvoiceAsync(string db, string user, string pass, insertInvoiceDT dt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getTenders", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<Tender[]> getTendersAsync(System.DateTime d);
    }
}
