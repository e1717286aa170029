/*
 * One push notification record: AppKey, user and device codes, Titulo, Mensagem, Origem with
 * CodigoOrigem, an Excluido flag, DadosAdicionais, DataCriacao and MaisDetalhes. Although it
 * derives from BaseModel, its auto-properties call no SetField.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class NotificacoesPushMobileDTO : BaseModel
    {
        public string AppKey { get; set; }
        public int CodigoUtilizador { get; set; }
        public int CodigoEquipamento { get; set; }
        public string Titulo { get; set; }
        public string Mensagem { get; set; }
        public int Origem { get; set; }
        public int CodigoOrigem { get; set; }
        public bool Excluido { get; set; }
        public string DadosAdicionais { get; set; }
        public DateTime DataCriacao { get; set; }

        public string MaisDetalhes { get; set; }

    }
}
