/*
 * Holds one notification's texts, its vibrate and sound flags, the NotificacoesPushOrigem it came
 * from and a badge count.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Model
{
    public class NotificacaoDTO
    {
        public string Message { get; set; }
        public string Title { get; set; }
        public string SubText { get; set; }
        public string TickerText { get; set; }

        public bool Vibrate { get; set; }
        public bool Sound { get; set; }

        public NotificacoesPushOrigem Origem { get; set; }
        public int Badge { get; set; }
    }
}
