#pragma warning disable 1591

namespace garraRia.SrvInvoices {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvInvoices.Comprobantes")]
    public interface Comprobantes {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioFacturas/SellaTimbraXML", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraXMLFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaSellaTimbraXML SellaTimbraXML(garraRia.SolicitudSellaTimbraXML request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioFacturas/SellaTimbra", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/SellaTimbraFallaValidacionFault", Name="FallaValidacion")]
        garraRia.RespuestaSellaTimbra SellaTimbra(garraRia.SolicitudSellaTimbra request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXML", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Comprobantes/ValidaXMLFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaValidaXML ValidaXML(garraRia.SolicitudValidaXML request);
    }
}

#pragma warning restore 1591
