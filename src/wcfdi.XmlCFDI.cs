/*
 * Builds a CFDI 3.3 XML file from the name|value pairs given to doxmlcfdi and saves it in the xml
 * folder. CreateXmlCFDI takes the header values from finditem and walks aGenerales for the
 * repeating Concepto, Retencion and Traslado entries. NodoCFDI turns one "<::>"-separated entry
 * into an element. AgregaAtributoDato writes an attribute only when its value is not empty, so
 * optional fields missing from the pairs are left out of the file. Errors are appended to mycerror
 * instead of being thrown.
 */
using System;
using System.EnterpriseServices;
using System.Xml;
using System.Text.RegularExpressions;

namespace garraRia
{
    public partial class wcfdi : ServicedComponent
    {
        // ---- Genera el CFDI 3.3 con los pares (nombre|valor) de doxmlcfdi
        private void CreateXmlCFDI()
        {
            XmlNode nComprobante;
            XmlNode nEmisor;
            XmlNode nConceptos;
            XmlNode nImpuestos;
            XmlNode nRetenciones;
            XmlNode nTraslados;

            // Without a file name nothing is built, and the message is appended, so earlier
            // messages in mycerror are kept.
            if (string.IsNullOrEmpty(cfilexml))
            {
                mycerror += "No se indicó el archivo XML (cfilexml)\r\n";
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));

            nComprobante = doc.CreateNode(XmlNodeType.Element, prefijo, "Comprobante", namespaceURI);
            AgregaAtributo(ref doc, ref nComprobante, "xsi:schemaLocation", "http://www.sat.gob.mx/cfd/3 http://www.sat.gob.mx/sitio_internet/cfd/3/cfdv33.xsd", "", "");
            AgregaAtributo(ref doc, ref nComprobante, "Version", "3.3", "", "");
            // Attributes come out in this array's order. An item for which finditem gives an empty
            // value, such as Descuento or TipoCambio when the pairs lack it, is skipped.
            foreach (string atributo in new string[] { "Serie", "Folio", "Fecha", "FormaPago", "CondicionesDePago", "SubTotal", "Descuento", "Moneda", "TipoCambio", "Total", "TipoDeComprobante", "MetodoPago" })
                AgregaAtributoDato(ref doc, ref nComprobante, atributo, finditem(atributo));
            // A LugarExpedicion from the pairs wins, otherwise mylugarexpedicion is used. This
            // attribute, like the ones below, is written even when empty.
            AgregaAtributo(ref doc, ref nComprobante, "LugarExpedicion", (string.IsNullOrEmpty(finditem("LugarExpedicion")) ? mylugarexpedicion : finditem("LugarExpedicion")), "", "");
            AgregaAtributo(ref doc, ref nComprobante, "NoCertificado", checkconfigitem("nocertificado", true), "", "");
            AgregaAtributo(ref doc, ref nComprobante, "Certificado", checkconfigitem("certificado", true), "", "");
            // Sello is written empty so the attribute is already in place for the seal to fill
            // later.
            AgregaAtributo(ref doc, ref nComprobante, "Sello", "", "", "");
            doc.AppendChild(nComprobante);

            nEmisor = doc.CreateNode(XmlNodeType.Element, prefijo, "Emisor", namespaceURI);
            AgregaAtributo(ref doc, ref nEmisor, "Rfc", _RFC, "", "");
            AgregaAtributo(ref doc, ref nEmisor, "Nombre", checkconfigitem("nombre", true), "", "");
            AgregaAtributo(ref doc, ref nEmisor, "RegimenFiscal", checkconfigitem("regimen", true), "", "");
            nComprobante.AppendChild(nEmisor);
            nComprobante.AppendChild(NodoCFDI(ref doc, "Receptor", finditem("Receptor"), "Rfc", "Nombre", "UsoCFDI"));

            nConceptos = doc.CreateNode(XmlNodeType.Element, prefijo, "Conceptos", namespaceURI);
            nImpuestos = doc.CreateNode(XmlNodeType.Element, prefijo, "Impuestos", namespaceURI);
            nRetenciones = doc.CreateNode(XmlNodeType.Element, prefijo, "Retenciones", namespaceURI);
            nTraslados = doc.CreateNode(XmlNodeType.Element, prefijo, "Traslados", namespaceURI);
            // Every index is tested, and the item after a match is taken as its data, so each
            // Concepto, Retencion or Traslado pair adds one child in the order given. For example,
            // two Concepto pairs give two cfdi:Concepto nodes. Stopping at Length - 1 keeps i + 1
            // inside the array.
            for (int i = 0; i < aGenerales.Length - 1; i++)
            {
                if (aGenerales[i] == "Concepto")
                    nConceptos.AppendChild(NodoCFDI(ref doc, "Concepto", aGenerales[i + 1], "ClaveProdServ", "NoIdentificacion", "Cantidad", "ClaveUnidad", "Unidad", "Descripcion", "ValorUnitario", "Importe", "Descuento"));
                else if (aGenerales[i] == "Retencion")
                    nRetenciones.AppendChild(NodoCFDI(ref doc, "Retencion", aGenerales[i + 1], "Impuesto", "Importe"));
                else if (aGenerales[i] == "Traslado")
                    nTraslados.AppendChild(NodoCFDI(ref doc, "Traslado", aGenerales[i + 1], "Impuesto", "TipoFactor", "TasaOCuota", "Importe"));
            }
            nComprobante.AppendChild(nConceptos);

            AgregaAtributoDato(ref doc, ref nImpuestos, "TotalImpuestosRetenidos", finditem("TotalImpuestosRetenidos"));
            AgregaAtributoDato(ref doc, ref nImpuestos, "TotalImpuestosTrasladados", finditem("TotalImpuestosTrasladados"));
            // Empty Retenciones and Traslados containers are dropped. Impuestos is appended only
            // if it got a total or a container, so a CFDI without taxes has no Impuestos node.
            if (nRetenciones.HasChildNodes) nImpuestos.AppendChild(nRetenciones);
            if (nTraslados.HasChildNodes) nImpuestos.AppendChild(nTraslados);
            if (nImpuestos.HasChildNodes || nImpuestos.Attributes.Count > 0) nComprobante.AppendChild(nImpuestos);

            // Grabar archivo
            try
            {
                // A name with a backslash after its first character, such as .\xml\f.xml, is used
                // as a path. A bare name such as f.xml is put under mypathxml.
                doc.Save((cfilexml.IndexOf("\\") > 0 ? "" : mypathxml) + cfilexml);
            }
            catch (Exception ex)
            {
                // A save failure is recorded with the exception message and not rethrown, so the
                // caller sees it only through mycerror.
                mycerror += "Graba XML CFDI";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }
        }

        // Nodo con los atributos dados, tomados de campos separados como en domabe ("<::>")
        private XmlNode NodoCFDI(ref XmlDocument doc, string nombre, string datos, params string[] atributos)
        {
            // datos alternates names and values, as in Rfc<::>XAXX010101000<::>UsoCFDI<::>G03.
            // Each wanted attribute is looked up in these fields with findinitem, and fields whose
            // names are not listed are ignored.
            string[] campos = Regex.Split(datos, "<::>");
            XmlNode nodo = doc.CreateNode(XmlNodeType.Element, prefijo, nombre, namespaceURI);
            foreach (string atributo in atributos)
                AgregaAtributoDato(ref doc, ref nodo, atributo, findinitem(campos, atributo));
            return nodo;
        }

        // Atributo escrito solo cuando trae valor
        private void AgregaAtributoDato(ref XmlDocument doc, ref XmlNode node, string cattribute, string xdata)
        {
            if (!string.IsNullOrEmpty(xdata)) AgregaAtributo(ref doc, ref node, cattribute, xdata, "", "");
        }
    }
}
