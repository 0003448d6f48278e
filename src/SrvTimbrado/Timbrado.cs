#pragma warning disable 1591

namespace garraRia.SrvTimbrado {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvTimbrado.Timbrado")]
    public interface Timbrado {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXML", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/TimbraXMLFallaValidacionFault", Name="FallaValidacion")]
        garraRia.RespuestaTimbraXML TimbraXML(garraRia.SolicitudTimbraXML request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/CancelaTimbradoFallaValidacionFault", Name="FallaValidacion")]
        garraRia.RespuestaCancelaTimbrado CancelaTimbrado(garraRia.SolicitudCancelaTimbrado request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/EstatusTimbradoFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaEstatusTimbrado EstatusTimbrado(garraRia.SolicitudEstatusTimbrado request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerTimbradoFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaObtenerTimbrado ObtenerTimbrado(garraRia.SolicitudObtenerTimbrado request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbrado", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Timbrado/ObtenerQRTimbradoFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaObtenerQRTimbrado ObtenerQRTimbrado(garraRia.SolicitudObtenerQRTimbrado request);
    }
}

#pragma warning restore 1591
