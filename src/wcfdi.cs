/*
 * Adds customer-specific addenda to existing CFDI XML files, and runs the stamping, token and
 * client-status operations of a COM+ serviced component. Each addenda method first resolves the
 * file name against mypathxml and loads the XML. It then builds a cfdi:Addenda subtree through
 * AgregaAtributo, appends it to the root and saves a copy beside the source, named "ADD-" plus the
 * original name. The stamping methods share one order of gates: initproy, the serial configuration
 * item, clearValues, then the file and RFC checks. Only then do they call Timbra or SellaTimbra
 * and turn myuuid and mycerror into a numeric code. Insert and save failures are appended to
 * mycerror instead of being thrown, so callers read mycerror and myerror after each call.
 */
using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

namespace garraRia
{
    [Transaction(TransactionOption.RequiresNew)]
    public partial class wcfdi : ServicedComponent
    {
        /// <summary>
        /// P/Invoke into the native qrcode.dll. CharSet.Ansi makes both string arguments marshal as
        /// single-byte ANSI text, and the string result is converted from the ANSI pointer the
        /// library returns.
        /// </summary>
        [DllImport("qrcode.dll", CharSet = CharSet.Ansi)]
        private static extern string FastQRCode(string cadena, string archivo);
        /// <summary>
        /// Same native library and the same ANSI marshalling. It takes no arguments and returns the
        /// library's text result.
        /// </summary>
        [DllImport("qrcode.dll", CharSet = CharSet.Ansi)]
        private static extern string QRCodeLibVer();

        private string[] aGenerales;

        // ---- Especiales para ajustar formatos a proveedores
        public void dochedrahui(string chefile, string cTipo, string cTexto)
        {
            // Builds an addenda whose header holds one NEMONICO element for each position in two
            // semicolon-separated lists: cTipo gives each nombre attribute and cTexto gives the
            // element text at the same position. Example: cTipo "A;B" and cTexto "1;2" produce two
            // NEMONICO nodes, one with nombre A and text 1, one with nombre B and text 2. When the
            // lists split into different counts, only an error line is added and no file is
            // written.
            XmlNode nAddenda;
            XmlNode nMasFactura;
            XmlNode nEncabezado;
            XmlNode nNemonico;

            // A name with a backslash after its first character is used as a full path. Any other
            // name, including one that starts with a backslash, is prefixed with mypathxml.
            // Example: "F1.xml" becomes mypathxml + "F1.xml", while "C:\xml\F1.xml" is used
            // unchanged.
            string inputFileName = (chefile.IndexOf("\\") > 0 ? "" : mypathxml) + chefile;
            // The output keeps the input's directory and prepends "ADD-" to the name, so
            // "C:\xml\F1.xml" is saved as "C:\xml\ADD-F1.xml" and the source file is never written
            // to.
            string outputFileName = "ADD-" + Path.GetFileName(inputFileName);
            string outputPath = Path.GetDirectoryName(inputFileName) + "\\";

            // Split keeps empty entries: "A;;B" gives three keys with an empty middle one, and a
            // trailing semicolon adds an empty last entry. The count check below compares the
            // lists after this splitting.
            string[] keysArray = cTipo.Split(";".ToCharArray());
            string[] valuesArray = cTexto.Split(";".ToCharArray());

            // From here on inputFileName holds the output path. The existence check and Load below
            // rebuild the source path from chefile and do not use this variable.
            inputFileName = outputPath + outputFileName;

            // A missing file appends three lines: the message, the name as passed, and
            // inputFileName, which by now is the ADD- output path.
            if (!File.Exists((chefile.IndexOf("\\") > 0 ? "" : mypathxml) + chefile))
            {
                mycerror += "Archivo XML no existe\r\n";
                mycerror += chefile + "\r\n";
                mycerror += inputFileName + "\r\n";
            }
            else if (keysArray.Length == 0)
            {
                mycerror += "No se pasó informacion TIPO\r\n";
            }
            else if (valuesArray.Length == 0)
            {
                mycerror += "No se pasó informacion TEXTO\r\n";
            }
            else if (keysArray.Length != valuesArray.Length)
            {
                mycerror += "Información TIPO y TEXTO no tienen el mismo tamaño\r\n";
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                doc.Load((chefile.IndexOf("\\") > 0 ? "" : mypathxml) + chefile);

                XmlNode docRoot = doc.DocumentElement;

                // The Addenda element gets the cfdi prefix in namespaceURI. The inner wrapper gets
                // its own default namespace and schema location as attributes through
                // AgregaAtributo, whose last two arguments are empty here, as they are everywhere
                // in this file.
                nAddenda = doc.CreateNode(XmlNodeType.Element, "cfdi", "Addenda", namespaceURI);
                nMasFactura = doc.CreateNode(XmlNodeType.Element, "mf", "MASFACTURA2", namespaceURI);
                AgregaAtributo(ref doc, ref nMasFactura, "xmlns", "http://www.masteredi.com.mx/masfactura2", "", "");
                AgregaAtributo(ref doc, ref nMasFactura, "xsi:schemaLocation", "http://www.masteredi.com.mx/masfactura2 http://www.masteredi.com.mx/masfacturanet/masfactura2.xsd", "", "");

                nEncabezado = doc.CreateNode(XmlNodeType.Element, "mf", "ENCAB", namespaceURI);
                int j = 1;
                int i = 0;
                // Each pass pairs keysArray[i] with valuesArray[i]; the counts were checked equal
                // above, so i stays in range. A failing append is logged and the loop goes on to
                // the next pair.
                while (j <= keysArray.Length)
                {
                    nNemonico = doc.CreateNode(XmlNodeType.Element, "mf", "NEMONICO", namespaceURI);
                    AgregaAtributo(ref doc, ref nNemonico, "nombre", keysArray[i], "", "");
                    nNemonico.InnerText = valuesArray[i];
                    try
                    {
                        nEncabezado.AppendChild(nNemonico);
                    }
                    catch (Exception ex)
                    {
                        mycerror += "Insertar Nemónico\r\n";
                        mycerror += ex.Message;
                        mycerror += "\r\n";
                    }
                    j++;
                    i++;
                }

                // Nodes are nested bottom-up and attached to the document root last. If an append
                // throws, the rest of this chain is skipped, but the save below still runs, so the
                // ADD- file can come out without the addenda.
                try
                {
                    nMasFactura.AppendChild(nEncabezado);
                    nAddenda.AppendChild(nMasFactura);
                    docRoot.AppendChild(nAddenda);
                }
                catch (Exception ex)
                {
                    mycerror += "Grabar Nemónico\r\n";
                    mycerror += ex.Message;
                    mycerror += "\r\n";
                }

                // Save replaces any existing ADD- file of the same name. A failure here is only
                // recorded in mycerror, and the method still returns normally.
                try
                {
                    doc.Save(inputFileName);
                }
                catch (Exception ex)
                {
                    mycerror += "Grabar Chedrahui\r\n";
                    mycerror += ex.Message;
                    mycerror += "\r\n";
                }
            }
        }
        /// <summary>
        /// Builds a one-element addenda, General, from the four caller values plus the Moneda value
        /// of the source CFDI. No existence check runs first, so a missing or unreadable file makes
        /// Load throw to the caller before anything is recorded in mycerror.
        /// </summary>
        public void doemerson(string emefile = "", string proveedor = "", string compra = "", string recepcion = "", string futuro = "")
        {
            XmlNode nAddenda;
            XmlNode nGeneral;

            // Read before the document is loaded below; extraexml gets the raw emefile, not the
            // path resolved on the next lines.
            string mymoneda = extraexml(emefile, "Moneda");

            string inputFileName = (emefile.IndexOf("\\") > 0 ? "" : mypathxml) + emefile;
            string outputFileName = "ADD-" + Path.GetFileName(inputFileName);
            string outputPath = Path.GetDirectoryName(inputFileName) + "\\";

            inputFileName = outputPath + outputFileName;

            XmlDocument doc = new XmlDocument();
            doc.Load((emefile.IndexOf("\\") > 0 ? "" : mypathxml) + emefile);

            XmlNode docRoot = doc.DocumentElement;

            // Here the namespace and schema location attributes go on the Addenda element itself.
            // General is created with an empty prefix in namespaceURI.
            nAddenda = doc.CreateNode(XmlNodeType.Element, "cfdi", "Addenda", namespaceURI);
            nGeneral = doc.CreateNode(XmlNodeType.Element, "", "General", namespaceURI);

            // Atributos del proveedor
            AgregaAtributo(ref doc, ref nAddenda, "xmlns", "https://edixcfdisecure.ekomercio.com/esquemas", "", "");
            AgregaAtributo(ref doc, ref nAddenda, "xsi:schemaLocation", "https://edixcfdisecure.ekomercio.com/esquemas https://edixcfdisecure.ekomercio.com/esquemas/emerson.xsd", "", "");

            // The version value is fixed at 1.6. The remaining attributes copy the currency from
            // the source file, then the four caller values in parameter order.
            AgregaAtributo(ref doc, ref nGeneral, "Versión", "1.6", "", "");
            AgregaAtributo(ref doc, ref nGeneral, "Moneda", mymoneda, "", "");
            AgregaAtributo(ref doc, ref nGeneral, "NumProveedor", proveedor, "", "");
            AgregaAtributo(ref doc, ref nGeneral, "NumOrdenCompra", compra, "", "");
            AgregaAtributo(ref doc, ref nGeneral, "NumRecepcionr", recepcion, "", "");
            AgregaAtributo(ref doc, ref nGeneral, "UsoFuturo", futuro, "", "");

            // Only the two appends are guarded. If one fails, the addenda stays off the root, but
            // the save below still writes the ADD- copy.
            try
            {
                nAddenda.AppendChild(nGeneral);
                docRoot.AppendChild(nAddenda);
            }
            catch (Exception ex)
            {
                mycerror += "Insertar emerson";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }


            // Grabar archivo
            try
            {
                doc.Save(inputFileName);
            }
            catch (Exception ex)
            {
                mycerror += "Graba emerson";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }
        }
        /// <summary>
        /// Builds an addenda with a header of totals copied from the source CFDI, plus one concepto
        /// line for each cfdi:Concepto found in it. Total, Moneda and TipoCambio are read through
        /// extraexml, the retention total falls back to "0", and every DISPONIBLE_n filler
        /// attribute is written as "0".
        /// </summary>
        public void dosanofi(string sanfile = "", string numorden = "", string numproveedor = "", string ctacorreo = "")
        {
            XmlNode nAddenda;
            XmlNode nSanofi;
            XmlNode nDocumento;
            XmlNode nHeader;
            XmlNode nDetails;
            XmlNode nConcepto;

            string mytotal = extraexml(sanfile, "Total");
            string mymoneda = extraexml(sanfile, "Moneda");
            string mytipocambio = extraexml(sanfile, "TipoCambio");

            string mytotalimpuesto = "0";
            // A failed read is swallowed, so a CFDI with no retention total still gets an addenda.
            // Both an exception and an empty result leave "0" in IMP_RETENCION.
            try
            {
                mytotalimpuesto = extraexml(sanfile, "TotalImpuestosRetenidos");
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(mytotalimpuesto))
            {
                mytotalimpuesto = "0";
            }

            string inputFileName = (sanfile.IndexOf("\\") > 0 ? "" : mypathxml) + sanfile;
            string outputFileName = "ADD-" + Path.GetFileName(inputFileName);
            string outputPath = Path.GetDirectoryName(inputFileName) + "\\";

            inputFileName = outputPath + outputFileName;

            // No existence check comes before this Load, so a missing file throws to the caller
            // and no ADD- file is produced.
            XmlDocument doc = new XmlDocument();
            doc.Load((sanfile.IndexOf("\\") > 0 ? "" : mypathxml) + sanfile);

            XmlNode docRoot = doc.DocumentElement;

            // The namespace and schema location go on the Addenda element. The inner root,
            // Documento, header and details all use an empty prefix in namespaceURI.
            nAddenda = doc.CreateNode(XmlNodeType.Element, "cfdi", "Addenda", namespaceURI);
            nSanofi = doc.CreateNode(XmlNodeType.Element, "", "sanofi", namespaceURI);

            // Atributos del proveedor
            AgregaAtributo(ref doc, ref nAddenda, "xmlns", "https://mexico.sanofi.com/schemas", "", "");
            AgregaAtributo(ref doc, ref nAddenda, "xsi:schemaLocation", "https://mexico.sanofi.com/schemas https://mexico.sanofi.com/schemas/sanofi.xsd", "", "");

            AgregaAtributo(ref doc, ref nSanofi, "version", "1.0", "", "");

            nDocumento = doc.CreateNode(XmlNodeType.Element, "", "Documento", namespaceURI);
            nHeader = doc.CreateNode(XmlNodeType.Element, "", "header", namespaceURI);

            // Atributos del encabezado
            AgregaAtributo(ref doc, ref nHeader, "TIPO_DOCTO", "01", "", "");
            AgregaAtributo(ref doc, ref nHeader, "FCTCONV", mytipocambio, "", "");
            AgregaAtributo(ref doc, ref nHeader, "MONEDA", mymoneda, "", "");
            AgregaAtributo(ref doc, ref nHeader, "DISPONIBLE_1", "0", "", "");
            AgregaAtributo(ref doc, ref nHeader, "DISPONIBLE_2", "0", "", "");
            AgregaAtributo(ref doc, ref nHeader, "DISPONIBLE_3", "0", "", "");
            AgregaAtributo(ref doc, ref nHeader, "DISPONIBLE_4", "0", "", "");
            AgregaAtributo(ref doc, ref nHeader, "NUM_PROVEEDOR", numproveedor, "", "");
            AgregaAtributo(ref doc, ref nHeader, "NUM_ORDEN", numorden, "", "");
            AgregaAtributo(ref doc, ref nHeader, "CTA_CORREO", ctacorreo, "", "");
            AgregaAtributo(ref doc, ref nHeader, "IMP_RETENCION", mytotalimpuesto, "", "");
            AgregaAtributo(ref doc, ref nHeader, "IMP_TOTAL", mytotal, "", "");

            nDetails = doc.CreateNode(XmlNodeType.Element, "", "details", namespaceURI);

            // Lookup is by qualified name, so the source must literally use the cfdi prefix. Only
            // the first Comprobante and its first Conceptos are used. If either is absent, the
            // list indexer yields null and the next GetElementsByTagName call throws out of the
            // method before any save. The new addenda nodes are not in the tree yet, so they
            // cannot be matched here.
            XmlNodeList oCompro = doc.GetElementsByTagName("cfdi:Comprobante");
            XmlNodeList oConcept = ((XmlElement)oCompro[0]).GetElementsByTagName("cfdi:Conceptos");
            XmlNodeList oConcepts = ((XmlElement)oConcept[0]).GetElementsByTagName("cfdi:Concepto");
            // Lines are numbered from 1 and left-padded to four digits: the first becomes "0001"
            // and the twelfth "0012". From 10000 on, PadLeft leaves the number as it is.
            int line = 1;
            foreach (XmlElement conceptoNode in oConcepts)
            {
                // GetAttribute returns an empty string for a missing attribute, so a concept
                // without Unidad still produces an UNIDAD_MEDIDA attribute, passed to
                // AgregaAtributo with an empty value.
                string nunidades = conceptoNode.GetAttribute("Cantidad");
                string nprecio = conceptoNode.GetAttribute("ValorUnitario");
                string nimporte = conceptoNode.GetAttribute("Importe");
                string nunidadmedida = conceptoNode.GetAttribute("Unidad");

                nConcepto = doc.CreateNode(XmlNodeType.Element, "", "concepto", namespaceURI);
                AgregaAtributo(ref doc, ref nConcepto, "NUM_LINEA", line.ToString().PadLeft(4, '0'), "", "");
                AgregaAtributo(ref doc, ref nConcepto, "UNIDADES", nunidades, "", "");
                AgregaAtributo(ref doc, ref nConcepto, "PRECIO_UNITARIO", nprecio, "", "");
                AgregaAtributo(ref doc, ref nConcepto, "IMPORTE", nimporte, "", "");
                AgregaAtributo(ref doc, ref nConcepto, "UNIDAD_MEDIDA", nunidadmedida, "", "");
                AgregaAtributo(ref doc, ref nConcepto, "DISPONIBLE_1", "0", "", "");
                AgregaAtributo(ref doc, ref nConcepto, "DISPONIBLE_2", "0", "", "");
                AgregaAtributo(ref doc, ref nConcepto, "DISPONIBLE_3", "0", "", "");
                AgregaAtributo(ref doc, ref nConcepto, "DISPONIBLE_4", "0", "", "");
                AgregaAtributo(ref doc, ref nConcepto, "DISPONIBLE_5", "0", "", "");
                AgregaAtributo(ref doc, ref nConcepto, "DISPONIBLE_6", "0", "", "");

                // A failed append is logged and the line number still advances, so a skipped
                // concept leaves a gap in NUM_LINEA.
                try
                {
                    nDetails.AppendChild(nConcepto);
                }
                catch (Exception ex)
                {
                    mycerror += "Insertar sanofi-concepto";
                    mycerror += "\r\n";
                    mycerror += ex.Message;
                    mycerror += "\r\n";
                }

                line++;
            }

            // The header is appended before details, which fixes their order in the saved file.
            // The whole chain is attached to the root only after every concepto has been built.
            try
            {
                nDocumento.AppendChild(nHeader);
                nDocumento.AppendChild(nDetails);
                nSanofi.AppendChild(nDocumento);
                nAddenda.AppendChild(nSanofi);
                docRoot.AppendChild(nAddenda);
            }
            catch (Exception ex)
            {
                mycerror += "Insertar sanofi";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }


            // Grabar archivo
            try
            {
                doc.Save(inputFileName);
            }
            catch (Exception ex)
            {
                mycerror += "Graba sanofi";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }
        }
        /// <summary>
        /// Builds a two-level addenda. The outer element carries namespace declarations and
        /// TextoLibre, and a single child holds the three caller values, so each call writes
        /// exactly one attribute triple. As in the other addenda methods, a missing source file
        /// makes Load throw to the caller.
        /// </summary>
        public void doamazon(string amafile = "", string textlibre = "", string identificacionunica = "", string nombredelatributo = "", string valordelatributo = "")
        {
            XmlNode nAddenda;
            XmlNode nAmazon;
            XmlNode nAtributos;

            string inputFileName = (amafile.IndexOf("\\") > 0 ? "" : mypathxml) + amafile;
            string outputFileName = "ADD-" + Path.GetFileName(inputFileName);
            string outputPath = Path.GetDirectoryName(inputFileName) + "\\";

            inputFileName = outputPath + outputFileName;


            XmlDocument doc = new XmlDocument();
            doc.Load((amafile.IndexOf("\\") > 0 ? "" : mypathxml) + amafile);

            XmlNode docRoot = doc.DocumentElement;

            nAddenda = doc.CreateNode(XmlNodeType.Element, "cfdi", "Addenda", namespaceURI);
            // The outer element and its child share one prefix in namespaceURI. The prefix is also
            // declared through an xmlns attribute added just below with AgregaAtributo.
            nAmazon = doc.CreateNode(XmlNodeType.Element, "amazon", "ElementosAmazon", namespaceURI);

            AgregaAtributo(ref doc, ref nAmazon, "xmlns:amazon", "http://www.amazon.com.mx/AmazonAddenda", "", "");
            AgregaAtributo(ref doc, ref nAmazon, "xsi:schemaLocation", "http://www.amazon.com.mx/AmazonAddenda http://repository.edicomnent.com/schemas/mx/cfd/addenda/AmazonAddenda.xsd", "", "");
            AgregaAtributo(ref doc, ref nAmazon, "TextoLibre", textlibre, "", "");

            nAtributos = doc.CreateNode(XmlNodeType.Element, "amazon", "LosAtributos", namespaceURI);
            AgregaAtributo(ref doc, ref nAtributos, "valorDelAtributo", valordelatributo, "", "");
            AgregaAtributo(ref doc, ref nAtributos, "nombreDelAtributo", nombredelatributo, "", "");
            AgregaAtributo(ref doc, ref nAtributos, "identificacionUnica", identificacionunica, "", "");

            // Only the appends are guarded. A failure leaves the root without the addenda, and the
            // save still writes the ADD- copy.
            try
            {
                nAmazon.AppendChild(nAtributos);
                nAddenda.AppendChild(nAmazon);
                docRoot.AppendChild(nAddenda);
            }
            catch (Exception ex)
            {
                mycerror += "Insertar amazon";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }


            // Grabar archivo
            try
            {
                doc.Save(inputFileName);
            }
            catch (Exception ex)
            {
                mycerror += "Graba amazon";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }
        }
        /// <summary>
        /// Builds a nested addenda from five flat strings. The header and totals are split on
        /// "&lt;x&gt;" markers, where x is any single character. Each detail, transfer-tax and
        /// withholding entry is split again on "&lt;xy&gt;" two-character markers. The header needs
        /// at least 15 fields, totals 5, each detail 8 and each tax entry 3. Fewer fields raise an
        /// IndexOutOfRangeException that nothing here catches, so no file is written. Optional
        /// fields are written only when non-empty.
        /// </summary>
        public void domabe(string mabefile = "", string cEncabezado = "", string cDetalle = "", string cTotales = "", string cTraslados = "", string cRetenciones = "")
        {
            // Every child element below is created in this namespace, while Addenda and the inner
            // root use namespaceURI. The prefix is declared on the inner root by the first
            // attribute added below.
            string mynamespace = "http://recepcionfe.mabempresa.com/cfd/addenda/v1";

            XmlNode nAddenda;
            XmlNode nMabe;
            XmlNode nEncabezado;
            XmlNode nProveedor;
            XmlNode nEntrega;

            // Regex "<.>" matches '<', exactly one character, then '>'. So "A<|>B<|>C" gives A, B,
            // C, while a two-character marker such as "<;;>" is not split at this level. That
            // difference keeps the inner separators intact: "X<|>Y<;;>Z" gives "X" and "Y<;;>Z".
            string[] encabezado = Regex.Split(cEncabezado, "<.>");
            string[] detalle = Regex.Split(cDetalle, "<.>");
            string[] totales = Regex.Split(cTotales, "<.>");
            string[] traslados = Regex.Split(cTraslados, "<.>");
            string[] retenciones = Regex.Split(cRetenciones, "<.>");

            XmlNode nDetalles;
            XmlNode nDetalle;
            XmlNode nDescuentos;
            XmlNode nSubTotal;
            XmlNode nTraslados;
            XmlNode nTraslado;
            XmlNode nRetenciones;
            XmlNode nRetencion;
            XmlNode nTotal;
            int i = 0;

            string inputFileName = (mabefile.IndexOf("\\") > 0 ? "" : mypathxml) + mabefile;
            string outputFileName = "ADD-" + Path.GetFileName(inputFileName);
            string outputPath = Path.GetDirectoryName(inputFileName) + "\\";

            inputFileName = outputPath + outputFileName;


            XmlDocument doc = new XmlDocument();
            doc.Load((mabefile.IndexOf("\\") > 0 ? "" : mypathxml) + mabefile);

            XmlNode docRoot = doc.DocumentElement;

            nAddenda = doc.CreateNode(XmlNodeType.Element, "cfdi", "Addenda", namespaceURI);
            nMabe = doc.CreateNode(XmlNodeType.Element, "mabe", "Factura", namespaceURI);

            AgregaAtributo(ref doc, ref nMabe, "xmlns:mabe", mynamespace, "", "");
            AgregaAtributo(ref doc, ref nMabe, "xsi:schemaLocation", "http://recepcionfe.mabempresa.com/cfd/addenda/v1 http://recepcionfe.mabempresa.com/cfd/addenda/v1/mabev1.xsd", "", "");
            AgregaAtributo(ref doc, ref nMabe, "version", "1.0", "", "");
            // Header fields by position: 0 tipoDocumento, 1 folio, 2 fecha, 3 ordenCompra, 4
            // referencia1, 5 optional referencia2. Then 6 to 8 are currency (tipoCambio and
            // importeConLetra optional), 9 is the supplier code, and 10 to 14 are the delivery
            // point and its optional address parts.
            AgregaAtributo(ref doc, ref nMabe, "tipoDocumento", encabezado[0], "", "");
            AgregaAtributo(ref doc, ref nMabe, "folio", encabezado[1], "", "");
            AgregaAtributo(ref doc, ref nMabe, "fecha", encabezado[2], "", "");
            AgregaAtributo(ref doc, ref nMabe, "ordenCompra", encabezado[3], "", "");
            AgregaAtributo(ref doc, ref nMabe, "referencia1", encabezado[4], "", "");
            if (!string.IsNullOrEmpty(encabezado[5])) AgregaAtributo(ref doc, ref nMabe, "referencia2", encabezado[5], "", "");

            // Currency, supplier and delivery are appended outside any try, so an exception here
            // propagates to the caller instead of going to mycerror.
            nEncabezado = doc.CreateNode(XmlNodeType.Element, "mabe", "Moneda", mynamespace);
            AgregaAtributo(ref doc, ref nEncabezado, "tipoMoneda", encabezado[6], "", "");
            if (!string.IsNullOrEmpty(encabezado[7])) AgregaAtributo(ref doc, ref nEncabezado, "tipoCambio", encabezado[7], "", "");
            if (!string.IsNullOrEmpty(encabezado[8])) AgregaAtributo(ref doc, ref nEncabezado, "importeConLetra", encabezado[8], "", "");
            nMabe.AppendChild(nEncabezado);

            nProveedor = doc.CreateNode(XmlNodeType.Element, "mabe", "Proveedor", mynamespace);
            AgregaAtributo(ref doc, ref nProveedor, "codigo", encabezado[9], "", "");
            nMabe.AppendChild(nProveedor);

            nEntrega = doc.CreateNode(XmlNodeType.Element, "mabe", "Entrega", mynamespace);
            AgregaAtributo(ref doc, ref nEntrega, "plantaEntrega", encabezado[10], "", "");
            if (!string.IsNullOrEmpty(encabezado[11])) AgregaAtributo(ref doc, ref nEntrega, "calle", encabezado[11], "", "");
            if (!string.IsNullOrEmpty(encabezado[12])) AgregaAtributo(ref doc, ref nEntrega, "noExterior", encabezado[12], "", "");
            if (!string.IsNullOrEmpty(encabezado[13])) AgregaAtributo(ref doc, ref nEntrega, "noInterior", encabezado[13], "", "");
            if (!string.IsNullOrEmpty(encabezado[14])) AgregaAtributo(ref doc, ref nEntrega, "codigoPostal", encabezado[14], "", "");
            nMabe.AppendChild(nEntrega);

            // The test is on the raw string because Regex.Split of an empty string returns one
            // empty element. Without this check, an empty cDetalle would still try to read eight
            // fields and throw.
            if (cDetalle.Length != 0)
            {
                nDetalles = doc.CreateNode(XmlNodeType.Element, "mabe", "Detalles", mynamespace);
                i = 0;
                // The condition amounts to i < detalle.Length, so every entry is visited.
                // noLineaArticulo is the zero-based index, so the first detail is written as "0".
                while (!(i + 1 > detalle.Length))
                {
                    // Detail fields: 0 code, 1 description, 2 unit, 3 quantity, 4 price without
                    // tax, 5 optional price with tax, 6 amount without tax, 7 optional amount with
                    // tax.
                    string[] informacion = Regex.Split(detalle[i], "<..>");

                    nDetalle = doc.CreateNode(XmlNodeType.Element, "mabe", "Detalle", mynamespace);
                    AgregaAtributo(ref doc, ref nDetalle, "noLineaArticulo", i.ToString(), "", "");
                    AgregaAtributo(ref doc, ref nDetalle, "codigoArticulo", informacion[0], "", "");
                    AgregaAtributo(ref doc, ref nDetalle, "descripcion", informacion[1], "", "");
                    AgregaAtributo(ref doc, ref nDetalle, "unidad", informacion[2], "", "");
                    AgregaAtributo(ref doc, ref nDetalle, "cantidad", informacion[3], "", "");
                    AgregaAtributo(ref doc, ref nDetalle, "precioSinIva", informacion[4], "", "");
                    if (!string.IsNullOrEmpty(informacion[5])) AgregaAtributo(ref doc, ref nDetalle, "precioConIva", informacion[5], "", "");
                    AgregaAtributo(ref doc, ref nDetalle, "importeSinIva", informacion[6], "", "");
                    if (!string.IsNullOrEmpty(informacion[7])) AgregaAtributo(ref doc, ref nDetalle, "importeConIva", informacion[7], "", "");
                    nDetalles.AppendChild(nDetalle);
                    i++;
                }
                nMabe.AppendChild(nDetalles);
            }

            // The discount element is written only when field 1, its description, is non-empty;
            // fields 0 and 2 are used only in that case. Subtotal (field 3) and total (field 4)
            // are always written, so totales needs five fields even when there is no discount.
            if (!string.IsNullOrEmpty(totales[1]))
            {
                nDescuentos = doc.CreateNode(XmlNodeType.Element, "mabe", "Descuentos", mynamespace);
                AgregaAtributo(ref doc, ref nDescuentos, "tipo", totales[0], "", "");
                AgregaAtributo(ref doc, ref nDescuentos, "descripcion", totales[1], "", "");
                AgregaAtributo(ref doc, ref nDescuentos, "importe", totales[2], "", "");
                nMabe.AppendChild(nDescuentos);
            }

            nSubTotal = doc.CreateNode(XmlNodeType.Element, "mabe", "Subtotal", mynamespace);
            AgregaAtributo(ref doc, ref nSubTotal, "importe", totales[3], "", "");
            nMabe.AppendChild(nSubTotal);

            // Same empty-string guard as for details. Each entry gives tipo, tasa and importe in
            // that order, and the withholding block below uses the identical layout.
            if (cTraslados.Length != 0)
            {
                nTraslados = doc.CreateNode(XmlNodeType.Element, "mabe", "Traslados", mynamespace);
                i = 0;
                while (!(i + 1 > traslados.Length))
                {
                    string[] datTraslados = Regex.Split(traslados[i], "<..>");

                    nTraslado = doc.CreateNode(XmlNodeType.Element, "mabe", "Traslado", mynamespace);
                    AgregaAtributo(ref doc, ref nTraslado, "tipo", datTraslados[0], "", "");
                    AgregaAtributo(ref doc, ref nTraslado, "tasa", datTraslados[1], "", "");
                    AgregaAtributo(ref doc, ref nTraslado, "importe", datTraslados[2], "", "");
                    nTraslados.AppendChild(nTraslado);
                    i++;
                }
                nMabe.AppendChild(nTraslados);
            }

            if (cRetenciones.Length != 0)
            {
                nRetenciones = doc.CreateNode(XmlNodeType.Element, "mabe", "Retenciones", mynamespace);
                i = 0;
                while (!(i + 1 > retenciones.Length))
                {
                    string[] datRetenciones = Regex.Split(retenciones[i], "<..>");

                    nRetencion = doc.CreateNode(XmlNodeType.Element, "mabe", "Retencion", mynamespace);
                    AgregaAtributo(ref doc, ref nRetencion, "tipo", datRetenciones[0], "", "");
                    AgregaAtributo(ref doc, ref nRetencion, "tasa", datRetenciones[1], "", "");
                    AgregaAtributo(ref doc, ref nRetencion, "importe", datRetenciones[2], "", "");
                    nRetenciones.AppendChild(nRetencion);
                    i++;
                }
                nMabe.AppendChild(nRetenciones);
            }

            // Total is appended last, so the inner root's children come out in this order:
            // currency, supplier, delivery, details, discount, subtotal, transfers, withholdings,
            // total.
            nTotal = doc.CreateNode(XmlNodeType.Element, "mabe", "Total", mynamespace);
            AgregaAtributo(ref doc, ref nTotal, "importe", totales[4], "", "");
            nMabe.AppendChild(nTotal);

            try
            {
                nAddenda.AppendChild(nMabe);
                docRoot.AppendChild(nAddenda);
            }
            catch (Exception ex)
            {
                mycerror += "Insertar mabe";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }


            // Grabar archivo
            try
            {
                doc.Save(inputFileName);
            }
            catch (Exception ex)
            {
                mycerror += "Graba mabe";
                mycerror += "\r\n";
                mycerror += ex.Message;
                mycerror += "\r\n";
            }
        }
        // -----------Sellado y Timbrado-----
        public int dotimbraxml(string myxml2 = "")
        {
            // Sealing runs first, and stamping runs only when doautosellado returns 0. Any nonzero
            // sealing code is returned unchanged, and the same file name goes to both calls.
            int myvalor = doautosellado(myxml2);
            if (myvalor == 0)
            {
                myvalor = dotimbra(myxml2, "SI");
            }
            return myvalor;
        }
        /// <summary>
        /// Resets mydebug, reads the RFC from configuration and passes it with INTEGRATOR_ID to
        /// Token2, which can write into mydebug through the ref argument. clearValues runs only
        /// after that call.
        /// </summary>
        public void dotoken()
        {
            mydebug = "";
            _RFC = checkconfigitem("rfc", true);
            GarraRia.WS.Seguridad.Generador.Token2(_RFC, INTEGRATOR_ID, ref mydebug);
            clearValues();
        }
        // Metodo para conexión estatus
        public string[] doclientes()
        {
            // A fixed 15-slot array filled by position: 0 name, 1 RFC, 2 to 11 the address parts
            // from calle to pais, 12 certificate, 13 certificate number, 14 regimen. Callers read
            // the values by these indexes.
            string[] aClientes = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
            aClientes[0] = checkconfigitem("nombre", true);
            aClientes[1] = checkconfigitem("rfc", true);
            aClientes[2] = checkconfigitem("calle", true);
            aClientes[3] = checkconfigitem("noexterior", true);
            aClientes[4] = checkconfigitem("nointerior", true);
            aClientes[5] = checkconfigitem("colonia", true);
            aClientes[6] = checkconfigitem("localidad", true);
            aClientes[7] = checkconfigitem("referencia", true);
            aClientes[8] = checkconfigitem("codigopostal", true);
            aClientes[9] = checkconfigitem("municipio", true);
            aClientes[10] = checkconfigitem("estado", true);
            aClientes[11] = checkconfigitem("pais", true);
            aClientes[12] = checkconfigitem("certificado", true);
            aClientes[13] = checkconfigitem("nocertificado", true);
            aClientes[14] = checkconfigitem("regimen", true);
            return aClientes;
        }
        /// <summary>
        /// Returns 1600 when initproy is false and 1500 from the serial gate. After clearValues, it
        /// returns 92 for an empty configured RFC and 94 when estatusClientes leaves text in
        /// mycerror; otherwise it returns whatever myerror holds.
        /// </summary>
        public int doestatusclientes()
        {
            if (!initproy)
            {
                mycerror += "La clase no ha sido iniciada correctamente...\n\r";
                return 1600;
            }
            if ((checkconfigitem("serial", true).IndexOf("estatusclientes") == 0) & (checkconfigitem("serial", true).IndexOf("todo") == 0))
            {
                mycerror += "El servicio no está disponible para la configuración actual...\n\r";
                return 1500;
            }
            clearValues();
            _RFC = checkconfigitem("rfc", true);
            if (string.IsNullOrEmpty(_RFC))
            {
                myerror = 92;
                return myerror;
            }
            else
            {
                estatusClientes();
                if (!string.IsNullOrEmpty(mycerror))
                {
                    myerror = 94;
                }
                return myerror;
            }
        }
        /// <summary>
        /// Takes the RFC from the caller and skips the initproy and serial checks. It sets
        /// INTEGRATOR_ID, and resets myerror and mycerror directly instead of calling clearValues.
        /// Returns 92 for an empty RFC and 94 when estatusClientes reports text.
        /// </summary>
        public int domyestatusclientes(string rfc="")
        {
            INTEGRATOR_ID = "YOUR-INTEGRATOR-ID";
            myerror = 0;
            // Cleared first, so the 94 test below reflects only messages produced by this call's
            // estatusClientes.
            mycerror = "";
            _RFC = rfc;
            if (string.IsNullOrEmpty(_RFC))
            {
                myerror = 92;
                return myerror;
            }
            else
            {
                estatusClientes();
                if (!string.IsNullOrEmpty(mycerror))
                {
                    myerror = 94;
                }
                return myerror;
            }
        }

        // Metodo para información de emisor ================
        public string doinformacionemisor()
        {
            // Returns an empty string, after appending a message, when the component is not
            // initialised or the serial gate refuses. Otherwise it returns four CRLF-terminated
            // "label: value" lines: RFC, name, certificate number and certificate from
            // configuration.
            if (!initproy)
            {
                mycerror += "La clase no ha sido iniciada correctamente...\r\n";
                return "";
            }
            if ((checkconfigitem("serial", true).IndexOf("estatusclientes") == 0) & (checkconfigitem("serial", true).IndexOf("todo") == 0))
            {
                mycerror += "El servicio no está disponible para la configuración actual...\r\n";
                return "";
            }
            clearValues();
            string salida = "RFC: " + checkconfigitem("rfc", true) + "\r\n";
            salida = salida + "EMISOR: " + checkconfigitem("nombre", true) + "\r\n";
            salida = salida + "No. de Certificado: " + checkconfigitem("nocertificado", true) + "\r\n";
            salida = salida + "Certificado: " + checkconfigitem("certificado", true) + "\r\n";
            return salida;
        }
        // Metodo para timbrado
        public int dotimbra(string myxml2 = "", string respalda2 = "SI")
        {
            // Return codes: 1600 not initialised, 1500 serial gate, 50 missing file, 51
            // checkxmlrfc failed, 52 empty _RFC, 53 checkconfigrfc rejected the RFC. After Timbra,
            // 54 means no UUID and 55 means mycerror holds text.
            if (!initproy)
            {
                mycerror += "La clase no ha sido iniciada correctamente...\n\r";
                return 1600;
            }
            if ((checkconfigitem("serial", true).IndexOf("timbra") == 0) & (checkconfigitem("serial", true).IndexOf("todo") == 0))
            {
                mycerror += "El servicio no está disponible para la configuración actual...\n\r";
                return 1500;
            }
            clearValues();
            // An empty argument falls back to cfilexml. The name is kept in myxml because
            // checkxmlrfc and Timbra take no arguments and work from instance state. _RFC is
            // tested after checkxmlrfc has run, and this method never assigns it itself.
            myxml = (string.IsNullOrEmpty(myxml2) ? cfilexml : myxml2);
            myrespaldo = true;
            // Same path rule as the addenda methods: a backslash after the first character means a
            // full path, and any other name gets mypathxml prefixed.
            if (!File.Exists((myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml))
            {
                myerror = 50;
                return myerror;
            }
            else if (!checkxmlrfc())
            {
                myerror = 51;
                return myerror;
            }
            else if (string.IsNullOrEmpty(_RFC))
            {
                myerror = 52;
                return myerror;
            }
            else if (!checkconfigrfc(_RFC))
            {
                myerror = 53;
                return myerror;
            }
            else
            {
                // mytimbrado is true exactly when myuuid is non-empty after the call. The error
                // test runs last, so it overrides 54; for example, a UUID together with a message
                // in mycerror returns 55 while mytimbrado stays true.
                Timbra();
                mytimbrado = !string.IsNullOrEmpty(myuuid);
                if (string.IsNullOrEmpty(myuuid))
                {
                    myerror = 54;
                }
                if (!string.IsNullOrEmpty(mycerror))
                {
                    myerror = 55;
                }
                return myerror;
            }
        }
        public int dosellatimbra(string myxml2 = "", string respalda2 = "SI")
        {
            // Same gate order as dotimbra, with codes 56 to 59 for the file and RFC checks. The
            // serial gate looks for "sellatimbra", and SellaTimbra runs in place of Timbra.
            if (!initproy)
            {
                mycerror += "La clase no ha sido iniciada correctamente...\n\r";
                return 1600;
            }
            if ((checkconfigitem("serial", true).IndexOf("sellatimbra") == 0) & (checkconfigitem("serial", true).IndexOf("todo") == 0))
            {
                mycerror += "El servicio no está disponible para la configuración actual...\n\r";
                return 1500;
            }
            clearValues();
            myxml = (string.IsNullOrEmpty(myxml2) ? cfilexml : myxml2);
            myrespaldo = true;
            if (!File.Exists((myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml))
            {
                myerror = 56;
                return myerror;
            }
            else if (!checkxmlrfc())
            {
                myerror = 57;
                return myerror;
            }
            else if (string.IsNullOrEmpty(_RFC))
            {
                myerror = 58;
                return myerror;
            }
            else if (!checkconfigrfc(_RFC))
            {
                myerror = 59;
                return myerror;
            }
            else
            {
                // Same result mapping as dotimbra: 60 for no UUID, then 61 for error text, and 61
                // overrides 60 because it is checked last.
                SellaTimbra();
                mytimbrado = !string.IsNullOrEmpty(myuuid);
                if (string.IsNullOrEmpty(myuuid))
                {
                    myerror = 60;
                }
                if (!string.IsNullOrEmpty(mycerror))
                {
                    myerror = 61;
                }
                return myerror;
            }
        }
        public int dotrumpf(string myxml2 = "", string respalda2 = "SI")
        {
            // Matches dosellatimbra in its serial gate, its checks and its codes, and adds one
            // step. The RFC, upper-cased, must equal a fixed value, or 59 is returned. That is the
            // same code as a configuration mismatch, so the code alone does not tell the two cases
            // apart.
            if (!initproy)
            {
                mycerror += "La clase no ha sido iniciada correctamente...\n\r";
                return 1600;
            }
            if ((checkconfigitem("serial", true).IndexOf("sellatimbra") == 0) & (checkconfigitem("serial", true).IndexOf("todo") == 0))
            {
                mycerror += "El servicio no está disponible para la configuración actual...\n\r";
                return 1500;
            }
            clearValues();
            myxml = (string.IsNullOrEmpty(myxml2) ? cfilexml : myxml2);
            myrespaldo = true;
            if (!File.Exists((myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml))
            {
                myerror = 56;
                return myerror;
            }
            else if (!checkxmlrfc())
            {
                myerror = 57;
                return myerror;
            }
            else if (string.IsNullOrEmpty(_RFC))
            {
                myerror = 58;
                return myerror;
            }
            else if (!checkconfigrfc(_RFC))
            {
                myerror = 59;
                return myerror;
            }
            else if (_RFC.ToUpper() != "XYZ010101AB1")
            {
                myerror = 59;
                return myerror;
            }
            else
            {
                // Reached only after every check has passed; the UUID and error text are then
                // mapped to 60 and 61 exactly as in dosellatimbra.
                SellaTimbra();
                mytimbrado = !string.IsNullOrEmpty(myuuid);
                if (string.IsNullOrEmpty(myuuid))
                {
                    myerror = 60;
                }
                if (!string.IsNullOrEmpty(mycerror))
                {
                    myerror = 61;
                }
                return myerror;
            }
        }
    }
}
