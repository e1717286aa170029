/*
 * Shows scheduled shutdowns as a carousel: one page per shutdown record, or a single placeholder
 * page when the list is empty. The constructor stores the list and the client flag, picks the
 * title type and sets EstaExibindoTodos, then builds the pages. CarregaDesligamentos later fetches
 * a new list through DesligamentoController and rebuilds the pages from it. Each page gets a
 * reference to this carousel along with its record and the client flag.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseCarouselPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Xamarin.Forms;

using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.View.DesligamentoProgramado
{
    public class DesligamentoProgramadoView : UseCarouselPage
    {
        private List<DesligProgramadoMobileDTO> desligamentos;
        private bool cliente;
        public bool EstaExibindoTodos { get; set; }

        public DesligamentoProgramadoView(List<DesligProgramadoMobileDTO> _desligamentos, bool _cliente = true) : base(TipoTitulo.Personalizado)
        {
            desligamentos = _desligamentos;
            cliente = _cliente;
            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
                // For a client, EstaExibindoTodos is true only when the dashboard's shutdown list
                // is empty. For example, three dashboard entries give false.
                EstaExibindoTodos = VariaveisAmbiente.DashboardInfo.DesligProgramado.Count == 0;
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
                EstaExibindoTodos = true;
            }

            criaChildren();
        }

        private void criaChildren()
        {
            try
            {
                // The old pages are cleared first, so a rebuild after CarregaDesligamentos
                // replaces them instead of appending to them.
                Children.Clear();

                // An empty list yields exactly one placeholder page. A null list throws here, and
                // the catch routes that to UseMsgError.
                if (desligamentos.Count == 0)
                {
                    Children.Add(new SemDesligamentoProgramadoView(cliente));
                }
                else
                {
                    foreach (var item in desligamentos)
                    {
                        Children.Add(new ModeloDesligamentoProgView(this, item,cliente));
                    }
                }
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or observe failures. Errors are shown
        /// through UseMsgError, and the finally block hides the loading indicator on both success
        /// and failure.
        /// </summary>
        public async void CarregaDesligamentos()
        {
            try
            {
                AlertUtils.ShowLoading("Buscando desligamentos");
                // The flag is set before the fetch, so it stays true even if the request throws
                // and the old pages remain.
                EstaExibindoTodos = true;
                desligamentos = await new DesligamentoController().GetDesligamentosProg(false);
                criaChildren();
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }
    }
}
