// Stand-in for xsltc.exe (the .NET Framework's XSLT compiler, Windows only): compiles a stylesheet into an
// assembly whose type, named after the assembly, XslCompiledTransform.Load(Type) takes.
// Use: mono xsltc.exe stylesheet.xslt norvovo33.dll
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using System.Xml.Xsl;

class xsltc
{
    static int Main(string[] args)
    {
        string salida = Path.GetFullPath(args[1]);
        string nombre = Path.GetFileNameWithoutExtension(salida);
        AssemblyBuilder ensamblado = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(nombre), AssemblyBuilderAccess.Save, Path.GetDirectoryName(salida));
        ModuleBuilder modulo = ensamblado.DefineDynamicModule(nombre, Path.GetFileName(salida));
        TypeBuilder tipo = modulo.DefineType(nombre, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Abstract);
        using (XmlReader hoja = XmlReader.Create(args[0]))
        {
            var errores = XslCompiledTransform.CompileToType(hoja, XsltSettings.Default, new XmlUrlResolver(), false, tipo, null);
            if (errores.HasErrors)
            {
                foreach (var error in errores) Console.Error.WriteLine(error);
                return 1;
            }
        }
        tipo.CreateType();
        ensamblado.Save(Path.GetFileName(salida));
        return 0;
    }
}
