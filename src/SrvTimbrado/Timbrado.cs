#pragma warning disable 1591

namespace garraRia.SrvTimbrado {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvTimbrado.Timbrado")]
    public interface Timbrado {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXML", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLFallaValidacionFault", Name="FallaValidacion")]
        garraRia.RespuestaTimbraXML TimbraXML(garraRia.SolicitudTimbraXML request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoFallaValidacionFault", Name="FallaValidacion")]
        garraRia.RespuestaCancelaTimbrado CancelaTimbrado(garraRia.SolicitudCancelaTimbrado request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaEstatusTimbrado EstatusTimbrado(garraRia.SolicitudEstatusTimbrado request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaObtenerTimbrado ObtenerTimbrado(garraRia.SolicitudObtenerTimbrado request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvTimbrado.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaObtenerQRTimbrado ObtenerQRTimbrado(garraRia.SolicitudObtenerQRTimbrado request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComprobanteXML", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class ComprobanteXML : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DatosXML { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="AdvertenciasValidacion", Namespace="http://Ecodex.WS.Model/2011/CFDI", ItemName="AdvertenciaValidacion")]
    public class AdvertenciasValidacion : System.Collections.Generic.List<AdvertenciaValidacion> {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdvertenciaValidacion", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class AdvertenciaValidacion : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComprobanteEstatus", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class ComprobanteEstatus : object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public string UUID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Codigo { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Descripcion { get; set; }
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FallaValidacion", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class FallaValidacion : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class TimbradoClient : System.ServiceModel.ClientBase<garraRia.SrvTimbrado.Timbrado> {
        
        public TimbradoClient() {
        }
        
        public garraRia.SrvTimbrado.AdvertenciasValidacion TimbraXML(ref garraRia.SrvTimbrado.ComprobanteXML ComprobanteXML, string RFC, string Token, ref long TransaccionID) {
            garraRia.SolicitudTimbraXML inValue = new garraRia.SolicitudTimbraXML();
            inValue.ComprobanteXML = ComprobanteXML;
            inValue.RFC = RFC;
            inValue.Token = Token;
            inValue.TransaccionID = TransaccionID;
            garraRia.RespuestaTimbraXML retVal = base.Channel.TimbraXML(inValue);
            ComprobanteXML = retVal.ComprobanteXML;
            TransaccionID = retVal.TransaccionID;
            return retVal.Advertencias;
        }
        
        public bool CancelaTimbrado(string RFC, string Token, ref long TransaccionID, string UUID) {
            garraRia.SolicitudCancelaTimbrado inValue = new garraRia.SolicitudCancelaTimbrado();
            inValue.RFC = RFC;
            inValue.Token = Token;
            inValue.TransaccionID = TransaccionID;
            inValue.UUID = UUID;
            garraRia.RespuestaCancelaTimbrado retVal = base.Channel.CancelaTimbrado(inValue);
            TransaccionID = retVal.TransaccionID;
            return retVal.Cancelada;
        }
        
        public garraRia.SrvTimbrado.ComprobanteEstatus EstatusTimbrado(string RFC, string Token, ref long TransaccionID, long TransaccionOriginal, string UUID) {
            garraRia.SolicitudEstatusTimbrado inValue = new garraRia.SolicitudEstatusTimbrado();
            inValue.RFC = RFC;
            inValue.Token = Token;
            inValue.TransaccionID = TransaccionID;
            inValue.TransaccionOriginal = TransaccionOriginal;
            inValue.UUID = UUID;
            garraRia.RespuestaEstatusTimbrado retVal = base.Channel.EstatusTimbrado(inValue);
            TransaccionID = retVal.TransaccionID;
            return retVal.Estatus;
        }
        
        public garraRia.SrvTimbrado.ComprobanteXML ObtenerTimbrado(string RFC, string Token, ref long TransaccionID, long TransaccionOriginal, string UUID) {
            garraRia.SolicitudObtenerTimbrado inValue = new garraRia.SolicitudObtenerTimbrado();
            inValue.RFC = RFC;
            inValue.Token = Token;
            inValue.TransaccionID = TransaccionID;
            inValue.TransaccionOriginal = TransaccionOriginal;
            inValue.UUID = UUID;
            garraRia.RespuestaObtenerTimbrado retVal = base.Channel.ObtenerTimbrado(inValue);
            TransaccionID = retVal.TransaccionID;
            return retVal.ComprobanteXML;
        }
    }
}

namespace garraRia {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudTimbraXML", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudTimbraXML {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public garraRia.SrvTimbrado.ComprobanteXML ComprobanteXML;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public string RFC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=3)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaTimbraXML", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaTimbraXML {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public garraRia.SrvTimbrado.AdvertenciasValidacion Advertencias;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public garraRia.SrvTimbrado.ComprobanteXML ComprobanteXML;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudCancelaTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudCancelaTimbrado {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public string RFC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public long TransaccionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=3)]
        public string UUID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaCancelaTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaCancelaTimbrado {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public bool Cancelada;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudEstatusTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudEstatusTimbrado {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public string RFC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public long TransaccionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=3)]
        public long TransaccionOriginal;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=4)]
        public string UUID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaEstatusTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaEstatusTimbrado {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public garraRia.SrvTimbrado.ComprobanteEstatus Estatus;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudObtenerTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudObtenerTimbrado {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public string RFC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public long TransaccionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=3)]
        public long TransaccionOriginal;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=4)]
        public string UUID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaObtenerTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaObtenerTimbrado {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public garraRia.SrvTimbrado.ComprobanteXML ComprobanteXML;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudObtenerQRTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudObtenerQRTimbrado {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaObtenerQRTimbrado", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaObtenerQRTimbrado {
    }
}

#pragma warning restore 1591
