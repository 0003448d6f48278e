#pragma warning disable 1591

namespace garraRia.SrvInvoices {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvInvoices.Comprobantes")]
    public interface Comprobantes {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioFacturas/SellaTimbraXML", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaSellaTimbraXML SellaTimbraXML(garraRia.SolicitudSellaTimbraXML request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioFacturas/SellaTimbra", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraFallaValidacionFault", Name="FallaValidacion")]
        garraRia.RespuestaSellaTimbra SellaTimbra(garraRia.SolicitudSellaTimbra request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXML", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvInvoices.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaValidaXML ValidaXML(garraRia.SolicitudValidaXML request);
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
    public partial class ComprobantesClient : System.ServiceModel.ClientBase<garraRia.SrvInvoices.Comprobantes> {
        
        public ComprobantesClient() {
        }
        
        public garraRia.SrvInvoices.AdvertenciasValidacion SellaTimbraXML(ref garraRia.SrvInvoices.ComprobanteXML ComprobanteXML, string RFC, string Token, ref long TransaccionID) {
            garraRia.SolicitudSellaTimbraXML inValue = new garraRia.SolicitudSellaTimbraXML();
            inValue.ComprobanteXML = ComprobanteXML;
            inValue.RFC = RFC;
            inValue.Token = Token;
            inValue.TransaccionID = TransaccionID;
            garraRia.RespuestaSellaTimbraXML retVal = base.Channel.SellaTimbraXML(inValue);
            ComprobanteXML = retVal.ComprobanteXML;
            TransaccionID = retVal.TransaccionID;
            return retVal.Advertencias;
        }
    }
}

namespace garraRia {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudSellaTimbraXML", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudSellaTimbraXML {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public garraRia.SrvInvoices.ComprobanteXML ComprobanteXML;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public string RFC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=3)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaSellaTimbraXML", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaSellaTimbraXML {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public garraRia.SrvInvoices.AdvertenciasValidacion Advertencias;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public garraRia.SrvInvoices.ComprobanteXML ComprobanteXML;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudSellaTimbra", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudSellaTimbra {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaSellaTimbra", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaSellaTimbra {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudValidaXML", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudValidaXML {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaValidaXML", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaValidaXML {
    }
}

#pragma warning restore 1591
