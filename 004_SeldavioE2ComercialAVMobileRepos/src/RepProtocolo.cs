/*
 * Reads protocol rows and finds the one with the highest Id.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System;
using System.Linq;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio
{
    public class RepProtocolo : RepositorioBase<Protocolo>, IRepProtocolo
    {
        public TableQuery<Protocolo> RecuperarBase()
        {
            return base.Conexao.Table<Protocolo>();
        }

        public Protocolo RecuperarPorId(DadosAmbiente amb, int codigoProtocolo)
        {
            return RecuperarBase().Where(p => p.Id == codigoProtocolo).FirstOrDefault();
        }

        public Protocolo RecuperarUltimoProtocolo(DadosAmbiente amb)
        {
            var sql = RecuperarBase().Select(p => p);
            // Counting first keeps Max from running over an empty table; with no rows the method
            // returns null. Otherwise a second query fetches the highest Id, e.g. Ids 3, 7 and 9
            // yield protocol 9.
            if (sql.Count() > 0)
            {
                var maior = sql.Max(x => x.Id);
                return RecuperarPorId(amb, maior);
            }
            return null;
        }
    }
}
