/*
 * Tests drive the stamping workflow of the shared object w from Muestra, from token and stamping
 * through status, retrieval, cancellation and account queries. Each do* call returns 0 on success
 * or a numeric code on refusal, and the tests read results back from w's my* fields, such as
 * myuuid, mycerror and myestatustimbrado. Timbrado is the common setup, so every later query works
 * on a document that is already stamped.
 */
using System.IO;
using Xunit;

namespace garraRia.Tests
{
    // The Ecodex services (here the stand-in of stubs/ecodex): token, stamping, status, retrieval, cancel, account
    public class TimbradoTests : Muestra
    {
        // A CFDI made by doxmlcfdi, sealed by doautosellado and stamped by dotimbra
        string Timbrado(string nombre)
        {
            // Sealing has to succeed before stamping, because the service refuses an unsealed CFDI
            // with code 55.
            Factura(nombre);
            Assert.Equal(0, w.doautosellado(nombre));
            Assert.Equal(0, w.dotimbra(nombre));
            // myuuid keeps the UUID of the last stamp, and it is the key for the later status,
            // retrieval and cancel calls.
            return w.myuuid;
        }

        [Fact]
        public void Token()
        {
            w.initwcfdi();
            w.dotoken();
            // Only the debug text is checked, which must hold 64 lowercase hex digits followed by
            // CRLF.
            Assert.Matches("Token: [0-9a-f]{64}\r\n", w.mydebug);
        }

        [Fact]
        public void Timbra()
        {
            string uuid = Timbrado("t.xml");
            // Matches 36 uppercase hex digits and dashes in the usual 8-4-4-4-12 layout.
            Assert.Matches("^[0-9A-F-]{36}$", uuid);
            Assert.Equal(uuid, Atributo("xml/t.xml", "tfd:TimbreFiscalDigital", "UUID"));
            Assert.Equal(w.mysealed, Atributo("xml/t.xml", "tfd:TimbreFiscalDigital", "SelloCFD"));
            // The SEALLED_ copy keeps the same seal in Sello that the stamp records as SelloCFD.
            Assert.Equal(w.mysealed, Atributo("xml/SEALLED_t.xml", "cfdi:Comprobante", "Sello"));
            // The QR text from bin/codebin.bmp must carry the UUID, the issuer Rfc, the receiver
            // and the total 232.00.
            Assert.Contains("&id=" + uuid + "&re=" + Rfc + "&rr=XAXX010101000&tt=232.00&fe=", QR("bin/codebin.bmp"));
            Assert.True(w.validaXml("t.xml"));

            // Stamping the same file a second time is refused with 55.
            Assert.Equal(55, w.dotimbra("t.xml"));
            Assert.Contains("El documento está timbrado", w.mycerror);

            // A CFDI that the service refuses (not sealed) keeps its name
            Factura("n.xml");
            Assert.Equal(55, w.dotimbra("n.xml"));
            Assert.Contains("no está sellado", w.mycerror);
            Assert.True(File.Exists(Ruta("xml/n.xml")));
        }

        [Fact]
        public void TimbraXml()
        {
            Factura("x.xml");
            Assert.Equal(0, w.dotimbraxml("x.xml"));
            Assert.Equal(w.myuuid, Atributo("xml/x.xml", "tfd:TimbreFiscalDigital", "UUID"));
        }

        [Fact]
        public void SellaTimbra()
        {
            Factura("o.xml");
            Assert.Equal(0, w.dosellatimbra("o.xml"));
            Assert.Equal(w.myuuid, Atributo("xml/o.xml", "tfd:TimbreFiscalDigital", "UUID"));
            Assert.NotEqual("", Atributo("xml/o.xml", "cfdi:Comprobante", "Sello"));
            // The ONLY_ copy keeps the unsealed input, so its Sello is empty.
            Assert.Equal("", Atributo("xml/ONLY_o.xml", "cfdi:Comprobante", "Sello"));
            Assert.Equal(61, w.dosellatimbra("o.xml"));

            // A CFDI that the service refuses (stamped already) keeps its name
            Escribe("v.xml", Cfdi.Replace("</cfdi:Comprobante>", Timbre));
            Assert.Equal(61, w.dosellatimbra("v.xml"));
            Assert.Contains("ya está timbrado", w.mycerror);
            Assert.True(File.Exists(Ruta("xml/v.xml")));

            Factura("p.xml");
            Assert.Equal(59, w.dotrumpf("p.xml"));
        }

        [Fact]
        public void Estatus()
        {
            string uuid = Timbrado("e.xml");
            // The transaction number is taken right after stamping, so the lookup by transaction
            // below refers to this stamp.
            long transaccion = w.mytokentimbrado;
            Assert.Equal(0, w.doestatustimbradoxml("e.xml"));
            // The elements are a code, the state, a date text and the UUID.
            Assert.Equal(new[] { "1", "Vigente", "fecha.inaccesible", uuid }, w.myestatustimbrado);
            Assert.Equal(0, w.doestatustimbrado(0, uuid));
            Assert.Equal(uuid, w.myestatustimbrado[3]);
            // A transaction with an empty UUID resolves to the same document as a UUID with
            // transaction 0.
            Assert.Equal(0, w.doestatustimbrado(transaccion, ""));
            Assert.Equal(uuid, w.myestatustimbrado[3]);
            Assert.Equal(0, w.domyestatustimbrado(Rfc, uuid));
            Assert.Equal("Vigente", w.myestatustimbrado[1]);

            // With neither key given the call returns 95, while an unknown UUID returns 98.
            Assert.Equal(95, w.doestatustimbrado(0, ""));
            Assert.Equal(98, w.doestatustimbrado(0, "00000000-0000-0000-0000-000000000000"));
            Assert.Contains("No se encontró el comprobante", w.mycerror);
        }

        [Fact]
        public void ObtenerTimbrado()
        {
            string uuid = Timbrado("e.xml");
            // cfilexml names the output file, and the retrieved text must equal the stamped e.xml.
            w.cfilexml = "r.xml";
            Assert.Equal(0, w.doobtenertimbrado(0, uuid));
            Assert.Equal(File.ReadAllText(Ruta("xml/e.xml")), File.ReadAllText(Ruta("xml/r.xml")));
            Assert.Equal(uuid, w.myuuid);

            w.cfilexml = "";
            Assert.Equal(0, w.domyobtenertimbrado(Rfc, uuid));
            // With cfilexml empty, retrieval writes exactly one NORVOVO_ file that ends in the
            // UUID.
            string[] copias = Directory.GetFiles(Ruta("xml"), "NORVOVO_*" + uuid + ".xml");
            Assert.Single(copias);
            Assert.Equal(w.myobtenertimbrado, File.ReadAllText(copias[0]));
            Assert.Equal(102, w.doobtenertimbrado(0, "00000000-0000-0000-0000-000000000000"));
        }

        [Fact]
        public void Cancela()
        {
            string uuid = Timbrado("c.xml");
            Assert.Equal(0, w.docancelatimbrado("c.xml"));
            w.doestatustimbrado(0, uuid);
            Assert.Equal("Cancelado", w.myestatustimbrado[1]);
            // A second cancel of the same UUID returns 66.
            Assert.Equal(66, w.docancelatimbrado("", uuid));
            Assert.Contains("No se pudo cancelar el UUID: [" + uuid + "]", w.mycerror);

            uuid = Timbrado("d.xml");
            Assert.Equal(0, w.domycancelatimbrado(Rfc, uuid));
            Assert.Equal(66, w.domycancelatimbrado(Rfc, uuid));

            uuid = Timbrado("s.xml");
            Assert.Equal(0, w.docancelasellotimbrado("s.xml"));
            // Cancelling again through the seal-based call returns 77.
            Assert.Equal(77, w.docancelasellotimbrado("s.xml"));
            w.doestatustimbrado(0, uuid);
            Assert.Equal("Cancelado", w.myestatustimbrado[1]);
        }

        [Fact]
        public void EstatusClientes()
        {
            w.initwcfdi();
            Assert.Equal(0, w.doestatusclientes());
            // Index 1 is the count still available and index 2 the count used, so one stamp turns
            // 40 and 60 into 39 and 61.
            int disponibles = int.Parse(w.myestatusclientes[1]), usados = int.Parse(w.myestatusclientes[2]);
            Assert.Equal("100", w.myestatusclientes[0]);

            Timbrado("t.xml");
            Assert.Equal(0, w.domyestatusclientes(Rfc));
            Assert.Equal(disponibles - 1, int.Parse(w.myestatusclientes[1]));
            Assert.Equal(usados + 1, int.Parse(w.myestatusclientes[2]));
            Assert.Equal("Cuenta activa", w.myestatusclientes[5]);
            Assert.Equal(NoCertificado, w.myestatusclientes[6]);

            // An empty RFC returns 92.
            Assert.Equal(92, w.domyestatusclientes(""));
        }
    }
}
