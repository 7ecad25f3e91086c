namespace EM.Client.WcfServiceReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceClient : System.ServiceModel.ClientBase<EM.Client.WcfServiceReference.IService>, EM.Client.WcfServiceReference.IService {
        
        public ServiceClient() : 
                base(new System.ServiceModel.BasicHttpBinding() { MaxReceivedMessageSize = int.MaxValue, ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max }, new System.ServiceModel.EndpointAddress(new EM.Client.SysConfig().GetElement("service"))) {
        }
        
        public ServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetData(int value) {
            return base.Channel.GetData(value);
        }
        
        public EM.Client.WcfServiceReference.CompositeType GetDataUsingDataContract(EM.Client.WcfServiceReference.CompositeType composite) {
            return base.Channel.GetDataUsingDataContract(composite);
        }
        
        public System.Data.DataSet GetDataSet(string tableName, string where) {
            return base.Channel.GetDataSet(tableName, where);
        }
        
        public void TransData(System.Data.DataSet ds, string tableName) {
            base.Channel.TransData(ds, tableName);
        }
        
        public byte[] GetADPic(string fileName) {
            return base.Channel.GetADPic(fileName);
        }
        
        public System.IO.FileStream GetFileStream(string fileName) {
            return base.Channel.GetFileStream(fileName);
        }
        
        public System.IO.MemoryStream GetMemoryStream(string fileName) {
            return base.Channel.GetMemoryStream(fileName);
        }
        
        public bool IsConnect() {
            return base.Channel.IsConnect();
        }
    }
}
