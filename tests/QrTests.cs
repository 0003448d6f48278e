/*
 * Tests QR image creation and reading the stamp of a stamped CFDI. QR reads each image back with
 * zbarimg, so the assertions compare the encoded text, not the image bytes. Verifica is the text
 * expected for the stamp that Muestra.Timbre appends to Muestra.Cfdi.
 */
using System.IO;
using Xunit;

namespace garraRia.Tests
{
    // QR codes (qrcode.dll, here the stand-in libqrcode.so) and reading the stamp of a stamped CFDI
    public class QrTests : Muestra
    {
        /// <summary>
        /// Built from the stamp UUID, the issuer and receiver RFCs, the Total, and fe, which holds
        /// the last eight characters of SelloCFD.
        /// </summary>
        const string Verifica = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?&id=6F3E2A10-4C5B-4D7E-9A8B-1C2D3E4F5A6B&re=AAA010101AAA&rr=XAXX010101000&tt=232.00&fe=ABCD1234";

        [Fact]
        public void Version()
        {
            // Before initwcfdi the version is empty. After it, the loaded QR library reports its
            // version.
            Assert.Equal("", w.doqrcodever());
            w.initwcfdi();
            Assert.StartsWith("qrcode.dll stand-in, libqrencode ", w.doqrcodever());
        }

        [Fact]
        public void QrCodeFast()
        {
            w.initwcfdi();
            w.doqrcodefast("Factura A-7 por 232.00", ".\\bin\\q.bmp");
            Assert.Equal("Factura A-7 por 232.00", QR("bin/q.bmp"));

            // With mybmp false the image is kept as JPEG. The .bmp asked for is replaced by q.jpg,
            // and cfilebidimensional follows the new name.
            w.mybmp = false;
            w.doqrcodefast("Otra", ".\\bin\\q.bmp");
            Assert.Equal("", w.mycerror);
            Assert.EndsWith("q.jpg", w.cfilebidimensional);
            Assert.False(File.Exists(Ruta("bin/q.bmp")));
            Assert.Equal("Otra", QR("bin/q.jpg"));

            // A file already named .jpg is written over, not deleted
            w.doqrcodefast("Tercera", ".\\bin\\q.jpg");
            Assert.Equal("Tercera", QR("bin/q.jpg"));
        }

        [Fact]
        public void NombreQrCode()
        {
            w.initwcfdi();
            Assert.Equal("f.xml", w.filenameqrcode(".\\xml\\f.xml"));
            // filenameqrcode returns the bare file name and points cfilebidimensional at the fixed
            // image bin\codebin.bmp, which the stamp tests below read.
            Assert.Equal(".\\bin\\codebin.bmp", w.cfilebidimensional);
        }

        [Fact]
        public void ExtraeTimbre()
        {
            // Replacing the closing tag appends the Complemento that holds the stamp.
            Escribe("t.xml", Cfdi.Replace("</cfdi:Comprobante>", Timbre));
            w.initwcfdi();
            Assert.Equal(0, w.doextraetimbrexml("t.xml"));
            Assert.Equal("6F3E2A10-4C5B-4D7E-9A8B-1C2D3E4F5A6B", w.myuuid);
            Assert.Equal("2026-12-01T10:05:00", w.myfechatimbrado);
            Assert.Equal("c2VsbG8gZGVsIFNBVA==", w.mysellosat);
            Assert.Equal("||1.1|6F3E2A10-4C5B-4D7E-9A8B-1C2D3E4F5A6B|2026-12-01T10:05:00|c2VsbG8gZGVsIGVtaXNvcg==ABCD1234|20001000000300022323||", w.mycadenaoriginalcomplemento);
            Assert.StartsWith("||3.3|2026-12-01T10:00:00||200.00|MXN|1|232.00|I|64000|", w.mycadenaoriginal);
            // mycodesha is the SHA-256 of mycadenaoriginal written as 64 lowercase hex characters.
            Assert.Equal(GarraRia.WS.Seguridad.Generador.GetSHA256(w.mycadenaoriginal), w.mycodesha);
            Assert.Matches("^[0-9a-f]{64}$", w.mycodesha);
            Assert.Equal(Verifica, QR("bin/codebin.bmp"));

            // The message asked for is no error
            Assert.Equal(0, w.doextraetimbrexml("t.xml", true));
            Assert.Contains("Archivo creado", w.mycerror);

            // A missing file gives 67, and a CFDI with no stamp gives 72.
            Assert.Equal(67, w.doextraetimbrexml("falta.xml"));
            Escribe("s.xml", Cfdi);
            Assert.Equal(72, w.doextraetimbrexml("s.xml"));
            Assert.Contains("UUID: ", w.mycerror);
        }

        [Fact]
        public void ExtraeTimbre32()
        {
            // CFDI 3.2 uses lowercase attribute names such as total, selloCFD and selloSAT, which
            // doextraetimbrexml32 reads.
            Escribe("t32.xml", "<?xml version='1.0' encoding='utf-8'?><cfdi:Comprobante xmlns:cfdi='http://www.sat.gob.mx/cfd/3' version='3.2' total='1160.5' sello='' noCertificado=''><cfdi:Emisor rfc='AAA010101AAA'/><cfdi:Receptor rfc='XAXX010101000'/><cfdi:Complemento><tfd:TimbreFiscalDigital xmlns:tfd='http://www.sat.gob.mx/TimbreFiscalDigital' version='1.0' UUID='0A1B2C3D-0000-4000-8000-000000000032' FechaTimbrado='2016-05-01T09:00:00' RfcProvCertif='EPR070604AB8' selloCFD='c2VsbG8zMg==EFGH5678' noCertificadoSAT='20001000000100003992' selloSAT='U0FUMzI='/></cfdi:Complemento></cfdi:Comprobante>");
            w.initwcfdi();
            Assert.Equal(0, w.doextraetimbrexml32("t32.xml"));
            Assert.Equal("0A1B2C3D-0000-4000-8000-000000000032", w.myuuid);
            Assert.Equal("U0FUMzI=", w.mysellosat);
            Assert.Equal("||1.0|0A1B2C3D-0000-4000-8000-000000000032|2016-05-01T09:00:00|c2VsbG8zMg==EFGH5678|20001000000100003992||", w.mycadenaoriginalcomplemento);
            // A total of 1160.5 shows in the QR as 1160.50, with two decimals.
            Assert.EndsWith("&tt=1160.50&fe=EFGH5678", QR("bin/codebin.bmp"));
        }
    }
}
