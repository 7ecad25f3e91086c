namespace EM.Client.WcfServiceReference {
    
    
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WcfServiceReference.IService")]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute()]
        string GetData(int value);
        
        [System.ServiceModel.OperationContractAttribute()]
        EM.Client.WcfServiceReference.CompositeType GetDataUsingDataContract(EM.Client.WcfServiceReference.CompositeType composite);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Data.DataSet GetDataSet(string tableName, string where);
        
        [System.ServiceModel.OperationContractAttribute()]
        void TransData(System.Data.DataSet ds, string tableName);
        
        [System.ServiceModel.OperationContractAttribute()]
        byte[] GetADPic(string fileName);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.IO.FileStream GetFileStream(string fileName);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.IO.MemoryStream GetMemoryStream(string fileName);
        
        [System.ServiceModel.OperationContractAttribute()]
        bool IsConnect();
    }
    
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CompositeType {
    }
}
