// Stand-in for the Kactus application server's KNmPairmWCF service, which can't be had here:
// it answers the IKNmPairmWCF contract from what it receives and prints one line for each call.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using KNmPairmBD.ServiceReference;

namespace KNmPairmWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servicio : IKNmPairmWCF
    {
        private static readonly ConcurrentDictionary<string, object> proveedores = new ConcurrentDictionary<string, object>();
        private bool logueado = false;

        public static void Main(string[] args)
        {
            string direccion = args.Length > 0 ? args[0] : "net.tcp://localhost:8523/KNmPairmWCF";
            ServiceHost host = Hospedar(direccion);
            Console.WriteLine("KNmPairmWCF escucha en " + direccion + " (Enter para terminar)");
            Console.ReadLine();
            host.Abort();
        }

        public static ServiceHost Hospedar(string direccion)
        {
            ServiceHost host = new ServiceHost(typeof(Servicio));
            host.AddServiceEndpoint(typeof(IKNmPairmWCF), new NetTcpBinding(SecurityMode.None), direccion);
            host.Open();
            return host;
        }

        private static string Texto(object valor)
        {
            if (valor == null)
            {
                return "null";
            }
            if (valor is string)
            {
                return "\"" + valor + "\"";
            }
            if (valor is IEnumerable)
            {
                return "[" + string.Join(", ", ((IEnumerable)valor).Cast<object>().Select(Texto)) + "]";
            }
            return valor.ToString();
        }

        private void Recibe(string operacion, params object[] recibido)
        {
            Console.WriteLine(operacion + " " + string.Join(" ", recibido.Select(Texto)));
            if (!logueado)
            {
                throw new FaultException("La sesión no ha iniciado sesión: llame primero a ProgramLogin");
            }
        }

        private static object Guardado(string ProviderName)
        {
            object guardado;
            if (!proveedores.TryGetValue(ProviderName, out guardado))
            {
                throw new FaultException("No hay datos para el proveedor " + ProviderName);
            }
            return guardado;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + Texto(pDataIN));
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Usuario vacío: no se puede iniciar sesión";
                return 1;
            }
            logueado = true;
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Recibe("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            proveedores[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Recibe("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = 1;
            return Guardado(ProviderName);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Recibe("AS_DataRequest", ProviderName, Data);
            return Data[0];
        }

        public object AS_GetProviderNames()
        {
            Recibe("AS_GetProviderNames");
            return string.Join(",", proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Recibe("AS_GetParams", ProviderName, OwnerData);
            return Guardado(ProviderName);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Recibe("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Recibe("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Recibe("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Recibe("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Recibe("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Recibe("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Recibe("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Recibe("AsignaEmpresa", (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Recibe("EjecutarSQL", (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
