// Part of the stand-in for the Android device (stubs/HostAndroid, see README): the plain text screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSearchField;
using Xamarin.Forms;

namespace HostAndroid
{
    /// <summary>
    /// One numbered control of the screen: a view, a list row or a toolbar item.
    /// </summary>
    internal class Controle
    {
        public Element Elemento;
        public ListView Lista;
        public int Grupo = -1;
        public int Linha;
        public Cell Celula;
        public string Texto;
    }

    /// <summary>
    /// Writes the visible page as text, in the order of its elements: texts as lines, and each
    /// control as a numbered line that the commands refer to. No layout, colour or drawing.
    /// </summary>
    internal class TelaTexto
    {
        private static readonly FieldInfo CampoTapped = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly StringBuilder texto = new StringBuilder();
        private readonly HashSet<Cell> celulasVistas;

        public List<Controle> Controles { get; } = new List<Controle>();

        public TelaTexto(HashSet<Cell> celulasVistas)
        {
            this.celulasVistas = celulasVistas;
        }

        /// <summary>The screen written so far.</summary>
        public string Texto => texto.ToString();

        /// <summary>Writes the page's title line, its toolbar items, its content and its pager.</summary>
        public void Montar(IList<Page> cadeia, Page visivel)
        {
            var titulo = cadeia.LastOrDefault(p => p.Parent is NavigationPage)?.Title ?? visivel.Title;
            texto.AppendLine("== " + Caminho(cadeia) + (string.IsNullOrEmpty(titulo) ? "" : ": " + titulo) + " ==");
            foreach (var item in cadeia.SelectMany(p => p.ToolbarItems))
                Numerar(item, null, "barra: " + (string.IsNullOrEmpty(item.Text) ? item.IconImageSource?.ToString() : item.Text));
            if (visivel is ContentPage conteudo && conteudo.Content != null)
                Visitar(conteudo.Content, false, true);
            var multi = cadeia.LastOrDefault(p => p is CarouselPage || p is TabbedPage);
            if (multi != null)
            {
                var filhos = ((IElementController)multi).LogicalChildren.OfType<Page>().ToList();
                var atual = filhos.IndexOf(((IPageContainer<Page>)multi).CurrentPage) + 1;
                texto.AppendLine("página " + atual + " de " + filhos.Count + " (page N)");
            }
        }

        public void Linha(string linha) => texto.AppendLine(linha);

        /// <summary>A page's name: its type's, without the generic arity.</summary>
        public static string Nome(Page pagina) => pagina.GetType().Name.Split('`')[0];

        /// <summary>The names of the pages from the main one to the visible one.</summary>
        public static string Caminho(IEnumerable<Page> cadeia) => string.Join(" > ", cadeia.Where(p => !(p is NavigationPage)).Select(Nome));

        /// <summary>
        /// Walks an element and its children. Texts are written only where escreverTextos holds;
        /// inside a tappable frame or a list row they go into that control's line instead.
        /// </summary>
        private void Visitar(Element elemento, bool transparente, bool escreverTextos)
        {
            var visual = elemento as VisualElement;
            if (visual != null && !visual.IsVisible)
                return;
            if (visual != null && visual.InputTransparent && (!(visual is Layout layout) || layout.CascadeInputTransparent))
                transparente = true;
            var desativado = visual != null && !visual.IsEnabled ? " (desativado)" : "";

            switch (elemento)
            {
                case Button botao:
                    Numerar(botao, null, "botão: " + botao.Text + desativado);
                    return;
                case Entry entrada:
                    Numerar(entrada, null, (entrada is UseSearchFieldEntry ? "busca (tap) " : "campo ") + Aspas(entrada.Placeholder ?? Propriedade(entrada, "PlaceHolder")) + ": " + Aspas(entrada.IsPassword ? new string('*', (entrada.Text ?? "").Length) : entrada.Text) + desativado);
                    return;
                case Editor editor:
                    Numerar(editor, null, "texto " + Aspas(editor.Placeholder ?? Propriedade(editor, "PlaceHolder")) + ": " + Aspas(editor.Text) + desativado);
                    return;
                case Picker picker:
                    var opcoes = string.Join(" | ", picker.Items.Take(40)) + (picker.Items.Count > 40 ? " | …" : "");
                    Numerar(picker, null, "escolha " + Aspas(picker.Title ?? Propriedade(picker, "PlaceHolder")) + ": " + Aspas(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "") + desativado + " [" + opcoes + "]");
                    return;
                case DatePicker data:
                    Numerar(data, null, "data: " + data.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + desativado);
                    return;
                case Switch chave:
                    Numerar(chave, null, "chave: " + (chave.IsToggled ? "ligada" : "desligada") + desativado);
                    return;
                case ListView lista:
                    VisitarLista(lista, transparente, escreverTextos);
                    return;
                case Syncfusion.SfChart.XForms.SfChart grafico:
                    foreach (var serie in grafico.Series.OfType<Syncfusion.SfChart.XForms.XyDataSeries>())
                        texto.AppendLine("gráfico " + Aspas(serie.Label) + ": " + string.Join(", ", (serie.ItemsSource ?? new object[0]).Cast<object>()
                            .Select(p => Propriedade(p, serie.XBindingPath) + " " + p.GetType().GetProperty(serie.YBindingPath)?.GetValue(p))));
                    return;
                case Xamarin.Forms.Maps.Map mapa:
                    foreach (var pino in mapa.Pins)
                        texto.AppendLine("mapa: " + pino.Label + " — " + pino.Address);
                    return;
                case TableView tabela:
                    foreach (var secao in tabela.Root)
                    {
                        texto.AppendLine("-- " + secao.Title + " --");
                        foreach (var celula in secao)
                            Numerar(tabela, celula, "linha: " + string.Join(" — ", TextosCelula(celula)));
                    }
                    return;
            }

            if (!transparente && visual is View view && Tocavel(view))
            {
                var textos = Textos(view).ToList();
                if (textos.Count == 0 && view is Image imagem)
                    textos.Add("imagem " + (imagem.Source is FileImageSource arquivo ? arquivo.File : imagem.Source?.ToString()));
                Numerar(view, null, string.Join(" — ", textos) + desativado);
                escreverTextos = false;
            }
            else if (escreverTextos && TextoDe(elemento) is string linha)
                texto.AppendLine(linha);

            // Texts side by side (a row of a grid, a horizontal stack) share one line.
            var filhos = ((IElementController)elemento).LogicalChildren;
            var linhas = elemento is Grid ? filhos.GroupBy(f => f is BindableObject b ? Grid.GetRow(b) : 0).Select(g => g.ToList())
                : elemento is StackLayout pilha && pilha.Orientation == StackOrientation.Horizontal ? new[] { filhos.ToList() }
                : filhos.Select(f => new List<Element> { f });
            foreach (var juntos in linhas)
            {
                if (juntos.Count > 1 && escreverTextos && !juntos.Any(f => TemControle(f, transparente)))
                {
                    var textos = juntos.SelectMany(Textos).ToList();
                    if (textos.Count > 0)
                        texto.AppendLine(string.Join(" ", textos));
                    continue;
                }
                foreach (var filho in juntos)
                    Visitar(filho, transparente, escreverTextos);
            }
        }

        /// <summary>Whether the element or one inside it gets a number on the screen.</summary>
        private static bool TemControle(Element elemento, bool transparente)
        {
            if (elemento is VisualElement visual && (!visual.IsVisible || visual.InputTransparent))
                return false;
            if (elemento is Button || elemento is InputView || elemento is Picker || elemento is DatePicker || elemento is Switch || elemento is ListView
                || !transparente && elemento is View view && Tocavel(view))
                return true;
            return ((IElementController)elemento).LogicalChildren.Any(f => TemControle(f, transparente));
        }

        private void VisitarLista(ListView lista, bool transparente, bool escreverTextos)
        {
            if (lista.Header is View cabecalho)
                Visitar(cabecalho, transparente, escreverTextos);
            var itens = ((ITemplatedItemsView<Cell>)lista).TemplatedItems;
            if (lista.IsGroupingEnabled)
            {
                for (int g = 0; g < itens.Count; g++)
                {
                    var grupo = itens.GetGroup(g);
                    if (grupo.HeaderContent != null)
                        texto.AppendLine("-- " + string.Join(" — ", TextosCelula(grupo.HeaderContent)) + " --");
                    for (int i = 0; i < grupo.Count; i++)
                        VisitarLinha(lista, g, i, grupo[i], transparente);
                }
            }
            else
            {
                for (int i = 0, n = LinhasAvisadas(itens); i < n; i++)
                    VisitarLinha(lista, -1, i, itens[i], transparente);
            }
            if (lista.Footer is View rodape)
                Visitar(rodape, transparente, escreverTextos);
        }

        /// <summary>
        /// The rows that Android's adapter knows of: their count when the list was first shown or
        /// last announced a change (a new ItemsSource, or a source that notifies). Items put into
        /// a plain list in place stay unseen.
        /// </summary>
        private static int LinhasAvisadas(ITemplatedItemsList<Cell> itens)
        {
            if (!Avisadas.TryGetValue(itens, out var contagem))
            {
                Avisadas.Add(itens, contagem = new[] { itens.Count });
                itens.CollectionChanged += (o, e) => contagem[0] = itens.Count;
            }
            return contagem[0];
        }

        private static readonly ConditionalWeakTable<object, int[]> Avisadas = new ConditionalWeakTable<object, int[]>();

        /// <summary>
        /// A row is a control; the tappable views inside it follow it with their own numbers. The
        /// list hears that the row appeared, as when the row is scrolled into view.
        /// </summary>
        private void VisitarLinha(ListView lista, int grupo, int linha, Cell celula, bool transparente)
        {
            if (celulasVistas.Add(celula))
                lista.SendCellAppearing(celula);
            Controles.Add(new Controle { Elemento = lista, Lista = lista, Grupo = grupo, Linha = linha, Celula = celula, Texto = "linha: " + string.Join(" — ", TextosCelula(celula)) + (celula.IsEnabled ? "" : " (desativada)") });
            texto.AppendLine("[" + Controles.Count + "] " + Controles.Last().Texto);
            if (celula is ViewCell viewCell && viewCell.View != null)
                Visitar(viewCell.View, transparente, false);
        }

        private void Numerar(Element elemento, Cell celula, string descricao)
        {
            Controles.Add(new Controle { Elemento = elemento, Celula = celula, Texto = descricao });
            texto.AppendLine("[" + Controles.Count + "] " + descricao);
        }

        private static IEnumerable<string> TextosCelula(Cell celula)
        {
            if (celula is TextCell textCell)
                return new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrWhiteSpace(t));
            if (celula is ViewCell viewCell && viewCell.View != null)
                return Textos(viewCell.View);
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// The texts and pictures shown inside a view, in order; a tappable picture is left to
        /// its own numbered line.
        /// </summary>
        private static IEnumerable<string> Textos(Element elemento)
        {
            if (elemento is VisualElement visual && !visual.IsVisible || elemento is Image imagem && Tocavel(imagem))
                yield break;
            var proprio = TextoDe(elemento);
            if (proprio != null)
                yield return proprio;
            foreach (var filho in ((IElementController)elemento).LogicalChildren)
                foreach (var t in Textos(filho))
                    yield return t;
        }

        /// <summary>A text's line, or a picture's ("imagem Name"); null for anything else.</summary>
        private static string TextoDe(Element elemento)
        {
            string t = null;
            if (elemento is Image imagem && imagem.Source is FileImageSource arquivo)
                return "imagem " + arquivo.File;
            if (elemento is Label label)
                t = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            else if (elemento is Button botao)
                t = botao.Text;
            if (string.IsNullOrWhiteSpace(t))
                return null;
            return string.Join(" ", t.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));
        }

        /// <summary>
        /// A view is tappable when a tap recognizer on it leads somewhere: a command, a handler of
        /// another object, or the view's own Clicked event when something listens to it.
        /// </summary>
        private static bool Tocavel(View view)
        {
            foreach (var reconhecedor in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            {
                if (reconhecedor.Command != null || reconhecedor.TappedCallback != null)
                    return true;
                var tapped = (Delegate)CampoTapped.GetValue(reconhecedor);
                if (tapped == null)
                    continue;
                foreach (var destino in tapped.GetInvocationList())
                {
                    if (destino.Target != view)
                        return true;
                    if (CampoEvento(view.GetType(), "Clicked")?.GetValue(view) != null)
                        return true;
                }
            }
            return false;
        }

        private static FieldInfo CampoEvento(Type tipo, string nome)
        {
            for (; tipo != null; tipo = tipo.BaseType)
            {
                var campo = tipo.GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (campo != null)
                    return campo;
            }
            return null;
        }

        private static string Propriedade(object objeto, string nome) => objeto.GetType().GetProperty(nome)?.GetValue(objeto) as string;

        private static string Aspas(string t) => "\"" + t + "\"";
    }
}
