/*
 * Horizontal tile that adds nothing to UseTileBasico, passing the image position, Inicio by
 * default, to the base.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile
{
    public class UseTileHorizontal : UseTileBasico
    {
        public UseTileHorizontal(PosicaoImagem posicaoImagem = PosicaoImagem.Inicio) : base(posicaoImagem) { }
    }
}
