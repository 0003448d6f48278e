/*
 * Gets a session token from the security web service and returns it as a lowercase hex SHA-256
 * digest. Token calls Token2 with a throwaway debug string; Token2 asks the service for a session,
 * hashes "integrador|sesion" and appends trace lines to debug.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace GarraRia.WS
{
    public class Seguridad
    {
        public static class Generador
        {
            // Token de sesión para los servicios de Ecodex
            public static string Token(string rfc, string integrador)
            {
                string debug = "";
                return Token2(rfc, integrador, ref debug);
            }

            public static string Token2(string rfc, string integrador, ref string debug)
            {
                string token = "";
                try
                {
                    // The value is passed by ref, so the service may change it.
                    long transaccion = new Random().Next();
                    using (garraRia.SrvSecurity.SeguridadClient sc = new garraRia.SrvSecurity.SeguridadClient())
                    {
                        string sesion = sc.ObtenerToken(rfc, ref transaccion);
                        // For integrador "A" and session "B", the digest of "A|B" is hashed.
                        token = Hash(String.Format("{0}|{1}", integrador, sesion));
                        debug += "Sesion: " + sesion + "\r\n";
                        debug += "Token: " + token + "\r\n";
                    }
                }
                catch (Exception ex)
                {
                    // On any exception the token stays empty, so callers must check for "".
                    debug += "Token: " + ex.Message + "\r\n";
                }
                return token;
            }

            public static string GetSHA256(string texto)
            {
                using (SHA256 sha256 = new SHA256CryptoServiceProvider())
                {
                    byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(texto));
                    // Removing the dashes leaves 64 hex characters.
                    return BitConverter.ToString(hash).Replace("-", "").ToLower();
                }
            }

            public static string Hash(string texto)
            {
                return GetSHA256(texto);
            }
        }
    }
}
