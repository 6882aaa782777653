/*
 * Declares the COM contract for a client of a remote service: choosing the service, logging in,
 * and generic, SQL, date, output and path calls, with arrays passed as plain objects.
 */
using Midas;

using System;
using System.Runtime.InteropServices;

namespace KNmPairmBD
{
    [ComVisible(true)]
    [Guid("5A99129E-8824-4C20-A520-93BF47D2AC93")]
    public interface IKNmPairm
    {
        /// <summary>
        /// Call this first, because it builds the service channel.
        /// </summary>
        void Set_Appserver(string direccionBase, string nombreServicio);
        

        int ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError);
        int Generic(Object pDataIN, out Object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError);
    }
}
