/* Stand-in for qrcode.dll (a Windows QR code library that can't be had here), built as libqrcode.so so that
 * Mono resolves [DllImport("qrcode.dll")] to it. The encoding is handed to libqrencode; the symbol is written
 * as a 24-bit BMP. File names come from Windows paths: "\\" is read as "/".
 * Strings returned are malloc'd: Mono frees them. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <qrencode.h>

#define ESCALA 4
#define MARGEN 4

static void pon32(unsigned char *p, unsigned int v)
{
    p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24;
}

char *QRCodeLibVer(void)
{
    char texto[80];
    snprintf(texto, sizeof texto, "qrcode.dll stand-in, libqrencode %s", QRcode_APIVersionString());
    return strdup(texto);
}

char *FastQRCode(const char *texto, const char *archivo)
{
    char *nombre = strdup(archivo), *c;
    QRcode *qr = QRcode_encodeString(texto, 0, QR_ECLEVEL_M, QR_MODE_8, 1);
    FILE *f;
    for (c = nombre; *c; c++)
        if (*c == '\\') *c = '/';
    if (qr == NULL || (f = fopen(nombre, "wb")) == NULL) {
        free(nombre);
        if (qr) QRcode_free(qr);
        return strdup("FastQRCode: no se pudo generar el archivo");
    }
    int lado = (qr->width + 2 * MARGEN) * ESCALA, fila = (lado * 3 + 3) & ~3;
    unsigned char cab[54] = { 'B', 'M' }, *renglon = malloc(fila);
    pon32(cab + 2, 54 + fila * lado);
    pon32(cab + 10, 54);
    pon32(cab + 14, 40);
    pon32(cab + 18, lado);
    pon32(cab + 22, lado);
    cab[26] = 1;
    cab[28] = 24;
    pon32(cab + 34, fila * lado);
    fwrite(cab, 1, 54, f);
    for (int y = lado - 1; y >= 0; y--) {   /* BMP rows go bottom-up */
        memset(renglon, 255, fila);
        for (int x = 0; x < lado; x++) {
            int mx = x / ESCALA - MARGEN, my = y / ESCALA - MARGEN;
            if (mx >= 0 && my >= 0 && mx < qr->width && my < qr->width && (qr->data[my * qr->width + mx] & 1))
                memset(renglon + x * 3, 0, 3);
        }
        fwrite(renglon, 1, fila, f);
    }
    fclose(f);
    free(renglon);
    free(nombre);
    QRcode_free(qr);
    return NULL;
}
