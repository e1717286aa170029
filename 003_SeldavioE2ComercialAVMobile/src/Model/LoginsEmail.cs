/*
 * Plain login record holding a nullable UltimaUcLogada, Senha, two timestamps, CpfCnpj, Email,
 * Nome and a SituacaoLoginsEmail state.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class LoginsEmail
    {
        public int? UltimaUcLogada { get; set; }
        public string Senha { get; set; }
        public DateTime DataHora { get; set; }
        public DateTime DataNasctoCadastro { get; set; }
        public string CpfCnpj { get; set; }
        public string Email { get; set; }
        public string Nome { get; set; }
        public SituacaoLoginsEmail Situacao { get; set; }
    }
}
