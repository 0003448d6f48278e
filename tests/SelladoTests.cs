/*
 * Tests the issuer settings, building and sealing a CFDI, and the error codes each job returns.
 * Most jobs need initwcfdi first, and without it they return 1600 and record that the object was
 * not started. The settings and certificate come from the bin folder copied by Muestra. A seal
 * made by dosellado is checked against the certificate in bin/norvovo.pfx.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace garraRia.Tests
{
    // The issuer's settings (bin\efactura.xml, bin\norvovo.pfx), the CFDI file and its seal
    public class SelladoTests : Muestra
    {
        [Fact]
        public void GuardaYArchivoFaltante()
        {
            // Every job here returns 1600 before initwcfdi. doinformacionemisor returns empty text
            // and leaves its message in mycerror.
            Assert.Equal(1600, w.doautosellado("f.xml"));
            Assert.Equal(1600, w.utf8(".\\xml\\f.xml"));
            Assert.Equal(1600, w.dosellado("||" + Rfc + "||"));
            Assert.Equal(1600, w.doxmlcfdi(Pares));
            Assert.Equal("", w.doinformacionemisor());
            Assert.Contains("no ha sido iniciada", w.mycerror);

            w.initwcfdi();
            // After initwcfdi, the missing f.xml gives 85 for doautosellado and 73 for utf8 and
            // doadicionacer.
            Assert.Equal(85, w.doautosellado("f.xml"));
            Assert.Equal(73, w.utf8(".\\xml\\f.xml"));
            Assert.Equal(73, w.doadicionacer("f.xml"));
        }

        [Fact]
        public void Clientes()
        {
            // doclientes needs no initwcfdi. Its fixed positions hold the name, RFC, street,
            // postal code at 8, certificate number at 13 and regime at 14. Position 12 holds the
            // certificate text checked in AdicionaCertificado.
            string[] emisor = w.doclientes();
            Assert.Equal("EMPRESA DE PRUEBA SA DE CV", emisor[0]);
            Assert.Equal(Rfc, emisor[1]);
            Assert.Equal("Av. Constitucion", emisor[2]);
            Assert.Equal("64000", emisor[8]);
            Assert.Equal(NoCertificado, emisor[13]);
            Assert.Equal("601", emisor[14]);
        }

        [Fact]
        public void InformacionEmisor()
        {
            w.initwcfdi();
            string informacion = w.doinformacionemisor();
            Assert.Contains("RFC: " + Rfc + "\r\n", informacion);
            Assert.Contains("No. de Certificado: " + NoCertificado + "\r\n", informacion);
            // Each line ends in CRLF, and the certificate is given as base64 text.
            Assert.Contains("Certificado: MII", informacion);
        }

        [Fact]
        public void XmlCfdi()
        {
            Factura("f.xml");
            Assert.Equal("3.3", Atributo("xml/f.xml", "cfdi:Comprobante", "Version"));
            Assert.Equal("232.00", Atributo("xml/f.xml", "cfdi:Comprobante", "Total"));
            // Pares has no LugarExpedicion, so this value comes from mylugarexpedicion.
            // NoCertificado and the issuer data come from the settings.
            Assert.Equal("64000", Atributo("xml/f.xml", "cfdi:Comprobante", "LugarExpedicion"));
            Assert.Equal(NoCertificado, Atributo("xml/f.xml", "cfdi:Comprobante", "NoCertificado"));
            Assert.Equal(Rfc, Atributo("xml/f.xml", "cfdi:Emisor", "Rfc"));
            Assert.Equal("601", Atributo("xml/f.xml", "cfdi:Emisor", "RegimenFiscal"));
            Assert.Equal("G03", Atributo("xml/f.xml", "cfdi:Receptor", "UsoCFDI"));
            var conceptos = Lee("xml/f.xml").GetElementsByTagName("cfdi:Concepto");
            Assert.Equal(2, conceptos.Count);
            Assert.Equal("Tuerca", conceptos[1].Attributes["Descripcion"].Value);
            Assert.Equal("32.00", Atributo("xml/f.xml", "cfdi:Impuestos", "TotalImpuestosTrasladados"));
            Assert.Equal("0.160000", Atributo("xml/f.xml", "cfdi:Traslado", "TasaOCuota"));
            // Pares has no Retencion, so the empty Retenciones container is not written.
            Assert.Equal(0, Lee("xml/f.xml").GetElementsByTagName("cfdi:Retenciones").Count);

            w.cfilexml = "";
            // An empty cfilexml makes doxmlcfdi return 104.
            Assert.Equal(104, w.doxmlcfdi(Pares));
        }

        [Fact]
        public void Utf8()
        {
            // The non-ASCII ñ checks that the rewrite keeps the text intact.
            File.WriteAllText(Ruta("xml/u.xml"), Cfdi.Replace("Tornillo", "Tornillo de acero inoxidable ñ"));
            w.initwcfdi();
            Assert.Equal(0, w.utf8(".\\xml\\u.xml"));
            Assert.Equal(NoCertificado, Atributo("xml/u.xml", "cfdi:Comprobante", "NoCertificado"));
            Assert.StartsWith("MII", Atributo("xml/u.xml", "cfdi:Comprobante", "Certificado"));
            Assert.Equal("Tornillo de acero inoxidable ñ", Atributo("xml/u.xml", "cfdi:Concepto", "Descripcion"));
            // The temporary tempo.xml must be gone once the file is rewritten.
            Assert.False(File.Exists(Ruta("xml/tempo.xml")));

            // A bare name is looked for in the xml folder, and so is its temporary copy
            Escribe("b.xml", Cfdi);
            Assert.Equal(0, w.utf8("b.xml"));
            Assert.Equal(NoCertificado, Atributo("xml/b.xml", "cfdi:Comprobante", "NoCertificado"));
        }

        [Fact]
        public void AdicionaCertificado()
        {
            Escribe("c.xml", Cfdi);
            w.initwcfdi();
            Assert.Equal(0, w.doadicionacer("c.xml"));
            Assert.Equal(NoCertificado, Atributo("xml/c.xml", "cfdi:Comprobante", "NoCertificado"));
            Assert.Equal(w.doclientes()[12], Atributo("xml/c.xml", "cfdi:Comprobante", "Certificado"));

            // A file without the attributes to fill is an error
            Escribe("n.xml", Cfdi.Replace(" Certificado=''", ""));
            // The file lacks the Certificado attribute to fill, which gives 105.
            Assert.Equal(105, w.doadicionacer("n.xml"));
        }

        [Fact]
        public void Sellado()
        {
            string cadena = "||3.3|2026-12-01T10:00:00|" + Rfc + "|232.00||";
            w.initwcfdi();
            Assert.Equal(0, w.dosellado(cadena));
            X509Certificate2 certificado = new X509Certificate2(Ruta("bin/norvovo.pfx"), "12345678a");
            // The check runs against the cadena it is given, so a single changed amount makes the
            // same seal fail.
            Assert.True(w.validaSello(certificado, w.mysealed, cadena));
            Assert.False(w.validaSello(certificado, w.mysealed, cadena.Replace("232.00", "233.00")));

            // A cadena without the issuer's RFC gives 82, and an empty one gives 79.
            Assert.Equal(82, w.dosellado("||3.3|XAXX010101000||"));
            Assert.Equal(79, w.dosellado(""));
        }

        [Fact]
        public void AutoselladoYValidaXml()
        {
            Factura("s.xml");
            Assert.Equal(0, w.doautosellado("s.xml"));
            Assert.Equal(w.mysealed, Atributo("xml/s.xml", "cfdi:Comprobante", "Sello"));
            // The cadena follows CreateXmlCFDI's attribute order. It runs Version, Serie, Folio,
            // Fecha, FormaPago, SubTotal, Moneda, Total, TipoDeComprobante, MetodoPago,
            // LugarExpedicion and NoCertificado, then the Emisor Rfc, and it ends with the
            // Traslado fields.
            Assert.StartsWith("||3.3|A|7|2026-12-01T10:00:00|01|200.00|MXN|232.00|I|PUE|64000|" + NoCertificado + "|" + Rfc + "|", w.mycadenaoriginal);
            Assert.EndsWith("|002|Tasa|0.160000|32.00||", w.mycadenaoriginal);
            Assert.True(w.validaXml("s.xml"));

            // A new object reads the cadena from the file it is given, not from the last job's
            wcfdi otro = new wcfdi();
            otro.initwcfdi();
            Assert.True(otro.validaXml("s.xml"));
            // Changing one Descripcion changes the cadena read from s2.xml, so the seal copied
            // from s.xml no longer matches for either object.
            File.WriteAllText(Ruta("xml/s2.xml"), File.ReadAllText(Ruta("xml/s.xml")).Replace("Descripcion=\"Tuerca\"", "Descripcion=\"Clavo\""));
            Assert.False(otro.validaXml("s2.xml"));
            Assert.False(w.validaXml("s2.xml"));
        }
    }
}
