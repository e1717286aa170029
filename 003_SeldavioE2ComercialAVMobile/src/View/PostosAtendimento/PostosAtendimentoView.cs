/*
 * Shows the service points on a map. The map is centred on posicaoCooperativa with a 200 km radius
 * and has one place pin per entry of a list built in code. The constructor flag only decides which
 * title type the page uses. The points come from no service, so changing them means editing
 * GetListPostosAtendimentos.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Seldavio.E2.Comercial.AV.Mobile.View.PostosAtendimento
{
    public class PostosAtendimentoView : UseContentPage
    {
        /// <summary>
        /// Used both as the map centre and as the coordinate of the first list entry, so changing
        /// it moves both.
        /// </summary>
        Position posicaoCooperativa = new Position(-27.512254, -53.213341);

        public PostosAtendimentoView(bool _cliente) : base(TipoTitulo.Personalizado)
        {
            // true gives the ApelidoUC title and false gives NomeCoop. NaoClienteMainPageView
            // passes false.
            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            // The region is given by a radius from the centre, so 200 km shows an area about 400
            // km across.
            var map = new Xamarin.Forms.Maps.Map(MapSpan.FromCenterAndRadius(posicaoCooperativa, Distance.FromKilometers(200)))
            {
                // Shows the device's own location on the map. NaoClienteMainPageView asks for
                // location permission before pushing this page.
                IsShowingUser = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            foreach (PostosAtendimentoDTO postos in GetListPostosAtendimentos())
            {
                // The pin label shows Titulo and the address line shows Detalhes. Entries with
                // identical coordinates put their pins on the same spot.
                var pin = new Xamarin.Forms.Maps.Pin
                {
                    Type = PinType.Place,
                    Position = postos.CoordenadaPosto,
                    Label = postos.Titulo,
                    Address = postos.Detalhes
                };
                map.Pins.Add(pin);
            }

            Padding = 0;
            StackLayout stackContainerView = new StackLayout { Spacing = 0 };

            stackContainerView.Children.Add(map);
            Content = stackContainerView;
        }

        /// <summary>
        /// Builds a new list of ten entries on each call. It is read once, by the constructor.
        /// </summary>
        List<PostosAtendimentoDTO> GetListPostosAtendimentos()
        {
            return new List<PostosAtendimentoDTO>()
            {
                new PostosAtendimentoDTO { CoordenadaPosto=posicaoCooperativa,
                                             Titulo="MATRIZ Cidade A",
                                             Detalhes= "Rua Exemplo, 100 - Centro" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.361791, -53.182106),
                                             Titulo="AGÊNCIA Cidade B",
                                             Detalhes= "Av. Modelo, 200 - centro" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.63145, -53.27756),
                                             Titulo="AGÊNCIA Cidade C",
                                             Detalhes= "Rua Fictícia, 300, sala 01" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.922254, -53.31411),
                                             Titulo="AGÊNCIA Cidade D",
                                             Detalhes= "Av. Principal, 400 - centro" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.472204, -53.171529),
                                             Titulo="AGÊNCIA Cidade E",
                                             Detalhes= "Rua Central, 50 - centro" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.389434, -53.400523),
                                             Titulo="AGÊNCIA Cidade F",
                                             Detalhes= "Rodovia Exemplo, KM 10, Sala 02 – Bairro Modelo" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.359621, -53.184683),
                                             Titulo="CENTRO LOGÍSTICO Cidade B",
                                             Detalhes= "Av. Modelo, 500 - centro" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.389434, -53.400523),
                                             Titulo="CENTRO LOGÍSTICO Cidade F",
                                             Detalhes= "Rodovia Exemplo, KM 10, Sala 02 – Bairro Modelo" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.922254, -53.31411),
                                             Titulo="CENTRO LOGÍSTICO Cidade D",
                                             Detalhes= "Av. Principal, 400  - centro" },
                new PostosAtendimentoDTO { CoordenadaPosto=new Position(-27.471707, -53.171562),
                                             Titulo="CENTRO LOGÍSTICO Cidade E",
                                             Detalhes= "Rua Lateral, s/n - centro" }
            };
        }
        /// <summary>
        /// Holds one point's position, title and address text. It is private because only this page
        /// builds and reads it.
        /// </summary>
        private class PostosAtendimentoDTO
        {
            public Position CoordenadaPosto { get; set; }
            public string Titulo { get; set; }
            public string Detalhes { get; set; }
        }
    }
}
