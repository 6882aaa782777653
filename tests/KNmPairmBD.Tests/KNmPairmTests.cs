/*
 * Tests KNmPairm end to end against Servicio hosted in the same process. xUnit builds a new
 * instance per test, so each test starts with a freshly opened host, a client pointed at it and a
 * completed login. Console output goes into a StringWriter, so the lines the server prints for
 * each call can be asserted on. Reiniciar drops and reopens the host to end the client's session,
 * while provider data survives in Servicio's static dictionary. Aplicar and Registros fill the
 * fixed arguments of the two provider calls and leave the returned count in cuenta.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Xunit;

namespace KNmPairmBD.Tests
{
    // Every test goes through KNmPairm as the Delphi client does, against the stand-in service hosted in-process
    // at one loopback address, so they all stay in this one class.
    public class KNmPairmTests : IDisposable
    {
        /// <summary>
        /// Port 18523 differs from the example's default 8523, so a separately running service does
        /// not collide with the test host.
        /// </summary>
        private const string Base = "net.tcp://localhost:18523/";
        private readonly StringWriter impreso = new StringWriter();
        /// <summary>
        /// Field initializers run before the constructor body, so the host is already listening
        /// when the constructor logs in.
        /// </summary>
        private ServiceHost host = KNmPairmWCF.Servicio.Hospedar(Base + "KNmPairmWCF");
        private readonly KNmPairm kactus = new KNmPairm();
        private readonly object[] login = { "ADMIN", "clave" };
        private object dataOut;
        private string error;
        private object ownerData = null;
        private int cuenta;

        public KNmPairmTests()
        {
            // Output is redirected before logging in so that the server's ProgramLogin line is
            // captured too. SesionPerdida_ConectaYEntraDeNuevo counts it as the first of three.
            Console.SetOut(impreso);
            kactus.Set_Appserver(Base, "KNmPairmWCF");
            Assert.Equal(0, kactus.ProgramLogin(login, out dataOut, out error));
        }

        public void Dispose()
        {
            host.Abort();
        }

        /// <summary>
        /// Aborting ends the server side of the session, so the next call meets a new Servicio
        /// whose logueado is false. proveedores is static and keeps its entries.
        /// </summary>
        private void Reiniciar()
        {
            host.Abort();
            host = KNmPairmWCF.Servicio.Hospedar(Base + "KNmPairmWCF");
        }

        private object Aplicar(string proveedor, object delta)
        {
            return kactus.AS_ApplyUpdates(proveedor, delta, -1, out cuenta, ref ownerData);
        }

        private object Registros(string proveedor, object parametros = null, string commandText = "")
        {
            return kactus.AS_GetRecords(proveedor, -1, out cuenta, 0, commandText, ref parametros, ref ownerData);
        }

        [Fact]
        public void ProgramLogin_AceptaUsuarioYRechazaUsuarioVacio()
        {
            Assert.Equal(login, dataOut);
            Assert.Equal("", error);
            Assert.Equal(1, kactus.ProgramLogin(new object[] { "", "clave" }, out dataOut, out error));
            Assert.Contains("Usuario vacío", error);
        }

        [Fact]
        public void DatosDelProveedor_SeGuardanYSeLeen()
        {
            byte[] delta = { 1, 2, 3 };
            // Servicio returns null here, and the test expects the client to hand it back as
            // DBNull.Value. The next cuenta of 0 is the server's ErrorCount, and the later 1 is
            // its RecsOut.
            Assert.Same(DBNull.Value, Aplicar("CLIENTES", delta));
            Assert.Equal(0, cuenta);
            Assert.Equal(delta, Registros("CLIENTES"));
            Assert.Equal(1, cuenta);
            Assert.Contains("CLIENTES", ((string)kactus.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void AS_GetParams_DevuelveLoGuardado()
        {
            Aplicar("PARAMS", "parametros");
            Assert.Equal("parametros", kactus.AS_GetParams("PARAMS", ref ownerData));
        }

        [Fact]
        public void AS_RowRequest_DevuelveLaFila()
        {
            Assert.Equal("fila", kactus.AS_RowRequest("CLIENTES", "fila", 1, ref ownerData));
        }

        [Fact]
        public void AS_DataRequest_DevuelveElPrimerDato()
        {
            Assert.Equal("dato", kactus.AS_DataRequest("CLIENTES", new object[] { "dato", 2 }));
        }

        [Fact]
        public void AS_Execute_LlegaAlServidor()
        {
            object parametros = "p";
            kactus.AS_Execute("CLIENTES", "DELETE", ref parametros, ref ownerData);
            // Texto quotes strings and prints null as null, so this is the exact line Recibe
            // writes for this call.
            Assert.Contains("AS_Execute \"CLIENTES\" \"DELETE\" \"p\" null", impreso.ToString());
        }

        [Fact]
        public void Generic_DevuelveCuentaYDatos()
        {
            Assert.Equal(2, kactus.Generic(new object[] { "a", "b" }, out dataOut));
            Assert.Equal(new object[] { "a", "b" }, dataOut);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFecha()
        {
            Assert.InRange(kactus.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasYAsignaEmpresa_LleganAlServidor()
        {
            kactus.ActualizarSalidas("NOM001");
            kactus.AsignaEmpresa(new object[] { "EMP1" });
            Assert.Contains("ActualizarSalidas \"NOM001\"", impreso.ToString());
            Assert.Contains("AsignaEmpresa [\"EMP1\"]", impreso.ToString());
        }

        [Fact]
        public void BuscarPathProgramaArregloYGenerarRMT_DevuelvenLaRespuesta()
        {
            kactus.BuscarPathProgramaArreglo(new object[] { "NOM001" }, "", "A", "ADMIN", out dataOut);
            Assert.Equal(new object[] { "NOM001" }, dataOut);
            Assert.Equal(3, kactus.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL_DevuelveResultadoDatosYError()
        {
            Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            kactus.Dispose();
            // After Dispose the test expects a COMException instead of a reconnect.
            Assert.Throws<COMException>(() => kactus.Generic(new object[] { "a" }, out dataOut));
        }

        [Fact]
        public void DBNullDeCOM_SeEnviaComoValorVacio()
        {
            // A COM null variant arrives in .NET as DBNull.Value. The test expects the client to
            // send it as a one-element array holding an empty string, which Generic counts as 1
            // and echoes back.
            Assert.Equal(1, kactus.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
            Assert.Equal("", kactus.AS_DataRequest("CLIENTES", DBNull.Value));
            Aplicar("VACIOS", "x");
            Registros("VACIOS", DBNull.Value, null);
            // The expected fields follow Recibe's order: provider, Count -1, Options 0, the null
            // CommandText as an empty string, the DBNull Params as [""], and OwnerData null.
            Assert.Contains("AS_GetRecords \"VACIOS\" -1 0 \"\" [\"\"] null", impreso.ToString());
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMExceptionConSuTexto()
        {
            // Guardado faults for a provider that was never stored. The test expects that fault's
            // text to reach the COMException message.
            COMException ex = Assert.Throws<COMException>(() => Registros("INEXISTENTE"));
            Assert.Contains("INEXISTENTE", ex.Message);
        }

        [Fact]
        public void SesionPerdida_ConectaYEntraDeNuevo()
        {
            // This entry is stored before both restarts, and because proveedores is static the
            // read after the second restart still finds it.
            Aplicar("RECONEXION", "r");
            Reiniciar();
            Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, dataOut);
            Reiniciar();
            Assert.Equal("r", Registros("RECONEXION"));
            // One login comes from the constructor and one after each Reiniciar, so the client is
            // expected to log in again by itself with the same user and password.
            Assert.Equal(3, impreso.ToString().Split('\n').Count(l => l.StartsWith("ProgramLogin [\"ADMIN\", \"clave\"]")));
        }

        [Fact]
        public void SesionPerdida_GenericAvisaDeLaInactividad()
        {
            Reiniciar();
            // Unlike EjecutarSQL and AS_GetRecords in the test above, Generic is expected not to
            // reconnect but to report the lost session.
            COMException ex = Assert.Throws<COMException>(() => kactus.Generic(new object[] { "a" }, out dataOut));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
        }

        [Fact]
        public void SesionPerdida_ProgramLoginSinServidorDevuelveCeroConElError()
        {
            host.Abort();
            // With no server the expected return is 0, the same value a successful login gives.
            // Only the non-empty error and a dataOut of 0 tell the two apart.
            Assert.Equal(0, kactus.ProgramLogin(login, out dataOut, out error));
            Assert.Equal(0, dataOut);
            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}
