/*
 * Declares a data-free marker attribute that the compiler allows only on properties.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SomenteLeituraAttribute : Attribute
    {
        public SomenteLeituraAttribute() { }
    }
}
