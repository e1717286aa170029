/*
 * Event arguments with no data of their own.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.CustomEventArgs
{
    public class NaoAutorizadoEventArgs : EventArgs
    {
        public NaoAutorizadoEventArgs(){ }
    }

}
