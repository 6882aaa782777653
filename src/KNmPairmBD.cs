/*
 * Wraps a sessionful WCF service channel as a COM object, so COM clients can make Midas IAppServer
 * provider calls and the IKNmPairm calls against the remote service. Set_Appserver must run first
 * because it builds the channel in com, and ProgramLogin then keeps its input in g_data_in. Each
 * method turns COM variants such as DBNull or a lone value into the object[] the contract expects,
 * forwards the call and maps exceptions to COMException. On a CommunicationException or
 * TimeoutException, several methods call InicializaServer to rebuild the channel and replay the
 * login with the kept input, then try the call once more.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using Midas;


namespace KNmPairmBD
{
    /// <summary>
    /// AutoDual gives COM clients a dual class interface over the public members, and the ProgId
    /// lets them create the object by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("EB3CE53A-CC67-436E-9FC4-3F27514498B1")]
    [ProgId("KNmPairmBD.KNmPairm")]
    public class KNmPairm : IKNmPairm, Midas.IAppServer, IDisposable
    {
       
        /// <summary>
        /// Proxy for every remote call. It stays null until Set_Appserver runs, so an earlier call
        /// fails with a NullReferenceException that the catch-all reports as a COMException.
        /// </summary>
        private ServiceReference.IKNmPairmWCF com = null;
        /// <summary>
        /// Input of the latest ProgramLogin, kept so InicializaServer can replay the login after it
        /// reconnects.
        /// </summary>
        private Object g_data_in = null;
        /// <summary>
        /// Output slot for the login that InicializaServer replays.
        /// </summary>
        private Object g_data_out = null;
        /// <summary>
        /// Error text from the replayed login, used as the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror = null;

        /// <summary>
        /// Base address and service name kept by Set_Appserver, so InicializaServer can rebuild the
        /// same channel.
        /// </summary>
        private string g_direccionBase = null;
        private string g_nombreServicio = null;

        /// <summary>
        /// User-facing text saying the inactivity time was exceeded and asking the user to sign in
        /// again. It is appended to the exception type name on timeouts and, in some methods, on
        /// communication failures.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Forwards a provider delta to the service. On a communication failure or timeout the
        /// channel is rebuilt and the login replayed, then the call runs once more, and an
        /// exception from that second attempt is not converted to COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object result;

            try
            {
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply becomes DBNull.Value, which COM interop hands to the caller as a
                // Null variant rather than an Empty one.
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this handler must stay
                // above the reconnect handler. The service-side message passes through unchanged.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnect and replay the login first. InicializaServer throws a COMException
                // when the replayed login returns 1, and then the retry never runs.
                InicializaServer();
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (Exception ex2)
            {
                // Any other exception is reported with its full type name placed directly before
                // its message, with no separator.
                throw new COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

     

        /// <summary>
        /// Normalizes the COM arguments before the call: a null CommandText becomes "", and Params
        /// always reaches the service as an object[].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull becomes "", so the branch below wraps it as the one-element array {""}.
            if (Params is DBNull)
            {
                Params = "";
            }
            object[] Params2;
            // An array passes through as it is, and any other value is wrapped; for example,
            // Params = 5 gives Params2 = {5}.
            if ((Params is object[]) && !(Params is DBNull))
            {
                Params2 = (object[])Params;
            }
            else
            {
                Params2 = new object[1];
                Params2[0] = Params;
            }
            object result;

            try
            {
                // Params2 is sent by ref, but the caller's Params is set to "" afterwards, so
                // values the service writes back into Params2 are not returned.
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                Params = "";
                return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Same reconnect and retry as AS_ApplyUpdates, reusing the Params2 that was
                // already normalized.
                InicializaServer();
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[]. The cast runs before the try, so any other type
        /// raises an InvalidCastException without COMException mapping.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] array;
            if (!(Data is DBNull))
            {
                array = (object[])Data;
            }
            else
            {
                // DBNull is sent as the one-element array {""}.
                array = new object[1];
                array[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, array);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, array);
            }
            catch (TimeoutException ex2)
            {
                // Unlike AS_ApplyUpdates and AS_GetRecords, a timeout is not retried here; the
                // caller gets the type name followed directly by the inactivity notice.
                throw new COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// Follows the AS_DataRequest pattern: reconnect and retry only on a communication failure.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex2)
            {
                throw new COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex2)
            {
                throw new COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// Row and OwnerData go to the service unchanged, with no DBNull normalization.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex2)
            {
                throw new COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// This is the one provider call without a reconnect: communication failures and timeouts
        /// both surface as COMException.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                throw new COMException(ex2.Message);
            }
            catch (TimeoutException ex3)
            {
                throw new COMException(ex3.GetType().FullName + Message);
            }
            catch (Exception ex4)
            {
                throw new COMException(ex4.GetType().FullName + ex4.Message);
            }
        }
     

        /// <summary>
        /// Logs in through the service and returns its result code, which InicializaServer treats
        /// as a failure when it equals 1.
        /// </summary>
        public int ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError)
        {
            

            try
            {
                // The input is stored before the call, so input from a failed login is still what
                // a later reconnect replays.
                g_data_in = p_data_in;
                object[] pDataOUT;
                // The cast needs p_data_in to be an object[] or null; anything else raises an
                // InvalidCastException, which the catch-all reports.
                int resultado = com.ProgramLogin((object[])p_data_in, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return resultado;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Communication failures and timeouts do not throw here: the caller gets 0, a
                // boxed 0 as output and the exception text. InicializaServer throws only on 1, so
                // a reconnect whose login fails this way still goes on to the retry.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;

            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// Applies the same DBNull-to-{""} conversion as AS_DataRequest, but outside the try, so a
        /// non-array input raises an InvalidCastException without mapping.
        /// </summary>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {
            object[] pData_IN;
            if (pDataIN is System.DBNull)
            {
                pData_IN = new object[1];
                pData_IN[0] = "";
            }
            else
                pData_IN = (object[])pDataIN;

            try
            {
                object[] pDataOUT2;
                int resultado = com.Generic(pData_IN, out pDataOUT2);
                pDataOUT = pDataOUT2;
                return resultado;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // No reconnect here: communication failures and timeouts are both reported with
                // the inactivity notice.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }



        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // From this method on, messages put two spaces between the type name and the text.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// pArrPrograma must be an object[] or null. The array the service returns is handed back
        /// as pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT)
        {
            try
            {
                object[] pDataOUT2;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pDataOUT2);
                pDataOUT = pDataOUT2;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        /// <summary>
        /// Returns the service's integer result unchanged, with the same exception mapping and no
        /// retry.
        /// </summary>
        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// pDataIN must be an object[] or null; failures are mapped without a retry.
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #region "Servicio"
        /// <summary>
        /// Stores the address and name for later reconnects, then sets com to the Channel of a new
        /// KactusDiscovery.ServiceWrapper built from them.
        /// </summary>
        public void Set_Appserver(string direccionBase, string nombreServicio)
        {
            this.g_direccionBase = direccionBase;
            this.g_nombreServicio = nombreServicio;
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKNmPairmWCF>(direccionBase, nombreServicio).Channel;
        }

        /// <summary>
        /// Rebuilds the channel with the stored address and replays the last login. The contract
        /// requires a session, so the new channel starts a new session on which the login has to
        /// run again.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_direccionBase, g_nombreServicio);
            // A result of 1 counts as a failed login: its error text becomes the COMException
            // message, and the caller's pending retry never runs.
            if (this.ProgramLogin(this.g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(this.g_Txterror);
            }
        }
        #endregion
        #region "Eventos y destructor"
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Releases the channel only if Set_Appserver has created one.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // A faulted channel is aborted, because calling Close on a faulted WCF channel
                // throws.
                if (((IClientChannel)this.com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)this.com).Abort();
                }
                else
                {
                    ((IClientChannel)this.com).Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs the SQL request on the service. Like AS_ApplyUpdates, it reconnects and retries
        /// once on a communication failure or timeout, and pDataIN must be an object[] or null.
        /// </summary>
        public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError)
        {            
            try
            {
                object[] pDataOUT2;
                int resultado = com.EjecutarSQL((object[])pDataIN, out pDataOUT2, out pStError);
                pDataOUT = pDataOUT2;
                return resultado;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The retry reuses the same pDataIN, and pStError takes the text from the second
                // call.
                InicializaServer();
                object[] pDataOUT3;
                int resultado2 = com.EjecutarSQL((object[])pDataIN, out pDataOUT3, out pStError);
                pDataOUT = pDataOUT3;
                return resultado2;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object[] pDataOUT4;
                int resultado3 = com.EjecutarSQL((object[])pDataIN, out pDataOUT4, out pStError);
                pDataOUT = pDataOUT4;
                return resultado3;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
    }

}
