#pragma warning disable 1591

namespace garraRia.SrvSecurity {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvSecurity.Seguridad")]
    public interface Seguridad {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerToken", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvSecurity.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerTokenFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvSecurity.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerTokenFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaObtenerToken ObtenerToken(garraRia.SolicitudObtenerToken request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FallaServicio", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class FallaServicio : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FallaSesion", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class FallaSesion : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SeguridadClient : System.ServiceModel.ClientBase<garraRia.SrvSecurity.Seguridad> {
        
        public SeguridadClient() {
        }
        
        public string ObtenerToken(string RFC, ref long TransaccionID) {
            garraRia.SolicitudObtenerToken inValue = new garraRia.SolicitudObtenerToken();
            inValue.RFC = RFC;
            inValue.TransaccionID = TransaccionID;
            garraRia.RespuestaObtenerToken retVal = base.Channel.ObtenerToken(inValue);
            TransaccionID = retVal.TransaccionID;
            return retVal.Token;
        }
    }
}

namespace garraRia {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudObtenerToken", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudObtenerToken {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public string RFC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaObtenerToken", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaObtenerToken {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public long TransaccionID;
    }
}

#pragma warning restore 1591
