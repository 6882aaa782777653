// Does the Delphi client's part, which can't run here: creates KNmPairm as the client does through COM,
// logs in to the KNmPairmWCF service and makes a few calls, printing each result.
using System;
using System.Text;
using KNmPairmBD;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Optional arguments in order are base address, service name, user, password and SQL. Each
        /// missing one takes the default beside it, so running with no arguments targets
        /// KNmPairmWCF on local port 8523.
        /// </summary>
        public static void Main(string[] args)
        {
            string baseAddress = args.Length > 0 ? args[0] : "net.tcp://localhost:8523/";
            string serviceName = args.Length > 1 ? args[1] : "KNmPairmWCF";
            string user = args.Length > 2 ? args[2] : "ADMIN";
            string password = args.Length > 3 ? args[3] : "clave";
            string sql = args.Length > 4 ? args[4] : "SELECT * FROM EMPRESAS";

            KNmPairm kactus = new KNmPairm();
            kactus.Set_Appserver(baseAddress, serviceName);
            object dataOut;
            string error;
            int login = kactus.ProgramLogin(new object[] { user, password }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + error);
            // 1 is the failure code ProgramLogin gives, as Servicio does for an empty user, so the
            // client is disposed and nothing else is called.
            if (login == 1)
            {
                kactus.Dispose();
                return;
            }
            Console.WriteLine("BuscarFechaServidor: " + kactus.BuscarFechaServidor());

            int errorCount;
            object ownerData = null;
            object parametros = DBNull.Value;
            // Servicio keeps the delta under its provider name, so the AS_GetRecords below reads
            // back the same bytes and prints delta.
            kactus.AS_ApplyUpdates("EMPRESAS", Encoding.UTF8.GetBytes("delta"), -1, out errorCount, ref ownerData);
            Console.WriteLine("AS_ApplyUpdates: ErrorCount " + errorCount);
            int recsOut;
            byte[] registros = (byte[])kactus.AS_GetRecords("EMPRESAS", -1, out recsOut, 0, null, ref parametros, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString(registros));

            object sqlOut;
            int resultado = kactus.EjecutarSQL(new object[] { sql }, out sqlOut, out error);
            // Servicio echoes the input array, so with the defaults this prints 0, the SQL text
            // and an empty error.
            Console.WriteLine("EjecutarSQL: " + resultado + " " + string.Join(" ", (object[])sqlOut) + " " + error);
            kactus.Dispose();
        }
    }
}
