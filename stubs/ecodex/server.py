#!/usr/bin/env python3
"""Stand-in for the Ecodex web services (Seguridad, Timbrado, Comprobantes, Clientes, Repositorio), which can't be
had here: a SOAP 1.1 server on 127.0.0.1 with the operations that wcfdi calls, in the real services' message shapes.
It keeps what it stamps in memory, by UUID and by the TransaccionID of the stamping call. Its seals are stand-ins:
SelloSAT is base64 of a SHA-256 over the stamp's cadena, and SellaTimbraXML seals with one over the document's values.
As a sign-in stand-in it does not check integrator ids: a Token is taken when a session was given to the RFC.
Use: python3 server.py PORT [TIMBRES_ASIGNADOS]"""
import base64
import datetime
import hashlib
import sys
import uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

E = 'http://Ecodex.WS.Model/2011/CFDI'
CFDI = '{http://www.sat.gob.mx/cfd/3}'
TFD = 'http://www.sat.gob.mx/TimbreFiscalDigital'
XSI = 'http://www.w3.org/2001/XMLSchema-instance'
SERVICIOS = ('/ServicioSeguridad.svc', '/ServicioTimbrado.svc', '/ServicioClientes.svc',
             '/ServicioComprobantes.svc', '/ServicioRepositorio.svc')
for prefijo, ns in (('cfdi', CFDI[1:-1]), ('tfd', TFD), ('xsi', XSI)):
    ET.register_namespace(prefijo, ns)

TIMBRES = int(sys.argv[2]) if len(sys.argv) > 2 else 100
INICIO = datetime.datetime.now().replace(microsecond=0)
sesiones = {}       # RFC -> session values given to it
timbrados = {}      # UUID -> {rfc, xml, estatus, nocertificado}
transacciones = {}  # TransaccionID of the stamping call -> UUID


class Falla(Exception):
    """A SOAP fault whose detail is a FallaServicio, FallaSesion or FallaValidacion."""
    def __init__(self, tipo, descripcion, rfc=''):
        super().__init__(descripcion)
        self.tipo, self.descripcion, self.rfc = tipo, descripcion, rfc


class Crudo(str):
    """Element content that is already XML."""


def elementos(pares):
    salida = ''
    for nombre, valor in pares:
        if valor is None:
            salida += '<%s xmlns:i="%s" i:nil="true"/>' % (nombre, XSI)
        elif isinstance(valor, list):
            salida += '<%s>%s</%s>' % (nombre, elementos(valor), nombre.split()[0])
        else:
            texto = valor if isinstance(valor, Crudo) else escape(str(valor).lower() if isinstance(valor, bool) else str(valor))
            salida += '<%s>%s</%s>' % (nombre, texto, nombre.split()[0])
    return salida


def cadena(nodo):
    """'||', each attribute value of nodo and of the elements inside it, '|' after each, then '|'."""
    valores = []

    def recorre(e):
        valores.extend(v + '|' for k, v in e.attrib.items()
                       if k not in ('Sello', 'Certificado') and not k.endswith('}schemaLocation'))
        for hijo in e:
            if hijo.tag not in (CFDI + 'Complemento', CFDI + 'Addenda'):
                recorre(hijo)
    recorre(nodo)
    return '||' + ''.join(valores) + '|'


def sha256_base64(texto):
    return base64.b64encode(hashlib.sha256(texto.encode('utf-8')).digest()).decode()


def valida_sesion(d):
    if not d.get('Token') or not sesiones.get(d.get('RFC')):
        raise Falla('FallaSesion', 'Sesión inválida: no se obtuvo token para el RFC %s' % d.get('RFC'), d.get('RFC'))


def timbra(d, sellar):
    rfc = d.get('RFC')
    try:
        raiz = ET.fromstring((d.get('DatosXML') or '').lstrip('\ufeff').encode('utf-8'))
    except ET.ParseError as e:
        raise Falla('FallaValidacion', 'El XML no es válido: %s' % e, rfc)
    if raiz.tag != CFDI + 'Comprobante':
        raise Falla('FallaValidacion', 'El documento no es un cfdi:Comprobante', rfc)
    if sellar:
        raiz.set('Sello', sha256_base64(cadena(raiz)))
    if not raiz.get('Sello'):
        raise Falla('FallaValidacion', 'El comprobante no está sellado', rfc)
    if raiz.find('.//{%s}TimbreFiscalDigital' % TFD) is not None:
        raise Falla('FallaValidacion', 'El comprobante ya está timbrado', rfc)
    emisor = raiz.find(CFDI + 'Emisor')
    if emisor is None or emisor.get('Rfc') != rfc:
        raise Falla('FallaValidacion', 'El RFC del emisor no es el de la solicitud', rfc)
    folio = str(uuid.uuid4()).upper()
    tfd = ET.Element('{%s}TimbreFiscalDigital' % TFD)
    tfd.set('{%s}schemaLocation' % XSI, TFD + ' http://www.sat.gob.mx/sitio_internet/cfd/TimbreFiscalDigital/TimbreFiscalDigitalv11.xsd')
    for nombre, valor in (('Version', '1.1'), ('UUID', folio), ('FechaTimbrado', datetime.datetime.now().strftime('%Y-%m-%dT%H:%M:%S')),
                          ('RfcProvCertif', 'EPR070604AB8'), ('SelloCFD', raiz.get('Sello')), ('NoCertificadoSAT', '20001000000300022323')):
        tfd.set(nombre, valor)
    tfd.set('SelloSAT', sha256_base64(cadena(tfd) + '|'))
    complemento = raiz.find(CFDI + 'Complemento')
    if complemento is None:
        complemento = ET.Element(CFDI + 'Complemento')
        addenda = raiz.find(CFDI + 'Addenda')
        raiz.insert(list(raiz).index(addenda) if addenda is not None else len(raiz), complemento)
    complemento.append(tfd)
    documento = '<?xml version="1.0" encoding="utf-8"?>' + ET.tostring(raiz, encoding='unicode')
    timbrados[folio] = {'rfc': rfc, 'xml': documento, 'estatus': 'Vigente', 'nocertificado': raiz.get('NoCertificado', '')}
    transacciones[int(d['TransaccionID'])] = folio
    return [('Advertencias', []), ('ComprobanteXML', [('DatosXML', documento)]), ('TransaccionID', d['TransaccionID'])]


def busca(d):
    folio = (d.get('UUID') or transacciones.get(int(d.get('TransaccionOriginal') or 0)) or '').upper()
    timbre = timbrados.get(folio)
    if timbre is None or timbre['rfc'] != d.get('RFC'):
        raise Falla('FallaValidacion', 'No se encontró el comprobante %s del RFC %s' % (folio or d.get('TransaccionOriginal'), d.get('RFC')), d.get('RFC'))
    return folio, timbre


def cancela(d):
    timbre = timbrados.get((d.get('UUID') or '').upper())
    cancelada = timbre is not None and timbre['rfc'] == d.get('RFC') and timbre['estatus'] == 'Vigente'
    if cancelada:
        timbre['estatus'] = 'Cancelado'
    return [('Cancelada', cancelada), ('TransaccionID', d['TransaccionID'])]


def obtener_token(d):
    sesion = str(uuid.uuid4())
    sesiones.setdefault(d.get('RFC'), []).append(sesion)
    return [('Token', sesion), ('TransaccionID', d['TransaccionID'])]


def estatus_timbrado(d):
    folio, timbre = busca(d)
    codigo = '1' if timbre['estatus'] == 'Vigente' else '2'
    return [('Estatus', [('UUID', folio), ('Codigo', codigo), ('Descripcion', timbre['estatus']),
                         ('UltimaActualizacion', INICIO.isoformat())]), ('TransaccionID', d['TransaccionID'])]


def obtener_timbrado(d):
    return [('ComprobanteXML', [('DatosXML', busca(d)[1]['xml'])]), ('TransaccionID', d['TransaccionID'])]


def estatus_cuenta(d):
    propios = [t for t in timbrados.values() if t['rfc'] == d.get('RFC')]
    certificados = sorted(set(t['nocertificado'] for t in propios))
    lista = Crudo(''.join('<a:string>%s</a:string>' % escape(c) for c in certificados))
    return [('Estatus', [('RFC', d.get('RFC')), ('Codigo', '1'), ('Descripcion', 'Cuenta activa'),
                         ('FechaInicio', INICIO.isoformat()), ('FechaFin', (INICIO + datetime.timedelta(days=365)).isoformat()),
                         ('TimbresAsignados', TIMBRES), ('TimbresDisponibles', TIMBRES - len(propios)),
                         ('Certificados xmlns:a="http://schemas.microsoft.com/2003/10/Serialization/Arrays"', lista)]),
            ('TransaccionID', d['TransaccionID'])]


# request wrapper -> (response wrapper, work, needs a session)
OPERACIONES = {
    'SolicitudObtenerToken': ('RespuestaObtenerToken', obtener_token, False),
    'SolicitudTimbraXML': ('RespuestaTimbraXML', lambda d: timbra(d, False), True),
    'SolicitudSellaTimbraXML': ('RespuestaSellaTimbraXML', lambda d: timbra(d, True), True),
    'SolicitudCancelaTimbrado': ('RespuestaCancelaTimbrado', cancela, True),
    'SolicitudCancelaComprobante': ('RespuestaCancelaComprobante', cancela, True),
    'SolicitudEstatusTimbrado': ('RespuestaEstatusTimbrado', estatus_timbrado, True),
    'SolicitudObtenerTimbrado': ('RespuestaObtenerTimbrado', obtener_timbrado, True),
    'SolicitudEstatusCuenta': ('RespuestaEstatusCuenta', estatus_cuenta, True),
}
DETALLE = {'FallaServicio': ('RFC', 'Numero', 'Descripcion', 'Evento'),
           'FallaSesion': ('RFC', 'Estatus', 'Descripcion'),
           'FallaValidacion': ('RFC', 'Numero', 'Descripcion', 'Nodo', 'Antecedente', 'Sugerencia', 'Evento')}


def atiende(cuerpo):
    """Returns (HTTP status, SOAP body content) for a request envelope."""
    try:
        solicitud = ET.fromstring(cuerpo).find('{http://schemas.xmlsoap.org/soap/envelope/}Body')[0]
        nombre = solicitud.tag.split('}')[-1]
        if nombre not in OPERACIONES:
            raise Falla('FallaServicio', 'Operación no disponible: %s' % nombre)
        datos = {}
        for hijo in solicitud.iter():
            local = hijo.tag.split('}')[-1]
            datos[local] = None if hijo.get('{%s}nil' % XSI) == 'true' else (hijo.text or '')
        respuesta, trabajo, con_sesion = OPERACIONES[nombre]
        if con_sesion:
            valida_sesion(datos)
        return 200, '<%s xmlns="%s">%s</%s>' % (respuesta, E, elementos(trabajo(datos)), respuesta)
    except Falla as f:
        valores = {'RFC': f.rfc, 'Numero': 0, 'Estatus': 0, 'Descripcion': f.descripcion}
        detalle = elementos([(n, valores.get(n)) for n in DETALLE[f.tipo]])
        return 500, ('<s:Fault><faultcode>s:Client</faultcode><faultstring xml:lang="es-MX">%s</faultstring>'
                     '<detail><%s xmlns="%s">%s</%s></detail></s:Fault>') % (escape(f.descripcion), f.tipo, E, detalle, f.tipo)


class Manejador(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def do_POST(self):
        cuerpo = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        estado, sobre = 404, b''
        if self.path in SERVICIOS:
            estado, contenido = atiende(cuerpo)
            sobre = ('<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>%s</s:Body></s:Envelope>'
                     % contenido).encode('utf-8')
        self.send_response(estado)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(sobre)))
        self.end_headers()
        self.wfile.write(sobre)

    def log_message(self, formato, *args):
        pass


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Manejador).serve_forever()
